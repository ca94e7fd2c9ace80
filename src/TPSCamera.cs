/*
 * Third-person camera for the local player; the remote copies disable themselves. Saved settings
 * choose TPS or first-person view, the skybox and the mouse speed. In TPS mode, mouse Y tilts the
 * camera, and the TPSCameraAttack event casts a ray from the screen center to damage whatever it
 * hits.
 */
using UnityEngine;

public class TPSCamera : MonoBehaviour
{	
	public PlayerController player;

	public Camera fpsCamera;
	
	public GameObject weaponCamera;
	
	public float distance = 4f;
		
	public bool isActive; //TPS view

	public float xSpeed = 120f;

	public Camera mCamera;
	
	public UIShowName fpsShowName;

	public UIShowName tpsShowName;

	float x;
	
	Transform mTransform;
	
	void Start () 
	{	
		if (!player.photonView.isMine) {		
			gameObject.SetActive(false);

			return;
		}

		mTransform = transform;

		EventSystem.AddEventListener ("SaveSettings", SetCameraSettings);

		EventSystem.AddEventListener ("TPSCameraAttack", Attack);

		SetCameraSettings ();
	}
	
	void Update()
	{	
		if (isActive) 
		{
			// Vertical mouse input is inverted and scaled, and the pitch is clamped to ±25
			// degrees, while yaw and roll stay as they are.
			x += qInput.GetAxis("Mouse Y") * -xSpeed * 0.02f;

			x = Mathf.Clamp(x, -25f, 25f);
			
			Quaternion rotation = Quaternion.Euler(x, mTransform.eulerAngles.y, mTransform.eulerAngles.z);

			mTransform.rotation = rotation;
		}
	}
	
	void Attack()
	{
		Ray ray = mCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
		
		RaycastHit hit;
		
		// Only hits within distance, 4 units by default, are passed on as damage.
		if (Physics.Raycast (ray, out hit, distance) && hit.collider != null) 
		{			
			player.ApplyDamage(hit);
		}
	}

	void Active()
	{
		isActive = true;

		fpsCamera.enabled = false;

		weaponCamera.SetActive (false);

		mCamera.enabled = true;
	}

	void Deactive()
	{
		isActive = false;
		
		fpsCamera.enabled = true;
		
		weaponCamera.SetActive (true);
		
		mCamera.enabled = false;
	}

	void SetCameraSettings()
	{
		bool isTPS = PlayerPrefsSystem.GetTPSCamera ();

		if (isTPS) {
			if(!isActive)
				Active();		
		}
		else {
			if(isActive)
				Deactive();			
		}
		
		fpsShowName.enabled = !isTPS;
		
		tpsShowName.enabled = isTPS;

		if (!PlayerPrefsSystem.GetSkybox ()) {
			mCamera.clearFlags = CameraClearFlags.Color;					
		} else {
			mCamera.clearFlags = CameraClearFlags.Skybox;		
		}

		// Sensitivity is read 0.1 seconds later; for example, an x sensitivity of 0.5 gives an
		// xSpeed of 200.
		vp_Timer.In (0.1f, delegate() {

			Vector2 sensitivity = PlayerPrefsSystem.GetSensitivity ();
			
			xSpeed = sensitivity.x * 400f;
		});
	}
}
