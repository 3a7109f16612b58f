/*
 * Snaps the object once, at Start, to the bottom-left or bottom-right edge of the camera's view.
 */
using UnityEngine;

public class CameraBounds : MonoBehaviour {

	[SerializeField]Camera cam;
	[SerializeField]bool isLeft,isSpark;
	[SerializeField]float offset;
	Vector3 pos;
	// Use this for initialization
	void Start () {

		if(isLeft)
			pos = cam.ViewportToWorldPoint(new Vector3(0,0,0));
		else
			pos = cam.ViewportToWorldPoint(new Vector3(1,0,0));

		// A left spark is pushed right by its x scale times offset (scale 2, offset 0.5 gives +1)
		// and keeps its own y and z. Every other case sits at y and z zero.
		if(isLeft && isSpark)
		{
			pos.x += transform.localScale.x * offset;
			pos.y = transform.position.y;
			pos.z = transform.position.z;
		}
		else
		{
			pos.y = 0;
			pos.z = 0;
		}
		transform.position = pos;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
