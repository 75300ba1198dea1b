/*
 * Shows the splash canvas group. Awake hides it, loads GlobalVars and fades it in over one second.
 * When the fade-in completes it calls Wait, which holds for seven seconds and then runs a
 * one-second fade-out whose completion loads the "Title Screen" scene. Start starts the Supersonic
 * agent, and application pause and resume are passed on to that agent.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DigitalRuby.Tween;
using Random = UnityEngine.Random;

public class SplashScreen : MonoBehaviour {

	public CanvasGroup LANVANIASplash;


	// Use this for initialization
	void Start() {
		LANVANIASplash.alpha = 0;
        Supersonic.Agent.start();
    }

	void Awake() {
		LANVANIASplash.alpha = 0;


        FadeInLANVANIA();
		GlobalVars.Load();
	}

	void FadeInLANVANIA() {
		TweenFactory.Tween("LANVANIAFadeIn", 0f, 1f, 1f, TweenScaleFunctions.QuadraticEaseOut, (t1) => {
			// progress
			LANVANIASplash.alpha = t1.CurrentValue;
		}, (t1) => {
			// complete
			Wait();
		});
	}

	void FadeOutLANVANIA() {
		TweenFactory.Tween("LANVANIAFadeOut", 1f, 0f, 1f, TweenScaleFunctions.QuadraticEaseOut, (t1) => {
			// progress
			LANVANIASplash.alpha = t1.CurrentValue;
		}, (t1) => {
			// complete
			SceneManager.LoadScene("Title Screen");
		});
	}
	
	/// <summary>
	/// The tween only serves as a timer: its progress callback changes nothing, and its completion
	/// starts the fade-out.
	/// </summary>
	public void Wait() {
		TweenFactory.Tween("LANVANIAWait", 0f, 1f, 7, TweenScaleFunctions.QuadraticEaseOut, (t1) => {
			// progress
			}, (t1) => {
			// complete
			FadeOutLANVANIA();});
	}

	void Update() {
	}
	
	void FixedUpdate() {
	}

    void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            Supersonic.Agent.onPause();
        }
        else
        {
            Supersonic.Agent.onResume();
        }
    }

}
