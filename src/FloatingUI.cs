/*
 * Places a UI object once, in Awake, at one of nine anchor points of a camera's view, shifted by a
 * viewport-space offset. Only the x position comes from the anchor. The world z is kept, and
 * reposition restores the object's original local y afterwards.
 */
using UnityEngine;

public class FloatingUI : MonoBehaviour {

	//TL --- TC --- TR
	//ML --- MC --- MR
	//BL --- BC --- BR
	enum FloatingUIType {TL,TC,TR,ML,MC,MR,BL,BC,BR}
	[SerializeField]FloatingUIType anchor;
	[SerializeField]Camera cam;
	/// <summary>
	/// This offset is added in viewport units before conversion, so an x of 0.1 moves the anchor by
	/// a tenth of the view's width.
	/// </summary>
	public Vector3 OffsetXY;

	// Use this for initialization
	void Awake () {
	
		// Falls back to the object tagged MainCamera, then to one tagged GUICamera. If neither
		// exists, reposition does nothing.
		if(cam == null)
			cam = GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		if(cam == null)
			cam = GameObject.FindGameObjectWithTag("GUICamera")?.GetComponent<Camera>();

		reposition();
				
	}

	void reposition()
	{
		if(cam == null)
			return;

		var oldPos = transform.localPosition;
		
		var pos= GetAnchorPos();
		
		pos.z = transform.position.z;
		transform.position = pos;

		// Reads the position back in local space so the saved local y can be put back, leaving the
		// height relative to the parent unchanged.
		pos = transform.localPosition;

		pos.y = oldPos.y;
		transform.localPosition = pos;
	}

	Vector3 GetAnchorPos()
	{
		Vector3 pos = Vector3.zero;
		switch(anchor)
		{
		case FloatingUIType.TL:
			pos = cam.ViewportToWorldPoint(AddOffset(new Vector3(0,1,0)));
			break;
		case FloatingUIType.TC:
			pos = cam.ViewportToWorldPoint(AddOffset(new Vector3(0.5f,1,0)));
			break;
		case FloatingUIType.TR:
			pos = cam.ViewportToWorldPoint(AddOffset(new Vector3(1,1,0)));
			break;
		case FloatingUIType.ML:
			pos = cam.ViewportToWorldPoint(AddOffset(new Vector3(0,0.5f,0)));
			break;
		case FloatingUIType.MC:
			pos = cam.ViewportToWorldPoint(AddOffset(new Vector3(0.5f,0.5f,0)));
			break;
		case FloatingUIType.MR:
			pos = cam.ViewportToWorldPoint(AddOffset(new Vector3(1,0.5f,0)));
			break;
		case FloatingUIType.BL:
			pos = cam.ViewportToWorldPoint(AddOffset(new Vector3(0,0,0)));
			break;
		case FloatingUIType.BC:
			pos = cam.ViewportToWorldPoint(AddOffset(new Vector3(0.5f,0,0)));
			break;
		case FloatingUIType.BR:
			pos = cam.ViewportToWorldPoint(AddOffset(new Vector3(1,0,0)));
			break;
		}
		return pos;
	}

	Vector3 AddOffset(Vector3 viewportPos)
	{
		return OffsetXY + viewportPos;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
