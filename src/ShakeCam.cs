/*
 * Shakes the object's local position around a rest point and vibrates the device each time
 * InputManager raises ShakeCamera.
 */
using UnityEngine;

public class ShakeCam : MonoBehaviour {

	Vector3 camPos,shakePos;
	float shake;
	float amplitude = 0.35f;
	bool shakeWell;

	void Update () {	
	
		if (shakeWell) {
						shakePos = Random.insideUnitSphere*shake;
						shakePos = camPos + shakePos;
						shakePos.z = camPos.z;
						transform.localPosition = shakePos;
						// The radius shrinks by 0.4 per second, so the starting 0.35 runs out
						// after about 0.875 seconds.
						shake -= Time.deltaTime/2.5f;
						shakeWell = shake>0;
				}
	}
	

	void OnEnable ()
	{
		InputManager.ShakeCamera += HandleShakeCamera;
	}
		
	void OnDisable ()
	{
		InputManager.ShakeCamera -= HandleShakeCamera;	
		
	}
	 
	void HandleShakeCamera ()
	{
		// The rest point is captured only when no shake is running, so a retrigger mid-shake keeps
		// the original point.
		if (!shakeWell)
			camPos = transform.localPosition;
		shake = amplitude;
		shakeWell = true;
		Handheld.Vibrate();
	}
}
