using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Draws the same string in two Text fields, so the pair stays in step, as for a shadow.
/// </summary>
public class RSText : MonoBehaviour
{
	public Text Line1;
	public Text Line2;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void SetText(string text)
	{
		Line1.text = text;
		Line2.text = Line1.text;
	}
}
