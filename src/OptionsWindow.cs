/*
 * Options screen that shows the GlobalVars player choice and audio flags as toggles and writes
 * each toggle change back. On Save it persists GlobalVars, fades itself out and destroys itself.
 * SettingUp blocks every handler until the fade-in finishes, and again during the fade-out.
 */
using UnityEngine;
using UnityEngine.UI;
using Tween = DigitalRuby.Tween;

public class OptionsWindow : MonoBehaviour
{
	public Toggle Males;
	public Toggle Females;
	public Toggle Both;
	public Toggle Music;
	public Toggle SoundEffects;
	public AudioClip ButtonSound;
	AudioSource SoundPlayer;
	
	/// <summary>
	/// Setting isOn from code raises the toggles' change events, so the handlers must ignore those
	/// events while this is true.
	/// </summary>
	bool SettingUp = true;
	
	// Use this for initialization
	void Start () 
	{
		FadeScreenIn();
		print(GlobalVars.People);
		// People is 1 for males, 2 for females and 3 for both.
		Males.isOn = (GlobalVars.People == 1);
		Females.isOn = (GlobalVars.People == 2);
		Both.isOn = (GlobalVars.People == 3);
		Music.isOn = (GlobalVars.Music == 1);
		SoundEffects.isOn = (GlobalVars.Sound == 1);
		SoundPlayer = GetComponent<AudioSource>();

		FadeScreenIn();
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void SELECT_Males()
	{
		if (SettingUp)
		{
			return;
		}
		// Acts only when this toggle turns on; switching the other two off calls their handlers,
		// which then do nothing because those toggles are now off.
		if (Males.isOn)
		{
			if (GlobalVars.Sound == 1)
			{
				SoundPlayer.PlayOneShot(ButtonSound, GlobalVars.SoundVolume);
			}
			GlobalVars.People = 1;
			Females.isOn = false;
			Both.isOn = false;
		}
	}
	
	public void SELECT_Females()
	{
		if (SettingUp)
		{
			return;
		}
		if (Females.isOn)
		{
			if (GlobalVars.Sound == 1)
			{
				SoundPlayer.PlayOneShot(ButtonSound, GlobalVars.SoundVolume);
			}
			GlobalVars.People = 2;
			Males.isOn = false;
			Both.isOn = false;
		}
	}

	public void SELECT_Both()
	{
		if (SettingUp)
		{
			return;
		}
		if (Both.isOn)
		{
			if (GlobalVars.Sound == 1)
			{
				SoundPlayer.PlayOneShot(ButtonSound, GlobalVars.SoundVolume);
			}
			GlobalVars.People = 3;
			Females.isOn = false;
			Males.isOn = false;
		}
	}

	public void SELECT_Music()
	{
		if (SettingUp)
		{
			return;
		}
		if (GlobalVars.Sound == 1)
		{
			SoundPlayer.PlayOneShot(ButtonSound, GlobalVars.SoundVolume);
		}
		// MusicVolume follows the flag, just as GlobalVars.Load derives it.
		if (Music.isOn)
		{
			GlobalVars.Music = 1;
			GlobalVars.MusicVolume = 1;
		}
		else
		{
			GlobalVars.Music = 0;
			GlobalVars.MusicVolume = 0;
		}
	}

	public void SELECT_Sound()
	{
		if (SettingUp)
		{
			return;
		}
		// The click plays after the change, so turning effects off is silent and turning them on
		// is heard.
		if (SoundEffects.isOn)
		{
			GlobalVars.Sound = 1;
			GlobalVars.SoundVolume = 1;
		}
		else
		{
			GlobalVars.Sound = 0;
			GlobalVars.SoundVolume = 0;
		}
		if (GlobalVars.Sound == 1)
		{
			SoundPlayer.PlayOneShot(ButtonSound, GlobalVars.SoundVolume);
		}
	}
	
	public void CLICK_Save()
	{
		if (SettingUp)
		{
			return;
		}
		if (GlobalVars.Sound == 1)
		{
			SoundPlayer.PlayOneShot(ButtonSound, GlobalVars.SoundVolume);
		}
		// Only this button persists the choices; toggling alone changes GlobalVars just for the
		// current session.
		GlobalVars.Save();
		FadeScreenOut();
	}
	
	public void CLICK_MoreGames()
	{
		if (SettingUp)
		{
			return;
		}
		if (GlobalVars.Sound == 1)
		{
			SoundPlayer.PlayOneShot(ButtonSound, GlobalVars.SoundVolume);
		}
		Application.OpenURL("market://search?q=pub:MiroLio LLC");
	}
	
	void FadeScreenIn()
	{
		Tween.TweenFactory.Tween("FadeScreenIn",
		                         0.0f,
		                         1.0f,
		                         1.0f,
		                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
		                         delegate(DigitalRuby.Tween.ITween<float> t1)
		                         {
									GetComponent<CanvasGroup>().alpha = t1.CurrentValue;
		                         },
		                         delegate(DigitalRuby.Tween.ITween<float> t2)
		                         {
									// The handlers start working only once the screen is fully
									// shown.
									SettingUp = false;
		                         });
	}
	
	void FadeScreenOut()
	{
		// Blocks further clicks while the screen fades out.
		SettingUp = true;
		Tween.TweenFactory.Tween("FadeScreenOut",
		                         1.0f,
		                         0.0f,
		                         1.0f,
		                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
		                         delegate(DigitalRuby.Tween.ITween<float> t1)
		                         {
									GetComponent<CanvasGroup>().alpha = t1.CurrentValue;
		                         },
		                         delegate(DigitalRuby.Tween.ITween<float> t2)
		                         {
			                         Destroy(gameObject);
		                         });
	}
}
