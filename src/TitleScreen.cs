using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using DigitalRuby.Tween;
using Random = UnityEngine.Random;

public class TitleScreen : MonoBehaviour {
	private const string DisplayTicketsText = "{0:N0}";
	private const string DisplayNextBonus = "Next Bonus In: {0}:{1:00}:{2:00}";

	private bool CanClick = true;
	public CanvasGroup Screen;
	public GameObject Title;
	public Image PersonAImage;
	public Image PersonBImage;
	public Text Copyright;
	public AudioClip ButtonSound;
	public AudioClip MusicEndSound;
	public Sprite[] People;
	public GameObject OptionsScreen;
	public Text VersionText;
	public RSText Tickets;
	public Text NextBonusText;
	public GameObject MBPrefab;
	public GameObject Holder;


	AudioSource SoundPlayer;
	private int P1, P2, LastPeople, LastMusic;

	// Use this for initialization
	void Start()
	{
		GlobalVars.Load();
        SoundPlayer = GetComponent<AudioSource>();

		Copyright.text = "Copyright © 2013, " + System.DateTime.Now.Year + " Bluefield Studio\nbluefield.example";
        VersionText.text = "Version " + Application.version;
		Screen.alpha = 0;
		SetPeople();

		FadeScreenIn();

		if (GlobalVars.Music == 0) { SoundPlayer.Stop(); }

		LastPeople = GlobalVars.People;
		LastMusic = GlobalVars.Music;
		Tickets.SetText(string.Format(DisplayTicketsText, GlobalVars.Tickets));

		SetNotifications();

        string uniqueid = SystemInfo.deviceUniqueIdentifier;
        string AppKey = string.Empty;
#if UNITY_ANDROID
		AppKey = "YOUR_ANDROID_APP_KEY";

#elif UNITY_IPHONE
		AppKey = "YOUR_IOS_APP_KEY";
		
		#else
		AppKey = "unexpected_platform";
#endif
        Supersonic.Agent.initRewardedVideo(AppKey, uniqueid);

        Supersonic.Agent.shouldTrackNetworkState(true);

    }

	public void DONE_MessageBox(int Answer)
	{
		GlobalVars.Tickets += 20000;
		Tickets.SetText(string.Format(DisplayTicketsText, GlobalVars.Tickets));
		GlobalVars.Save();
		SetNotifications();
	}

    private void SetPeople()
    {
        P1 = Random.Range(0, 4);
        P2 = Random.Range(0, 4);
        if (GlobalVars.People == 1)
        {
            P1 = Random.Range(0, 2);
            P2 = Random.Range(0, 2);
            while (P1 == P2)
            {
                P2 = Random.Range(0, 2);
            }
        }
        if (GlobalVars.People == 2)
        {
            P1 = Random.Range(2, 4);
            P2 = Random.Range(2, 4);
            while (P1 == P2)
            {
                P2 = Random.Range(2, 4);
            }
        }
        if (GlobalVars.People == 3)
        {
            while (P1 == P2)
            {
                P2 = Random.Range(0, 4);
            }
        }
        PersonAImage.sprite = People[P1];
        PersonBImage.sprite = People[P2];
    }

	// Update is called once per frame
	void Update()
	{
		if (LastPeople != GlobalVars.People)
		{
			LastPeople = GlobalVars.People;
			SetPeople();
		}
		if (LastMusic != GlobalVars.Music)
		{
			LastMusic = GlobalVars.Music;
			if (GlobalVars.Music == 0) { SoundPlayer.Stop(); }
			else { SoundPlayer.Play(); }
		}

		if (GlobalVars.NextDailyBonusTimeStamp.Ticks < DateTime.Now.Ticks)
		{
			GlobalVars.NextDailyBonusTimeStamp = DateTime.Now + new TimeSpan(20, 0, 0);
			GlobalVars.Save();
			GameObject Message = Instantiate(MBPrefab, Vector3.zero, Quaternion.identity, Holder.transform);
			Message.transform.localPosition = Vector3.zero;
			MessageBox MB = Message.GetComponent<MessageBox>();
			MB.Open("Daily Bonus", "You have been awarded 20,000. Collect more every day!", DONE_MessageBox, "Collect", string.Empty);
			SetNotifications();
		}

		long TicksLeft = GlobalVars.NextDailyBonusTimeStamp.Ticks - DateTime.Now.Ticks;

		TimeSpan ts = TimeSpan.FromTicks(TicksLeft);
		NextBonusText.text = string.Format(DisplayNextBonus, ts.Hours, ts.Minutes, ts.Seconds);

    }

