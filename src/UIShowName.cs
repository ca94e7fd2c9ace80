using UnityEngine;

//the name display that the cameras switch on and off
public class UIShowName : MonoBehaviour
{
}
