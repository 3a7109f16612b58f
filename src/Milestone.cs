using UnityEngine;

public class Milestone : MonoBehaviour
{
    public static int DELTA = 10;
		
	private int _value;
	
	public int Value
	{
		set
		{
			_value = value;
			
			// The label shows the raw value, so 30 reads "30M", and the local x equals the value
			// in metres.
			this.Meter.text = _value + "M";
			
			this.pos = this.transform.localPosition;
			this.pos.x = _value;
			this.pos.y = 0f;
			this.pos.z = 0f;
			this.transform.localPosition = this.pos;
		} // set function
		get
		{
			return _value;
		} // get function
	} // _value
	
	// References
	[SerializeField] private TextMesh Meter;

	// Vector3 
	private Vector3 pos;
	
	//---------------------
	// References
	//---------------------
	public Milestone Prev;
	public Milestone Next;
	
	// Use this for initialization
	void Start ()
	{
		
	} // Start function
		
	// Update is called once per frame
	void Update ()
	{
		this.CheckPos();
	} // Update function
	
	// Check to see if Milestone has gone off screen to cycle it around
	private void CheckPos()
	{
		this.pos = this.transform.position;
		if (this.pos.x < -10f)
		{
			// Past x=-10 the marker moves one DELTA ahead of its predecessor in the ring, e.g. 40
			// becomes 50.
			this.Value = this.Prev.Value + Milestone.DELTA;
		} // if statement
	} // CheckPos function
	
	
} // class ends
