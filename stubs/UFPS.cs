// Stand-in for UFPS: vp_Timer on the host's clock, and vp_FPController's position and motor settings.
using System;
using UnityEngine;

public static class vp_Timer { public static void In(float delay, Action callback, object handle = null) => Engine.Schedule(delay, 0, null, null, callback); }
public class vp_FPController : MonoBehaviour
{
	public float speed, jumpForce, gravity;
	public void SetPosition(Vector3 position) => transform.position = position;
}
