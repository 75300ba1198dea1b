/*
 * Runs a bonus round in which a lasso steps around twelve steers. Begin resets the board, hides
 * the main Spin and Bet buttons, deals prizes scaled by the bet and places the lasso above a
 * random steer. Each CLICK_Lasso picks a random number of fast steps and then slow steps, which
 * DoFastSteers and DoSlowSteers play as chained tweens, moving CurrentSteer one steer at a time.
 * FinishSteers then either catches the steer under the lasso, adds its prize and shows the Lasso
 * button again, or, if that steer was already caught, fades the window out and passes the total to
 * the callback given to Begin. SteerAmount, SteerCaught, Steers and SteersAmounts all use the same
 * steer index, 0 to 11.
 */
using UnityEngine;
using UnityEngine.UI;
using Tween = DigitalRuby.Tween;

public class MiniGame : MonoBehaviour
{
	public delegate void DONE_Minigame(int WinAmount);
	
	// Constant for the format for displaying the total win amount.
	private const string DisplayTotalWinText = "Won: {0:N0}";
	// Constant for the format for displaying the amount string on each cow or bull.
	private const string DisplaySteerAmountText = "{0:N0}";
	
	public GameObject BullPrefab;
	public GameObject BullHeadPrefab;
	public GameObject LassoPrefab;
	public RSText Line1;		// Normally "Press Lasso" or amount won when finished.
	public RSText Line2;		// Normally total win.
	public AudioClip MusicStart;
	public AudioClip MusicEnd;
	public AudioClip SoundBlip;
	public AudioClip[] MooSounds;
	public AudioClip SoundWhip;
	public GameObject[] Steers;
	public Sprite       Bull;
	public Sprite       BullHead;
	public Text[] SteersAmounts;
	public GameObject ButtonSpin;
	public GameObject ButtonBet;
	public GameObject ButtonLasso;
	public LassoRope DrawLassoRope;
	public GameObject SmokePrefab;
	AudioSource SoundPlayer;
	
	CanvasGroup Fader;
	
	/// <summary>
	/// Prize for each steer; zero marks a slot that SetupAmounts has not dealt yet.
	/// </summary>
	int[] SteerAmount = new int[12];
	/// <summary>
	/// Set once a steer is lassoed; landing on that steer again ends the round.
	/// </summary>
	bool[] SteerCaught = new bool[12];
	
	int MGAmountWon;			// Won so far in current minigame.
	
	int MGAmountTotal;			// Total won for current minigame including original win.
	
	/// <summary>
	/// Steps left in the current spin; the chained tweens count these down to zero.
	/// </summary>
	int FastSteers;
	int SlowSteers;
	
	/// <summary>
	/// Index of the steer under the lasso, wrapped with modulo 12 on each step.
	/// </summary>
	int CurrentSteer;
	GameObject Lasso;
	/// <summary>
	/// Scratch vector reused by the tween callbacks so each can change one axis of the lasso's
	/// local position.
	/// </summary>
	Vector3 LassoPosition;

	DONE_Minigame Finished;