	public void BUTTON_CLICK_Play()
	{
		if (!CanClick) { return; }
		CanClick = false;
		SoundPlayer.Stop();
		if (GlobalVars.Music == 1) { SoundPlayer.PlayOneShot(MusicEndSound); }
		if (GlobalVars.Sound == 1) { SoundPlayer.PlayOneShot(ButtonSound); }

		//first time ad goes here
		if (GlobalVars.FirstTime == 1)
		{
			DoFirstTimeAd();
		}
		else
		{
			FadeScreenOut();
		}
	}

	public void BUTTON_CLICK_MoreGames()
	{
		if (!CanClick) { return; }
		if (GlobalVars.Sound == 1) SoundPlayer.PlayOneShot(ButtonSound);
		Application.OpenURL("market://search?q=pub:MiroLio LLC");
	}

	public void BUTTON_CLICK_Options()
	{
		if (!CanClick) { return; }
		if (GlobalVars.Sound == 1) SoundPlayer.PlayOneShot(ButtonSound);
		Instantiate(OptionsScreen);
	}


	#region Tweens
	void MovePersonAIn()
	{
		TweenFactory.Tween("MovePersonAIn", -650f, -109f, 1f, TweenScaleFunctions.QuadraticEaseOut, (t1) => {
			// progress
			Vector3 pos = PersonAImage.GetComponent<RectTransform>().anchoredPosition;
			pos.x = t1.CurrentValue;
			PersonAImage.GetComponent<RectTransform>().anchoredPosition = pos;
		}, (t1) => {
			// complete
		});
	}

	void MovePersonBIn()
	{
		TweenFactory.Tween("MovePersonBIn", 650f, 150f, 1f, TweenScaleFunctions.QuadraticEaseOut, (t1) => {
			// progress
			Vector3 pos = PersonBImage.GetComponent<RectTransform>().anchoredPosition;
			pos.x = t1.CurrentValue;
			PersonBImage.GetComponent<RectTransform>().anchoredPosition = pos;
		}, (t1) => {
			// complete
		});
	}

	void ZoomTitleIn()
	{
		TweenFactory.Tween("ZoomTitleIn", 50f, 1f, 1f, TweenScaleFunctions.QuadraticEaseOut, (t1) => {
			// progress
			Vector3 scale = Title.transform.localScale;
			scale.x = t1.CurrentValue;
			scale.y = t1.CurrentValue;
			Title.transform.localScale = scale;
		}, (t1) => {
			// complete
		});
	}

	void MovePersonAOut()
	{
		TweenFactory.Tween("MovePersonAOut", -109f, -650f, 1f, TweenScaleFunctions.QuadraticEaseOut, (t1) => {
			// progress
			Vector3 pos = PersonAImage.GetComponent<RectTransform>().anchoredPosition;
			pos.x = t1.CurrentValue;
			PersonAImage.GetComponent<RectTransform>().anchoredPosition = pos;
		}, (t1) => {
			// complete
		});
	}

	void MovePersonBOut()
	{
		TweenFactory.Tween("MovePersonBOut", 150f, 650f, 1f, TweenScaleFunctions.QuadraticEaseOut, (t1) => {
			// progress
			Vector3 pos = PersonBImage.GetComponent<RectTransform>().anchoredPosition;
			pos.x = t1.CurrentValue;
			PersonBImage.GetComponent<RectTransform>().anchoredPosition = pos;
		}, (t1) => {
			// complete
		});
	}

	void ZoomTitleOut()
	{
		TweenFactory.Tween("ZoomTitleOut", 1f, 0f, 1f, TweenScaleFunctions.QuadraticEaseOut, (t1) => {
			// progress
			Vector3 scale = Title.transform.localScale;
			scale.x = t1.CurrentValue;
			scale.y = t1.CurrentValue;
			Title.transform.localScale = scale;
		}, (t1) => {
			// complete	
		});
	}

