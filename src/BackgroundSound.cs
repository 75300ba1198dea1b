/*
 * Keeps the attached audio source's volume matched to GlobalVars.SoundVolume every frame.
 */
using UnityEngine;

public class BackgroundSound : MonoBehaviour {

	private AudioSource SoundPlayer;
	
	void Start () {
		SoundPlayer = GetComponent<AudioSource> ();
	}
	
	void Update () {
		SoundPlayer.volume = GlobalVars.SoundVolume;
	}
}