	// Use this for initialization
	void Start()
	{
		// The window stays hidden until Begin activates it.
		gameObject.SetActive(false);
		SoundPlayer = GetComponent<AudioSource>();
		Line1.SetText(string.Empty);
		Line2.SetText(string.Empty);
		Fader = gameObject.GetComponent<CanvasGroup>();
		ButtonLasso.SetActive(false);
		DrawLassoRope.drawLines = false;
		for (int i = 0; i < 12; i++)
		{
			SteerCaught[i] = false;
			Steers[i].GetComponent<SpriteRenderer>().sprite = Bull;
			SteersAmounts[i].gameObject.SetActive(false);
			SteerAmount[i] = 0;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// Keeps the end of the drawn rope on the lasso while tweens move it.
		DrawLassoRope.LassoEndX = Lasso.transform.position.x;
		DrawLassoRope.LassoEndY = Lasso.transform.position.y;
	}
	
	public void Begin(DONE_Minigame FinishedFunction)
	{
		// Stored and called once, when the round ends.
		Finished = FinishedFunction;
		gameObject.SetActive(true);
		Line1.SetText(string.Empty);
		Line2.SetText(string.Empty);
		
		// Fade in mini game window.
		Tween.TweenFactory.Tween("MGFadeIn",
		                         0.0f,
		                         1.0f,
		                         0.25f,
		                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
		                         delegate(DigitalRuby.Tween.ITween<float> t1)
		                         {
									Fader.alpha = t1.CurrentValue;
		                         },
		                         delegate(DigitalRuby.Tween.ITween<float> t1)
		                         {
		                         });
		PlayMoo();
		MGAmountWon = 0;
		MGAmountTotal = 0;
		FastSteers = 0;
		SlowSteers = 0;
		// Clears the previous round's catches and prizes; SetupAmounts needs every slot at zero
		// before it can deal.
		for (int i = 0; i < 12; i++)
		{
			SteerCaught[i] = false;
			Steers[i].GetComponent<SpriteRenderer>().sprite = Bull;
			SteersAmounts[i].gameObject.SetActive(false);
			SteerAmount[i] = 0;
		}
		SetupAmounts();
		UpdateMiniGameAmounts();
		ButtonLasso.SetActive(true);
		ButtonSpin.SetActive(false);
		ButtonBet.SetActive(false);
		Line1.gameObject.SetActive(true);
		Line2.gameObject.SetActive(true);
		Line1.SetText("Press Lasso");
		// Must come after ButtonLasso.SetActive(true), because FlashLasso stops at once while the
		// button is hidden.
		FlashLasso();
		if (Lasso != null)
		{
			// Removes the lasso left from an earlier round before creating a new one.
			Destroy(Lasso);
		}
		Lasso = Instantiate(LassoPrefab);
		Lasso.transform.parent = this.transform;
		// Places the lasso 20 units above the starting steer that SetupAmounts picked at random.
		LassoPosition = new Vector3(Steers[CurrentSteer].transform.localPosition.x,
		                            Steers[CurrentSteer].transform.localPosition.y + 20.0f, 0.0f);
		Lasso.transform.localPosition = LassoPosition;
		Lasso.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		DrawLassoRope.drawLines = true;
	}
	
	void PlayMoo()
	{
		// Random.Range with int arguments excludes the upper bound, so this picks any of the
		// clips.
		SoundPlayer.PlayOneShot(MooSounds[Random.Range(0, MooSounds.Length)], GlobalVars.SoundVolume);
	}
	
	void UpdateMiniGameAmounts()
	{
		// The total line stays hidden until the first prize starts counting up.
		if (MGAmountWon > 0)
		{
			Line2.SetText(string.Format(DisplayTotalWinText, MGAmountTotal));
			Line2.gameObject.SetActive(true);
		}
		else
		{
			Line2.gameObject.SetActive(false);
		}
	}
	
	protected int randomInt(int Max)
	{
		// Returns 0 to Max - 1.
		return Random.Range(0, Max);
	}
	
	// Give random amounts to steers and cows.
	void SetupAmounts()
	{
		// Deals 6 low, 3 upper and 3 grand prizes, which fills all twelve steers; each prize is a
		// multiple of 5 times the bet.
		int i = 0;
		
		// Low amounts.
		for (int c = 0; c < 6; c++)
		{
			i = randomInt(12);
			// Redraws until it finds an undealt slot; with a positive bet every dealt prize is
			// nonzero, so the twelve draws land on twelve different steers.
			while (SteerAmount[i] != 0)
			{
				i = randomInt(12);
			}
			// Gives 5, 10 or 15 times the bet; with a bet of 3 that is 15, 30 or 45.
			SteerAmount[i] = (5 * randomInt(3)) + 5;
			SteerAmount[i] *= GlobalVars.Bet;
			SteersAmounts[i].text = string.Format(DisplaySteerAmountText, SteerAmount[i]);
		}
		// Upper amounts.
		for (int c = 0; c < 3; c++)
		{
			i = randomInt(12);
			while (SteerAmount[i] != 0)
			{
				i = randomInt(12);
			}
			// Gives 10 to 55 in steps of 5, times the bet.
			SteerAmount[i] = (5 * randomInt (10)) + 10;
			SteerAmount[i] *= GlobalVars.Bet;
			SteersAmounts[i].text = string.Format(DisplaySteerAmountText, SteerAmount[i]);
		}
		// Grand amounts.
		for (int c = 0; c < 3; c++)
		{
			i = randomInt(12);
			while (SteerAmount[i] != 0)
			{
				i = randomInt(12);
			}
			// Gives 15 to 60 in steps of 5, times the bet, so the grand range overlaps the upper
			// one.
			SteerAmount[i] = (5 * randomInt (10)) + 15;
			SteerAmount[i] *= GlobalVars.Bet;
			SteersAmounts[i].text = string.Format(DisplaySteerAmountText, SteerAmount[i]);
		}
		// Starting steer for the lasso.
		CurrentSteer = randomInt(12);
	}
	
	public void FlashLasso()
	{
		// The flashing loop ends here once the Lasso button is hidden, and the prompt is cleared.
		if (!ButtonLasso.activeInHierarchy)
		{
			Line1.SetText(string.Empty);
			return;
		}
		
		// Fade in windows.
		Tween.TweenFactory.Tween("FlashLassoWinIn",
		                         0.0f,
		                         1.0f,
		                         0.25f,
		                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
		                         delegate(DigitalRuby.Tween.ITween<float> t1)
		                         {
									Line1.gameObject.GetComponent<CanvasGroup>().alpha = t1.CurrentValue;
		                         },
		                         delegate(DigitalRuby.Tween.ITween<float> t1)
		                         {
									if (ButtonLasso.activeInHierarchy)
									{
									// Wait a second.
									Tween.TweenFactory.Tween("FlashLassoWinWait",
									                         0.0f,
									                         1.0f,
									                         1.0f,
									                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
									                         delegate(DigitalRuby.Tween.ITween<float> t4)
									                         {
									                         },
									                         delegate(DigitalRuby.Tween.ITween<float> t4)
									                         {
									                            if (ButtonLasso.activeInHierarchy)
									                            {
											                         // Fade out windows.
											                         Tween.TweenFactory.Tween("FlashLassoWinOut",
											                                                  1.0f,
											                                                  0.0f,
											                                                  0.25f,
											                                                  DigitalRuby.Tween.TweenScaleFunctions.Linear,
											                                                  delegate(DigitalRuby.Tween.ITween<float> t3)
											                                                  {
																								Line1.gameObject.GetComponent<CanvasGroup>().alpha = t3.CurrentValue;
											                                                  },
											                                                  delegate(DigitalRuby.Tween.ITween<float> t3)
											                                                  {
																								FlashLasso();
											                                                  });
															}
															else
															{
																Line1.SetText(string.Empty);
															}
		                         								});
									}
									else
									{
										Line1.SetText(string.Empty);
									}
		                         });
	}
	
	public void CLICK_Lasso()
	{
		if (GlobalVars.Music == 1)
		{
			// The looping spin music shares this AudioSource with the one-shot sounds;
			// FinishSteers stops it.
			SoundPlayer.loop = true;
			SoundPlayer.clip = MusicStart;
			SoundPlayer.Play();
		}
		SoundPlayer.PlayOneShot(SoundWhip, GlobalVars.SoundVolume);
		ButtonLasso.SetActive(false);
		// Gives 6 to 29 fast steps, then 2 to 13 slow ones. For example, starting at steer 10 with
		// 10 fast and 3 slow steps, the lasso ends on (10 + 13) % 12 = 11.
		FastSteers = 6 + randomInt(24);
		SlowSteers = 2 + randomInt(12);
		DoFastSteers();
		Line1.SetText(string.Empty);
	}
	
	void DoFastSteers()
	{
		// Each call moves the lasso one steer in 1/8 s and calls itself from the Y tween's
		// completion; when the count reaches zero it hands over to DoSlowSteers.
		if (FastSteers == 0)
		{
			DoSlowSteers ();
			return;
		}
		
		SoundPlayer.PlayOneShot(SoundBlip, GlobalVars.SoundVolume);
		CurrentSteer++;
		// Wraps from 11 back to 0.
		CurrentSteer %= 12;
		FastSteers--;
		float Time = (1.0f / 8.0f);
		// The X and Y tweens run side by side with the same duration; only the Y tween's
		// completion continues the chain.
		Tween.TweenFactory.Tween("LassoMoveFastX",
		                         Lasso.transform.localPosition.x,
		                         Steers[CurrentSteer].transform.localPosition.x,
		                         Time,
		                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
		                         delegate(DigitalRuby.Tween.ITween<float> t1)
		                         {
									// Reads the current position on each update, so the X and Y
									// tweens each change only their own axis.
									LassoPosition = this.Lasso.transform.localPosition;
									LassoPosition.x = t1.CurrentValue;
			                		this.Lasso.transform.localPosition = LassoPosition;
			                	 },
		                         delegate(DigitalRuby.Tween.ITween<float> t1)
		                         {
		                         });
		Tween.TweenFactory.Tween("LassoMoveFastY",
		                         Lasso.transform.localPosition.y,
		                         Steers[CurrentSteer].transform.localPosition.y + 20.0f,
		                         Time,
		                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
		                         delegate(DigitalRuby.Tween.ITween<float> t2)
		                         {
									LassoPosition = this.Lasso.transform.localPosition;
									LassoPosition.y = t2.CurrentValue;
									this.Lasso.transform.localPosition = LassoPosition;
		                         },
		                         delegate(DigitalRuby.Tween.ITween<float> t2)
		                         {
									// Snaps the stored position to the target steer before the
									// next step begins.
									this.LassoPosition = new Vector3(
		                                   Steers[CurrentSteer].transform.localPosition.x,
										   Steers[CurrentSteer].transform.localPosition.y + 20.0f, 0.0f);
		                            this.DoFastSteers();
		                         });
	}
	
	void DoSlowSteers()
	{
		// Works like DoFastSteers but takes 1/4 s per step, and calls FinishSteers when the count
		// runs out.
		if (SlowSteers == 0)
		{
			FinishSteers();
			return;
		}
		
		SoundPlayer.PlayOneShot(SoundBlip, GlobalVars.SoundVolume);
		CurrentSteer++;
		CurrentSteer %= 12;
		SlowSteers--;
		float Time = (1.0f / 4.0f);
		Tween.TweenFactory.Tween("LassoMoveSlowX",
		                         Lasso.transform.localPosition.x,
		                         Steers[CurrentSteer].transform.localPosition.x,
		                         Time,
		                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
		                         delegate(DigitalRuby.Tween.ITween<float> t1)
		                         {
									LassoPosition = this.Lasso.transform.localPosition;
									LassoPosition.x = t1.CurrentValue;
									this.Lasso.transform.localPosition = LassoPosition;
		                         },
		                         delegate(DigitalRuby.Tween.ITween<float> t1)
		                         {
		                         });
		Tween.TweenFactory.Tween("LassoMoveSlowY",
		                         Lasso.transform.localPosition.y,
		                         Steers[CurrentSteer].transform.localPosition.y + 20.0f,
		                         Time,
		                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
		                         delegate(DigitalRuby.Tween.ITween<float> t2)
		                         {
									LassoPosition = this.Lasso.transform.localPosition;
									LassoPosition.y = t2.CurrentValue;
									this.Lasso.transform.localPosition = LassoPosition;
		                         },
		                         delegate(DigitalRuby.Tween.ITween<float> t2)
		                         {
									this.LassoPosition = new Vector3(
										Steers[CurrentSteer].transform.localPosition.x,
										Steers[CurrentSteer].transform.localPosition.y + 20.0f, 0.0f);
		                            this.DoSlowSteers();
		                         });
	}

	void ResetForClose()
	{
		// Hides the round's UI and brings back the main Spin and Bet buttons.
		gameObject.SetActive(false);
		for (int i = 0; i < 12; i++)
		{
			SteersAmounts[i].gameObject.SetActive(false);
		}
		Line1.gameObject.SetActive(false);
		Line2.gameObject.SetActive(false);
		ButtonLasso.SetActive(false);
		ButtonSpin.SetActive(true);
		ButtonBet.SetActive(true);
		DrawLassoRope.drawLines = false;
	}
	
	void FinishSteers()
	{
		// Landing on a steer that was already caught ends the round.
		if (SteerCaught[CurrentSteer])
		{
			SoundPlayer.Stop();
			SoundPlayer.PlayOneShot(MusicEnd, GlobalVars.MusicVolume);
			UpdateMiniGameAmounts();

			// Fade out mini game window.
			Tween.TweenFactory.Tween("MGFadeIn",
			                         1.0f,
			                         0.0f,
			                         1.0f,
			                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
			                         delegate(DigitalRuby.Tween.ITween<float> t1)
			                         {
								     	Fader.alpha = t1.CurrentValue;
			                         },
			                         delegate(DigitalRuby.Tween.ITween<float> t1)
			                         {
								     	// The window is hidden before the callback receives the
								     	// total.
								     	ResetForClose();
								     	Finished(MGAmountTotal);
			                         });
		}
		else
		{
			// Marks this steer, so a later landing on it ends the round.
			SteerCaught[CurrentSteer] = true;
			GameObject Puff;
			Puff = Instantiate(SmokePrefab);
			Puff.transform.parent = transform;
			Vector3 PuffPosition = new Vector3(Steers[CurrentSteer].transform.localPosition.x,
			                                   Steers[CurrentSteer].transform.localPosition.y,
			                                   -1.3f);
			Puff.transform.localPosition = PuffPosition;
			Puff.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			SoundPlayer.Stop();
			SoundPlayer.PlayOneShot(MusicEnd, GlobalVars.MusicVolume);
			PlayMoo();
			Steers[CurrentSteer].GetComponent<SpriteRenderer>().sprite = BullHead;
			SteersAmounts[CurrentSteer].gameObject.SetActive(true);
			// Copied into a local so the counter callback keeps this steer's index even if
			// CurrentSteer moves on during a later spin before the count finishes.
			int Caught = CurrentSteer;
			Tween.TweenFactory.Tween("IncSteerAmount",
			                         0f,
			                         SteerAmount[CurrentSteer],
			                         1.0f,
			                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
			                         delegate(DigitalRuby.Tween.ITween<float> t2)
			                         {
										// The N0 format rounds the float to a whole number while
										// it counts up.
										SteersAmounts[Caught].text = string.Format(DisplaySteerAmountText, t2.CurrentValue);
			                         },
			                         delegate(DigitalRuby.Tween.ITween<float> t2)
			                         {
			                         });
			// Counts the round total up over 1 s; for example, a total of 45 plus a 60 prize goes
			// from 45 to 105.
			Tween.TweenFactory.Tween("IncWinAmount",
			                         MGAmountWon,
			                         MGAmountWon + SteerAmount[CurrentSteer],
			                         1.0f,
			                         DigitalRuby.Tween.TweenScaleFunctions.Linear,
			                         delegate(DigitalRuby.Tween.ITween<float> t1)
			                         {
										 // Truncated on every frame; the completion callback then
										 // syncs the total to the final value.
										 MGAmountWon = (int)t1.CurrentValue;
										 MGAmountTotal = MGAmountWon;
										
										 UpdateMiniGameAmounts();
			                         },
			                         delegate(DigitalRuby.Tween.ITween<float> t1)
			                         {
										 MGAmountTotal = MGAmountWon;
										 UpdateMiniGameAmounts();
			                         });
			// Makes the lasso ready for another spin and restarts the prompt flash.
			ButtonLasso.SetActive(true);
			Line1.SetText("Press Lasso");
			FlashLasso();
		}
	}
}