	void FadeScreenIn()
	{
		PersonAImage.gameObject.SetActive(false);
		PersonBImage.gameObject.SetActive(false);
		ZoomTitleIn();
		TweenFactory.Tween("FadeScreenIn", 0f, 1f, 1f, TweenScaleFunctions.Linear, (t1) => {
			// progress
			Screen.alpha = t1.CurrentValue;
		}, (t1) => {
			// complete
			PersonAImage.gameObject.SetActive(true);
			PersonBImage.gameObject.SetActive(true);
			MovePersonAIn();
			MovePersonBIn();
		});
	}

	void FadeScreenOut()
	{
		ZoomTitleOut();
		MovePersonAOut();
		MovePersonBOut();
		TweenFactory.Tween("FadeScreenOut", 1f, 0f, 1f, TweenScaleFunctions.Linear, (t1) => {
			// progress
			Screen.alpha = t1.CurrentValue;
		}, (t1) => {
			// complete
			Handheld.StartActivityIndicator();
			SceneManager.LoadScene("Game");
		});
	}

	#endregion

    public void SetNotifications()
    {
        LocalNotification.CancelNotification(1);
        LocalNotification.SendNotification(1, GlobalVars.NextDailyBonusTimeStamp, "Daily Bonus", "Your daily bonus of 20,000 is ready to collect!");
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

    void DoFirstTimeAd()
    {
        if (!Supersonic.Agent.isRewardedVideoAvailable())
        {
            FadeScreenOut();
        }
        else
        {
            GameObject Message = Instantiate(MBPrefab, Vector3.zero, Quaternion.identity, Holder.transform);
            Message.transform.localPosition = Vector3.zero;
            MessageBox MB = Message.GetComponent<MessageBox>();
            MB.Open("First Play", "Watch a short ad and get and extra 25,000 to start with!", DONE_MessageBox_FirstTime, "Collect", "Skip");

            SupersonicPlacement placementInfo = Supersonic.Agent.getPlacementInfo("DefaultRewardedVideo");
        }
    }

    public void DONE_MessageBox_FirstTime(int Answer)
    {
        //Answer = 1 - Collect, 2-Skip
        if (Answer == 1)
        {
            //Clieck The Ad
            Supersonic.Agent.showRewardedVideo("DefaultRewardedVideo");
        }
        else
        {
            FadeScreenOut();
        }
    }



    void OnEnable()
    {
        //rewarded video events
        SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;

        SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent += VideoStartEvent;
        SupersonicEvents.onVideoEndEvent += VideoEndEvent;
    }

    //Remove event listeners 
    void OnDisable()
    {
        //Rewarded video events
        SupersonicEvents.onRewardedVideoInitSuccessEvent -= RewardedVideoInitSuccessEvent;
        SupersonicEvents.onRewardedVideoInitFailEvent -= RewardedVideoInitFailEvent;
        SupersonicEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
        SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
        SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;

        SupersonicEvents.onVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
        SupersonicEvents.onVideoStartEvent -= VideoStartEvent;
        SupersonicEvents.onVideoEndEvent -= VideoEndEvent;
    }

    //Invoked when SDK initilization completed successfully.
    void RewardedVideoInitSuccessEvent()
    {
    }

    //Invoked when SDK initilization fails. The screen goes on to the game only once Play was pressed.
    void RewardedVideoInitFailEvent(SupersonicError error)
    {
        Debug.Log("Init rewarded video error ");
        if (!CanClick) { FadeScreenOut(); }
        
    }

    //Invoked when the video ad is opened.
    void RewardedVideoAdOpenedEvent()
    {
    }

    //Invoked when the video ad is closed. Closed before the reward, the first play goes on as Skip does.
    void RewardedVideoAdClosedEvent()
    {
        if (GlobalVars.FirstTime == 1) { FadeScreenOut(); }
    }

    //Invoked when the availability of video ads changes.
    void VideoAvailabilityChangedEvent(bool available)
    {
        //Indicates if there are any available video ads. 
        //The value of this param will be true if there is at least one available video ad.
    }

    void VideoStartEvent()
    { }

    void VideoEndEvent()
    { }

    //Invoked when the user completed the video and should be rewarded.
    void RewardedVideoAdRewardedEvent(SupersonicPlacement placement)
    {
        GlobalVars.Tickets += 25000;
        GlobalVars.FirstTime = 0;
        GlobalVars.Save();
        FadeScreenOut();
        
    }

}
