/*
 * Shows a modal message box. Open fills in the title, text and button labels, then fades the box
 * in. A click on OK or Cancel plays a sound and sends 1 or 0 to the caller's callback through End,
 * which also fades the box out and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using Tween = DigitalRuby.Tween;

public class MessageBox : MonoBehaviour
{
	/// <summary>
	/// Receives 1 for OK and 0 for Cancel.
	/// </summary>
	public delegate void DONE_MessageBox(int Answer);
	
	public RSText Title;
	public Text Message;
	public GameObject OKButton;
	public GameObject CancelButton;
	public AudioClip ButtonSound;
	AudioSource SoundPlayer;
	
	/// <summary>
	/// Cleared after its first call, so End acts only once.
	/// </summary>
	DONE_MessageBox Finished;
	
	// Use this for initialization
	void Start ()
	{
		// Needs an AudioSource on the same object for the click sounds.
		SoundPlayer = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void Open(string title, string message,
	                 DONE_MessageBox finished, string OKText, string CancelText = "")
	{
		Vector3 Scale = new Vector3();
		
		Message.text = message;
		Title.SetText(title);
		Finished = finished;
		// An empty label hides its button, so leaving CancelText at its default gives a box with
		// only OK.
		if (OKText != string.Empty)
		{
			OKButton.GetComponent<RSText>().SetText(OKText);
		}
		else
		{
			OKButton.SetActive(false);
		}
		if (CancelText != string.Empty)
		{
			CancelButton.GetComponent<RSText>().SetText(CancelText);
		}
		else
		{
			CancelButton.SetActive(false);
		}
		
		// Fade in box
		Tween.TweenFactory.Tween("BWinFadeIn",
		                     0.0f,
		                     1.0f,
		                     0.5f,
		                     DigitalRuby.Tween.TweenScaleFunctions.Linear,
		                     delegate(DigitalRuby.Tween.ITween<float> t1)
		                     {
									// Drives the CanvasGroup alpha from 0 to 1 over half a second.
									this.GetComponent<CanvasGroup>().alpha = t1.CurrentValue;
									Scale.x = t1.CurrentValue;
									Scale.y = t1.CurrentValue;
									Scale.z = t1.CurrentValue;
		                     },
		                     delegate(DigitalRuby.Tween.ITween<float> t2)
		                     {
		                     });
	}
	
	public void CLICK_OK()
	{
		SoundPlayer.PlayOneShot(ButtonSound);
		End(1);
	}
	
	public void CLICK_Cancel()
	{
		SoundPlayer.PlayOneShot(ButtonSound);
		End(0);
	}

	/// <summary>
	/// The callback fires once, right away, before the half-second fade ends and before the object is
	/// destroyed.
	/// </summary>
	public void End(int RetVal)
	{
		// Returns at once if End has already run or Open never set a callback, so repeated clicks
		// during the fade-out do nothing.
		if (Finished == null) { return; }
		Vector3 Scale = new Vector3();

		// Fade out box
		Tween.TweenFactory.Tween("BWinFadeIn",
		                         1.0f,
		                         0.0f,
		                         0.5f,
		                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
		                         delegate(DigitalRuby.Tween.ITween<float> t1)
		                         {
									 this.GetComponent<CanvasGroup>().alpha = t1.CurrentValue;
									 Scale.x = t1.CurrentValue;
									 Scale.y = t1.CurrentValue;
									 Scale.z = t1.CurrentValue;
		                         },
		                         delegate(DigitalRuby.Tween.ITween<float> t2)
		                         {
		                             Destroy(this.gameObject);
		                         });
		Finished(RetVal);
		Finished = null;
	}
}
