using UnityEngine;

/// <summary>
/// Draws the rope from this object to the lasso while drawLines is on; MiniGame keeps the lasso end
/// up to date.
/// </summary>
public class LassoRope : MonoBehaviour
{
	public bool drawLines = false;
	public float LassoEndX;
	public float LassoEndY;
	LineRenderer Rope;
	
	// Use this for initialization
	void Start ()
	{
		Rope = GetComponent<LineRenderer>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		Rope.enabled = drawLines;
		if (drawLines)
		{
			Rope.SetPosition(0, transform.position);
			Rope.SetPosition(1, new Vector3(LassoEndX, LassoEndY, transform.position.z));
		}
	}
}
