using UnityEngine;

public class KillObject : MonoBehaviour
{
	public float KillTime = 4.0f;
	
	// Use this for initialization
	void Start ()
	{
		// The timer starts when Start runs, so the object lives KillTime seconds (4 by default)
		// from its first active frame.
		Destroy(gameObject, KillTime);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
