/*
 * Runs a three-reel, five-line slot machine scene. A spin charges five times the bet, then steps
 * the reels in fixed 20 ms ticks until each one lands on a randomly drawn stop, and then scores
 * every line and plays the win displays. The spin, scoring and display code share the reel
 * positions, the stops and the GlobalVars balance. The reels must stop in order, because each stop
 * is only drawn once the reel before it has landed. Win, big-win, minigame, ad-reward and
 * auto-spin paths are chained through tween completion callbacks and end in NextSpin, while Update
 * separately runs the daily-bonus and ad timers.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DigitalRuby.Tween;

/// <summary>
/// Needs an AudioSource on the same GameObject, because Start fetches it with GetComponent and
/// every sound goes through it.
/// </summary>
public class GameController : MonoBehaviour {
	
	//Format strings
	const string DisplayTickets = "{0:N0}";
	const string DisplayWinText = "Line: {0} wins {1:N0}";
	const string DisplayTotalWinText = "Total Win: {0:N0}";
	const string DisplayBigWinText = "{0:N0}";
	/// <summary>
	/// The two :00 fields pad minutes and seconds, so 5 h 3 min 7 s shows as "Next Bonus In:
	/// 5:03:07".
	/// </summary>
	const string DisplayNextBonus = "Next Bonus In: {0}:{1:00}:{2:00}";
	
	//Reel Image Index
	const int REEL_BLANK = 0;
	/// <summary>
	/// Symbol ids index the ReelSymbols prefab array; REEL_BLANK is what scoring substitutes for
	/// the gap positions between symbols.
	/// </summary>
	const int REEL_PRIZEWHEEL = 1;
	const int REEL_CHERRY = 11;
	const int REEL_WILD = 7;
	const int REEL_BAR1 = 8;
	const int REEL_BAR2 = 9;
	const int REEL_BAR3 = 10;
	const int REEL_REDSEVEN = 12;
	const int REEL_WHITESEVEN = 13;
	const int REEL_BLUESEVEN = 14;
	const int REEL_RODEOWILD = 15;
	const int REEL_SPINTOWIN = 16;
	const int REEL_MiniGame = 20;
	const int REEL_BONUSFrame = 21;

	/// <summary>
	/// Minutes, applied through TimeSpan(0, NextAdTime, 0) each time the ad timer is reset.
	/// </summary>
	const int NextAdTime = 5;

	//Sound Clip
	public AudioClip ButtonSound;

	//Objects
	public GameObject OptionsScreen;
	public Text TotalBetText;
	public Text TicketsText;
	public Text TicketsText2;
	public Text BetButtonText1;
	public Text BetButtonText2;
	public GameObject ButtonSpin;
	public GameObject ButtonBet;
	/// <summary>
	/// Three reel strips of 13 symbols each, filled in Start. A reel position runs 0..25: an even
	/// position p shows Order[reel][p/2], and an odd position is the gap after it.
	/// </summary>
	private int[][] Order = new int[3][];
	
	//Reel Animation
	public GameObject[] Paylines;
	public GameObject[] ReelSymbols;
	public GameObject ReelsHolder;
	public AudioClip ReelsSpinMusic;
	public AudioClip ReelsSpinEnd;
	public AudioClip ReelsStopSound;
	private AudioSource SoundPlayer;
	/// <summary>
	/// Current strip positions (0..25) of the three reels; JustSpin moves them downwards and wraps
	/// from -1 to 25.
	/// </summary>
	private int	Reel1 = 0;
	private int	Reel2 = 0;
	private int	Reel3 = 0;
	private bool ReelsSpinning = false;
	private bool ReelSpinning1 = false;
	private bool ReelSpinning2 = false;
	private bool ReelSpinning3 = false;
	/// <summary>
	/// Target positions. -1 matches no position, so a reel cannot stop before its stop is drawn,
	/// and reels 2 and 3 get theirs only when the previous reel lands.
	/// </summary>
	private int ReelStop1 = -1;
	private int ReelStop2 = -1;
	private int ReelStop3 = -1;
	/// <summary>
	/// Vertical pixel offset added while a reel moves between two positions; DoSpinning raises it
	/// by 32 per tick and resets it once it reaches 47.
	/// </summary>
	private int SmoothSpin = 0;
	/// <summary>
	/// Whole-position steps every reel makes before any stop is checked, set to 12..23 per spin.
	/// </summary>
	private int JustMoveCount = 0;
	private bool NeedsMiniGame = false;
	/// <summary>
	/// Milliseconds until the next spin tick; FixedUpdate runs one ProcessSpin for each 20 ms
	/// consumed.
	/// </summary>
	private float SpinUpdateTimer = 0;
	private int WinCoins = 0;
	private int WinCount = 0;
	private int TotalWin = 0;
	/// <summary>
	/// SpinTillWin is the active run of free spins; NewSpinTillWin records that the current result
	/// earned one, and is applied after all lines are scored.
	/// </summary>
	private bool SpinTillWin = false;
	private bool NewSpinTillWin = false;
	private int LastPeople = 0;
	private int P1 = 0;
	private int P2 = 0;
	/// <summary>
	/// 1 selects the WildMale sprite for wild symbols, and any other value selects WildFemale.
	/// </summary>
	private int WildPerson = 0;
	
	//Wilds
	private int WildAmount = 2;
	/// <summary>
	/// Side output of the Check* helpers: each resets it to 1 and multiplies it by WildAmount per
	/// wild it substitutes, so CheckWin must read it straight after the check that matched.
	/// </summary>
	private int Multiplier = 1;

	//Winning Info
	public AudioClip LineWinSound;
	public AudioClip MultiLineWinSound;
	public AudioClip[] Voices;
	public GameObject WinTextWindow;
	public Text WinText1;
	public Text WinText2;
	public Toggle AutoSpin;

	//Big Wins
	public GameObject BigWinWindow;
	public Image BigWinBackground;
	public Text BigWinText1;
	public Text BigWinText2;
	public Sprite[] BigWinBackgrounds;
	public AudioClip[] BigWinSounds;
	
	//Spin Till Win
	public GameObject SpinWinText;

	//Person
	public Sprite[] People;
	public GameObject PersonA;
	public GameObject PersonB;

	//Minigame
	public MiniGame Minigame;

	//Wilds
	public Sprite WildMale;
	public Sprite WildFemale;

	//Next Bonus Timer
	public Text NextBonusText;
	public GameObject MBPrefab;
	public GameObject Holder;
	public AdBonusGame AdBonus;
	/// <summary>
	/// Bet saved before a minigame starts so DONE_Minigame can put it back; the ad bonus path
	/// raises the bet to 25 in between.
	/// </summary>
	private int StoredBet = 0;

	public Button Button_RaiseBet;
	public Button Button_LowerBet;
	public RSText BetText;

	//Timer
	private bool NeedsAd = false;

	/// <summary>
	/// Sprites currently drawn for the reels: slots 1-3 for reel 1, 4-6 for reel 2 and 7-9 for reel
	/// 3, each holding the above, centre and below symbols.
	/// </summary>
	GameObject[] ReelSpots = new GameObject[20];

	/// <summary>
	/// Per winning line, in scoring order: the line number (1..5) and its payout; WinCount says how
	/// many entries are filled.
	/// </summary>
	int[] WinLines = new int[6];
	int[] WinAmount = new int[6];
	
	/// <summary>
	/// Big-win tiers as multiples of the per-line bet. DisplayWinEffect tests them from Epic
	/// downwards, so with bet 5 a win of 600 is Epic (over 500), 300 is Huge and 60 is Big.
	/// </summary>
	int WINAMOUNT_Big = 10;
	int WINAMOUNT_Huge = 50;
	int WINAMOUNT_Epic = 100;
	
	void Start ()
	{
		// Load must run first, because everything below reads the saved bet, tickets, people
		// choice and volumes from GlobalVars.
		GlobalVars.Load();

		SoundPlayer = GetComponent<AudioSource>();
		UpdateBetButton();

		// With People 3 the wild sprite is picked at random as 1 or 2; Random.Range with ints
		// excludes the upper bound.
		WildPerson = GlobalVars.People;

		if (GlobalVars.People == 3)
		{
			WildPerson = Random.Range(0, 2) + 1;
		}
		
		// The strips must exist before GetReelStop and UpdateReel, which both index Order. Only
		// the third strip holds wilds, rodeo wilds, the minigame and spin-to-win symbols.
		Order[0] = new int[] {REEL_BAR3, REEL_BAR2, REEL_REDSEVEN, REEL_BAR1, REEL_BAR2, REEL_BAR1, REEL_BAR3, REEL_BAR1, REEL_BAR2, REEL_BAR3, REEL_REDSEVEN, REEL_BAR2, REEL_BAR1};
		Order[1] = new int[] {REEL_BAR3, REEL_BAR2, REEL_REDSEVEN, REEL_BAR1, REEL_BAR2, REEL_BAR1, REEL_BAR3, REEL_BAR1, REEL_BAR2, REEL_BAR3, REEL_REDSEVEN, REEL_BAR2, REEL_BAR1};
		Order[2] = new int[] {REEL_MiniGame, REEL_BAR2, REEL_RODEOWILD, REEL_BAR1, REEL_WILD, REEL_BAR1, REEL_BAR2, REEL_REDSEVEN, REEL_RODEOWILD, REEL_REDSEVEN, REEL_SPINTOWIN, REEL_BAR2, REEL_BAR1};
		
		Reel1 = GetReelStop(1);
		Reel2 = GetReelStop(2);
		Reel3 = GetReelStop(3);
		
		// Spots 1, 4 and 7 are the first ReelSpots slot of each reel's column.
		UpdateReel (1, Reel1);
		UpdateReel (4, Reel2);
		UpdateReel (7, Reel3);
		
		// A zero-amount DecTickets still tops up a balance under 100 and draws the ticket text
		// through its tween.
		DecTickets(0);
		TotalBetText.text = "Total Bet: " + 5 * GlobalVars.Bet;

		
		// Paylines start fully transparent; ShowWinTextWindow fades a line in only while that
		// line's win is shown.
		for (int i = 0; i < Paylines.Length; i++)
		{
			Paylines[i].GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		}
		
		SoundPlayer.PlayOneShot(Voices[3], GlobalVars.SoundVolume);
		
		LastPeople = GlobalVars.People;
		SetPeople();

		// The first rewarded-video offer comes NextAdTime minutes after the scene starts.
		GlobalVars.NextAdTimeStamp = System.DateTime.Now + new System.TimeSpan(0, NextAdTime, 0);
	}
	
	public void DONE_AdBonus(int Amount)
	{
		// The ad timer restarts whatever the reward was, and NeedsAd is cleared so Update can arm
		// the next offer.
		GlobalVars.NextAdTimeStamp = System.DateTime.Now + new System.TimeSpan(0, NextAdTime, 0);
		GlobalVars.Save();
		NeedsAd = false;

		print ("Ad Bonus: " + Amount);

		// A positive amount is credited, and play resumes after a one-second tween that exists
		// only to delay NextSpin.
		if (Amount > 0)
		{
			IncTickets(Amount);
			TweenFactory.Tween("NextSpinWait", 1.0f, 0.0f, 1.0f, TweenScaleFunctions.Linear, delegate(ITween<float> t5) { } , delegate(ITween<float> t5) { NextSpin(); });
			
			return;
		} else
		{
			print ("Starting ad bonus minigame");			

			// Otherwise the reward is played as a minigame at bet 25; DONE_Minigame restores the
			// saved bet.
			StoredBet = GlobalVars.Bet;
			GlobalVars.Bet = 25;
			Minigame.Begin(DONE_Minigame);
		}		
	}

	public void DONE_MessageBox(int Answer)
	{
		// Daily bonus payout: the answer is not examined, so every close of the box credits 20000
		// and schedules the next reminder.
		IncTickets(20000);
		SetNotifications();
	}

	void DONE_Minigame(int Win)
	{
		// Restores the bet saved before the minigame started. On the paths where the bet was not
		// changed this just writes back the same value.
		GlobalVars.Bet = StoredBet;
		NeedsMiniGame = false;
		IncTickets(Win);
		// TotalWin is set so DisplayWinEffect judges the minigame prize. When it shows a big win,
		// ProcessBigWinWindow calls NextSpin itself.
		TotalWin = Win;

		if (!DisplayWinEffect())
			NextSpin();
	}

	// Update is called once per frame
	void Update ()
	{
		// Picks new people sprites whenever the People setting changes, for example from the
		// options screen.
		if (LastPeople != GlobalVars.People)
		{
			LastPeople = GlobalVars.People;
			SetPeople();
		}

		if (!SpinTillWin)
		{
			SpinWinText.SetActive(false);
		}

		//Update and Check the daily Bonus Coins
		if (GlobalVars.NextDailyBonusTimeStamp.Ticks < System.DateTime.Now.Ticks)
		{
			GlobalVars.NextDailyBonusTimeStamp = System.DateTime.Now + new System.TimeSpan(20, 0, 0);
			GlobalVars.Save();
			SetNotifications();
			
			GameObject MB = Instantiate(MBPrefab, Vector3.zero, Quaternion.identity, Holder.transform);
			MB.transform.localPosition = Vector3.zero;
			MB.GetComponent<MessageBox>().Open("Daily Bonus", "You have been awarded 20,000. Collect more every day!", DONE_MessageBox, "Collect", "");

		}

	
		// TimeSpan.Hours is only the hour component, which is enough for the 20-hour period.
		var Difference = GlobalVars.NextDailyBonusTimeStamp.Ticks - System.DateTime.Now.Ticks;
		var Time = System.TimeSpan.FromTicks(Difference);
		NextBonusText.text = string.Format(DisplayNextBonus, Time.Hours, Time.Minutes, Time.Seconds);



		// When the ad time passes with no offer pending, the timer is pushed one minute ahead.
		// NeedsAd is set only if the video is ready, and NextSpin then turns it into an offer.
		if (GlobalVars.NextAdTimeStamp.Ticks < System.DateTime.Now.Ticks && NeedsAd == false)
		{
			GlobalVars.NextAdTimeStamp = System.DateTime.Now + new System.TimeSpan(0, 1, 0);
			bool bonusAvailable = Supersonic.Agent.isRewardedVideoAvailable();
			
			if (bonusAvailable)
			{
				NeedsAd = true;
			}
			else
			{
				GlobalVars.NextAdTimeStamp = System.DateTime.Now + new System.TimeSpan(0, 1, 0);
			}
		}
	}

	/// <summary>
	/// Picks two different indices into People for the two figures, unless People is outside 1..3.
	/// People 1 draws from {0,1}, People 2 from {2,3}, and People 3 from 0..3. Any other value
	/// keeps the two independent draws from 0..3, which may be equal.
	/// </summary>
	void SetPeople()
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
		
		PersonA.GetComponent<SpriteRenderer>().sprite = People[P1]; 
		PersonB.GetComponent<SpriteRenderer>().sprite = People[P2]; 
	}
	
	
	/// <summary>
	/// FixedUpdate's Time.deltaTime is the fixed step, so at 0.02 s each call drains 20 ms and runs
	/// one tick. A larger step runs several ticks in a row through the while loop.
	/// </summary>
	void FixedUpdate()
	{
		if (ReelsSpinning)
		{
			SpinUpdateTimer -= Time.deltaTime * 1000;
			
			while (SpinUpdateTimer <= 0)
			{
				SpinUpdateTimer += 20;
				ProcessSpin();
			}
		}
	}
	
	//Ticket totals that bump up and down
	void DecTickets(int Amount)
	{
		// A balance that would end below 100 gets 100 added first. With 120 tickets and a 25
		// charge, 95 < 100, so it becomes 220 and tweens down to 195.
		if (GlobalVars.Tickets - Amount < 100)
		{
			GlobalVars.Tickets += 100;
		}

		// Over one second the balance itself is rewritten with each tweened value, and both ticket
		// labels follow it; the save happens only when the tween completes.
		TweenFactory.Tween("DecTickets", GlobalVars.Tickets, GlobalVars.Tickets - Amount, 1.0f, TweenScaleFunctions.Linear, delegate(ITween<float> t2) {
			GlobalVars.Tickets = (int)t2.CurrentValue;
			TicketsText.text = string.Format(DisplayTickets, GlobalVars.Tickets);
			TicketsText2.text = TicketsText.text;

		},delegate (ITween<float> t2) {
			GlobalVars.Save();
		});
	}
	
	void IncTickets(int Amount)
	{
		// Counts the balance up to balance + Amount over one second, updating both labels, and
		// saves when the tween finishes.
		TweenFactory.Tween("IncTickets", GlobalVars.Tickets, GlobalVars.Tickets + Amount, 1.0f, TweenScaleFunctions.Linear, delegate(ITween<float> t2) {
            GlobalVars.Tickets = (int)t2.CurrentValue;
            TicketsText.text = string.Format(DisplayTickets, GlobalVars.Tickets);
            TicketsText2.text = TicketsText.text;
		},delegate (ITween<float> t2) {
			GlobalVars.Save();
			});
	}
	
	void PlaySound(AudioClip Which)
	{
		SoundPlayer.PlayOneShot(Which, GlobalVars.SoundVolume);		
	}
	
	/// <summary>
	/// Total bet is five lines times the per-line bet, so bet 10 shows "Total Bet: 50". Spin is
	/// only enabled here when the balance covers that total; this method never disables it.
	/// </summary>
	void UpdateBetButton()
	{
		BetButtonText1.text = "Bet: " + GlobalVars.Bet;
		BetButtonText2.text = "Bet: " + GlobalVars.Bet;
		TotalBetText.text = "Total Bet: " + 5 * GlobalVars.Bet;

		BetText.SetText(GlobalVars.Bet.ToString());

		if (GlobalVars.Tickets >= GlobalVars.Bet * 5)
		{
			ButtonSpin.GetComponent<Button>().interactable = true;
		}
		
	}
	
	public void CLICK_Spin()
	{
		PlaySound(ButtonSound);
		// Too few tickets for a paid spin: Spin is disabled and the bet buttons are left usable so
		// a smaller bet can be chosen.
		if (GlobalVars.Tickets < GlobalVars.Bet * 5)
		{
			ButtonSpin.GetComponent<Button>().interactable = false;			
			Button_RaiseBet.interactable = true;
			Button_LowerBet.interactable = true;

			return;
		}
		
		
		// The wild sprite owner is chosen again for every spin, so under People 3 it can change
		// between spins.
		WildPerson = GlobalVars.People;
		
		if (GlobalVars.People == 3)
		{
			WildPerson = Random.Range(0, 2) + 1;
		}
		
		//Make sure that the tiekets are never below total
		if (!SpinTillWin)
		{
			DecTickets(GlobalVars.Bet * 5);
		}
		
		if (GlobalVars.Tickets < GlobalVars.Bet * 5)
		{
			GlobalVars.Tickets = GlobalVars.Bet * 5;
		}
		
		// Spin-until-win spins are free, so only a paid spin is charged.
		if (!SpinTillWin)
		{
			GlobalVars.Tickets -= GlobalVars.Bet * 5;
		}
			
		// Every bet and spin control stays locked until NextSpin re-enables it after the result
		// has played out.
		Button_RaiseBet.interactable = false;
		Button_LowerBet.interactable = false;

		ButtonBet.GetComponent<Button>().interactable = false;
		ButtonSpin.GetComponent<Button>().interactable = false;
		
		NeedsMiniGame = false;
		ReelsSpinning = true;
		SoundPlayer.clip = ReelsSpinMusic;
		SoundPlayer.loop = true;
		SoundPlayer.volume = GlobalVars.MusicVolume;
		SoundPlayer.Play();
		
		SmoothSpin = 0;
		// Each reel makes 12 to 23 free steps before its stop can be matched, so a spin never ends
		// immediately.
		JustMoveCount = 12 + Random.Range(0, 12);
		ReelSpinning1 = true;
		ReelSpinning2 = true;
		ReelSpinning3 = true;
		ReelStop1 = -1;
		ReelStop2 = -1;
		ReelStop3 = -1;
		// Only reel 1's stop is drawn now; the -1 values keep reels 2 and 3 turning until
		// UpdateSpin draws their stops in turn.
		ReelStop1 = GetReelStop (1);
		ReelStop2 = -1;
		ReelStop3 = -1;
		
		Multiplier = 1;
		
		// The first tick runs 20 ms after the click.
		SpinUpdateTimer = 20;
	}
	
	
	public void CLICK_Bet()
	{
		PlaySound(ButtonSound);
		// Cycles the per-line bet 1, 2, 3, 5, 10, 25 and back to 1; any other value, such as 50
		// from CLICK_RaiseBet, resets to 1.
		if (GlobalVars.Bet == 1)
		{
			GlobalVars.Bet = 2;
			UpdateBetButton();
			return;
		}

		if (GlobalVars.Bet == 2)
		{
			GlobalVars.Bet = 3;
			UpdateBetButton();
			return;
		}
		
		if (GlobalVars.Bet == 3)
		{
			GlobalVars.Bet = 5;
			UpdateBetButton();
			return;
		}
		
		if (GlobalVars.Bet == 5)
		{
			GlobalVars.Bet = 10;
			UpdateBetButton();
			return;
		}

		if (GlobalVars.Bet == 10)
		{
			GlobalVars.Bet = 25;
			UpdateBetButton();
			return;
		}

		GlobalVars.Bet = 1;
		UpdateBetButton();

	}
	
	public void CLICK_Options()
	{
		PlaySound(ButtonSound);
		Instantiate(OptionsScreen);
	}
	
	public void CLICK_Quit()
	{
		PlaySound(ButtonSound);
		SceneManager.LoadScene("Title Screen");
	}
	
	/// <summary>
	/// Draws a stop position from 0..24 (the int range excludes 25). Odd positions and any stop on
	/// reels 1 and 2 are returned unchanged. On reel 3 a prize-wheel symbol is kept with chance 1/3
	/// and a minigame symbol when the draw is 51..99; otherwise the stop moves to the next
	/// position, which is a gap. With the strips from Start, drawing 0 on reel 3 lands the minigame
	/// 49 times in 100 and position 1 otherwise.
	/// </summary>
	int GetReelStop(int reel)
	{
		int Location = Random.Range(0, 25);
		int Type = Order[reel - 1][Location / 2];
		
		if (Location % 2 == 1)
		{
			return Location;
		}
		
		if (reel != 3)
		{
			return Location;
		}
		
		if (Type == REEL_PRIZEWHEEL)
		{
			if (Random.Range(0, 3) == 0)
			{
				return Location;
			}else
			{
				Location++;
			}
		}
		
		if (Type == REEL_MiniGame)
		{
			if (Random.Range(0, 100) > 50)
			{
				return Location;
			}else
			{
				Location++;
			}
		}
		
		return Location;
	}
	
	/// <summary>
	/// Redraws the three visible symbols of one reel. Spot is the first of that reel's three
	/// ReelSpots slots (1, 4 or 7), and Reel is the strip position. For example, Reel 5 shows the
	/// centre symbol at index 2 with indices 1 and 3 beside it, shifted 45 units because position 5
	/// is a gap.
	/// </summary>
	void UpdateReel(int Spot, int Reel)
	{
		// Strip indices of the three visible symbols, wrapping around the 13-symbol strip.
		// Position 0 gives centre 0, above 12 and below 1; position 25 gives centre 12 with 0
		// below.
		int Centre = Reel/2;
		int Before = Centre - 1;
		if (Before < 0)
		{
			Before = 12;
		}
		
		int After = Centre + 1;
		if (After > 12)
		{
			After = 0;
		}
		
		int TopAdd = 0;
		// Even positions (a symbol, not a gap, at centre) shift the column by 45 units; a moving
		// reel also adds its SmoothSpin offset.
		if (Reel%2 == 0)
		{
			TopAdd += 45;
		}
		
		int ReelIndex = 0;
		int X = 60;
		
		
		if (ReelSpinning1 && Spot == 1)
		{
			TopAdd += SmoothSpin;
		}

		if (ReelSpinning2 && Spot == 4)
		{
			TopAdd += SmoothSpin;
		}

		if (ReelSpinning3 && Spot == 7)
		{
			TopAdd += SmoothSpin;
		}
		
		// Picks the strip and x column for the reel whose slots start at Spot; Spot 1 keeps strip
		// 0 at x 60.
		if (Spot == 4)
		{
			ReelIndex = 1;
			X = 169;
		}
		
		if (Spot == 7)
		{
			ReelIndex = 2;
			X = 277;
		}
		
		// From here Before, Centre and After hold symbol ids, not strip indices, and they index
		// ReelSymbols directly.
		Before = Order[ReelIndex][Before];
		Centre = Order[ReelIndex][Centre];
		After = Order[ReelIndex][After];
		
		// The centre symbol sits at TopAdd + 280, with the others 90 units above and below it.
		int YPos = TopAdd + 325 + 45 - 90;
		int Increase = 90;
		
		// Each redraw destroys the previous sprite in the slot and instantiates a fresh prefab, so
		// a slot never keeps more than one object.
		if (ReelSpots[Spot]!= null)
		{
			Destroy(ReelSpots[Spot]);
		}
		
		ReelSpots[Spot] = Instantiate(ReelSymbols[Before]);

		if (Before == REEL_WILD)
		{
			if (WildPerson == 1)
			{
				ReelSpots[Spot].GetComponent<SpriteRenderer>().sprite = WildMale;
			}else{
				ReelSpots[Spot].GetComponent<SpriteRenderer>().sprite = WildFemale;
			}
		}


		Vector3 Pos = new Vector3(X, YPos - Increase);

		ReelSpots[Spot].transform.parent = ReelsHolder.transform;
		// The holder's world position is subtracted because the computed x/y are treated as
		// world-style coordinates but assigned as a local position under the holder.
		ReelSpots[Spot].transform.localPosition = Pos - ReelsHolder.transform.position;
		ReelSpots[Spot].transform.localScale = Vector3.one;
		
		Spot++;
		if (ReelSpots[Spot]!= null)
		{
			Destroy(ReelSpots[Spot]);
		}
		
		ReelSpots[Spot] = Instantiate(ReelSymbols[Centre]);
		if (Centre == REEL_WILD)
		{
			if (WildPerson == 1)
			{
				ReelSpots[Spot].GetComponent<SpriteRenderer>().sprite = WildMale;
			}else{
				ReelSpots[Spot].GetComponent<SpriteRenderer>().sprite = WildFemale;
			}
		}
		
		Pos = new Vector3(X, YPos);
		ReelSpots[Spot].transform.parent = ReelsHolder.transform;
		ReelSpots[Spot].transform.localPosition = Pos - ReelsHolder.transform.position;
		ReelSpots[Spot].transform.localScale = Vector3.one;
		
		Spot++;
		if (ReelSpots[Spot]!= null)
		{
			Destroy(ReelSpots[Spot]);
		}
		
		ReelSpots[Spot] = Instantiate(ReelSymbols[After]);
		if (After == REEL_WILD)
		{
			if (WildPerson == 1)
			{
				ReelSpots[Spot].GetComponent<SpriteRenderer>().sprite = WildMale;
			}else{
				ReelSpots[Spot].GetComponent<SpriteRenderer>().sprite = WildFemale;
			}
		}
		
		Pos = new Vector3(X, YPos + Increase);
		ReelSpots[Spot].transform.parent = ReelsHolder.transform;
		ReelSpots[Spot].transform.localPosition = Pos - ReelsHolder.transform.position;
		ReelSpots[Spot].transform.localScale = Vector3.one;
	}
	
	void ProcessSpin()
	{
		if (ReelsSpinning)
		{
			DoSpinning();
		}
	}
	
	void DoSpinning()
	{
		// Two ticks per position step: 0 → 32 redraws the moving reels shifted by 32, and the next
		// tick reaches 64, passes 47, resets to 0 and advances the reels one position.
		SmoothSpin += 32;
		
		if (SmoothSpin >= 47)
		{
			SmoothSpin = 0;
			UpdateSpin();
		}else
		{
			if (ReelSpinning1)
			{
				UpdateReel(1, Reel1);
			}
			
			if (ReelSpinning2)
			{
				UpdateReel(4, Reel2);
			}
			
			if (ReelSpinning3)
			{
				UpdateReel(7, Reel3);
			}
		}
	}
	
	void PlayStopSound()
	{
		SoundPlayer.PlayOneShot(ReelsStopSound, GlobalVars.SoundVolume);
	}
	
	void UpdateSpin()
	{
		// Seconds for each half of the landing bounce, 25 units down then back up.
		float BounceTime = 0.125f;
		JustSpin();
		
		// During the free steps the reels only advance; stops are checked once the count is used
		// up.
		if (JustMoveCount > 0)
		{
			JustMoveCount--;
			return;
		}
		
		// Reel 1 lands when it reaches its stop. Its three sprites bounce, and only then is reel
		// 2's stop drawn.
		if (ReelSpinning1 && Reel1 == ReelStop1)
		{
			PlayStopSound();
			ReelSpinning1 = false;
			UpdateReel(1, Reel1);

			// The bounce tweens read ReelSpots after UpdateReel above has rebuilt them, so they
			// move the final sprites.
			TweenFactory.Tween("MoveReel1Down", ReelSpots[1].transform.localPosition.y, ReelSpots[1].transform.localPosition.y - 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t1) {
					Vector3 Position = ReelSpots[1].transform.localPosition;
					Position.y = t1.CurrentValue;
					ReelSpots[1].transform.localPosition = Position;
				}, delegate(ITween<float> t1) {
					TweenFactory.Tween("MoveReel1Down", ReelSpots[1].transform.localPosition.y, ReelSpots[1].transform.localPosition.y + 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t2) {
						Vector3 Position = ReelSpots[1].transform.localPosition;
						Position.y = t2.CurrentValue;
						ReelSpots[1].transform.localPosition = Position;
					}, delegate(ITween<float> t2) { } );
				}
			);

			TweenFactory.Tween("MoveReel2Down", ReelSpots[2].transform.localPosition.y, ReelSpots[2].transform.localPosition.y - 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t3) {
					Vector3 Position = ReelSpots[2].transform.localPosition;
					Position.y = t3.CurrentValue;
					ReelSpots[2].transform.localPosition = Position;
				}, delegate(ITween<float> t3) {
					TweenFactory.Tween("MoveReel2Down", ReelSpots[2].transform.localPosition.y, ReelSpots[2].transform.localPosition.y + 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t4) {
						Vector3 Position = ReelSpots[2].transform.localPosition;
						Position.y = t4.CurrentValue;
						ReelSpots[2].transform.localPosition = Position;
					}, delegate(ITween<float> t4) { } );
				}
			);
			
			TweenFactory.Tween("MoveReel3Down", ReelSpots[3].transform.localPosition.y, ReelSpots[3].transform.localPosition.y - 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t5) {
					Vector3 Position = ReelSpots[3].transform.localPosition;
					Position.y = t5.CurrentValue;
					ReelSpots[3].transform.localPosition = Position;
				}, delegate(ITween<float> t5) {
					TweenFactory.Tween("MoveReel3Down", ReelSpots[3].transform.localPosition.y, ReelSpots[3].transform.localPosition.y + 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t6) {
						Vector3 Position = ReelSpots[3].transform.localPosition;
						Position.y = t6.CurrentValue;
						ReelSpots[3].transform.localPosition = Position;
					}, delegate(ITween<float> t6) { } );
				}
			);
			
			ReelStop2 = GetReelStop(2);
		}
		
		// Reel 2 may land only after reel 1, and its stop is only drawn once reel 1 has landed.
		if (ReelSpinning2 && ReelSpinning1 == false && Reel2 == ReelStop2)
		{
			PlayStopSound();
			ReelSpinning2 = false;
			UpdateReel(4, Reel2);
			
			TweenFactory.Tween("MoveReel4Down", ReelSpots[4].transform.localPosition.y, ReelSpots[4].transform.localPosition.y - 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t7) {
				Vector3 Position = ReelSpots[4].transform.localPosition;
				Position.y = t7.CurrentValue;
				ReelSpots[4].transform.localPosition = Position;
			}, delegate(ITween<float> t7) {
				TweenFactory.Tween("MoveReel4Down", ReelSpots[4].transform.localPosition.y, ReelSpots[4].transform.localPosition.y + 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t8) {
					Vector3 Position = ReelSpots[4].transform.localPosition;
					Position.y = t8.CurrentValue;
					ReelSpots[4].transform.localPosition = Position;
				}, delegate(ITween<float> t8) { } );
			} );

			TweenFactory.Tween("MoveReel5Down", ReelSpots[5].transform.localPosition.y, ReelSpots[5].transform.localPosition.y - 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t9) {
				Vector3 Position = ReelSpots[5].transform.localPosition;
				Position.y = t9.CurrentValue;
				ReelSpots[5].transform.localPosition = Position;
			}, delegate(ITween<float> t9) {
				TweenFactory.Tween("MoveReel5Down", ReelSpots[5].transform.localPosition.y, ReelSpots[5].transform.localPosition.y + 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t10) {
					Vector3 Position = ReelSpots[5].transform.localPosition;
					Position.y = t10.CurrentValue;
					ReelSpots[5].transform.localPosition = Position;
				}, delegate(ITween<float> t10) { } );
			} );

			TweenFactory.Tween("MoveReel6Down", ReelSpots[6].transform.localPosition.y, ReelSpots[6].transform.localPosition.y - 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t11) {
				Vector3 Position = ReelSpots[6].transform.localPosition;
				Position.y = t11.CurrentValue;
				ReelSpots[6].transform.localPosition = Position;
			}, delegate(ITween<float> t11) {
				TweenFactory.Tween("MoveReel6Down", ReelSpots[6].transform.localPosition.y, ReelSpots[6].transform.localPosition.y + 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t12) {
					Vector3 Position = ReelSpots[6].transform.localPosition;
					Position.y = t12.CurrentValue;
					ReelSpots[6].transform.localPosition = Position;
				}, delegate(ITween<float> t12) { } );
			} );
			
			// Reel 3's stop is redrawn until a separate 51..99 roll passes. That roll ignores the
			// drawn stop, so the kept value is simply the last draw.
			bool FoundStop = false;
			while (!FoundStop)
			{
				ReelStop3 = GetReelStop(3);
				if (Random.Range(0, 100) > 50)
				{
					FoundStop = true;
				}
			}
		}

		// Reel 3 landing ends the spin. The loop music stops, and all five lines are scored
		// against the final positions.
		if (ReelSpinning3 && ReelSpinning2 == false && Reel3 == ReelStop3)
		{
			SoundPlayer.Stop();
			PlayStopSound();
			ReelSpinning3 = false;
			UpdateReel(7, Reel3);
			TweenFactory.Tween("MoveReel7Down", ReelSpots[7].transform.localPosition.y, ReelSpots[7].transform.localPosition.y - 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t13) {
				Vector3 Position = ReelSpots[7].transform.localPosition;
				Position.y = t13.CurrentValue;
				ReelSpots[7].transform.localPosition = Position;
			}, delegate(ITween<float> t13) {
				TweenFactory.Tween("MoveReel7Down", ReelSpots[7].transform.localPosition.y, ReelSpots[7].transform.localPosition.y + 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t14) {
					Vector3 Position = ReelSpots[7].transform.localPosition;
					Position.y = t14.CurrentValue;
					ReelSpots[7].transform.localPosition = Position;
				}, delegate(ITween<float> t14) { } );
			} );
			
			TweenFactory.Tween("MoveReel8Down", ReelSpots[8].transform.localPosition.y, ReelSpots[8].transform.localPosition.y - 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t15) {
				Vector3 Position = ReelSpots[8].transform.localPosition;
				Position.y = t15.CurrentValue;
				ReelSpots[8].transform.localPosition = Position;
			}, delegate(ITween<float> t15) {
				TweenFactory.Tween("MoveReel8Down", ReelSpots[8].transform.localPosition.y, ReelSpots[8].transform.localPosition.y + 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t16) {
					Vector3 Position = ReelSpots[8].transform.localPosition;
					Position.y = t16.CurrentValue;
					ReelSpots[8].transform.localPosition = Position;
				}, delegate(ITween<float> t16) { } );
			} );
			
			TweenFactory.Tween("MoveReel9Down", ReelSpots[9].transform.localPosition.y, ReelSpots[9].transform.localPosition.y - 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t17) {
				Vector3 Position = ReelSpots[9].transform.localPosition;
				Position.y = t17.CurrentValue;
				ReelSpots[9].transform.localPosition = Position;
			}, delegate(ITween<float> t17) {
				TweenFactory.Tween("MoveReel9Down", ReelSpots[9].transform.localPosition.y, ReelSpots[9].transform.localPosition.y + 25.0f, BounceTime, TweenScaleFunctions.Linear, delegate(ITween<float> t18) {
					Vector3 Position = ReelSpots[9].transform.localPosition;
					Position.y = t18.CurrentValue;
					ReelSpots[9].transform.localPosition = Position;
				}, delegate(ITween<float> t18) { } );
			} );
			
			
			WinCoins = 0;
			TotalWin = 0;
			WinCount = 0;
			NewSpinTillWin = false;
			
			// Each line starts with WinCoins at 0, and only paying lines are recorded, so WinLines
			// and WinAmount stay packed from index 0.
			for (int Lines = 0; Lines < 5; Lines++)
			{
				WinCoins = 0;
				CheckWin(Lines + 1);
				
				if (WinCoins > 0)
				{
					WinLines[WinCount] = Lines + 1;
					WinAmount[WinCount] = WinCoins;
					WinCount++;
					TotalWin += WinCoins;
				}
			}
			
			// A spin made during an active spin-till-win cannot start a new one; CheckWin already
			// refuses it, and this clears it again.
			if (SpinTillWin)
				NewSpinTillWin = false;
			
			ReelsSpinning = false;
			if (TotalWin > 0)
			{
				//We Won, so remove the bounce and do stuff
				SpinTillWin = false;
				SpinWinText.SetActive(false);
				SpinTillWin = NewSpinTillWin;
				NewSpinTillWin = false;
				
				if (SpinTillWin && SpinWinText.activeInHierarchy == false)
				{
					SoundPlayer.PlayOneShot(Voices[8], GlobalVars.SoundVolume);
					SpinWinText.SetActive(true);
					FlashSpinWin();
				}
				
				DoWins(0);
			}else
			{

				// On a loss a fresh spin-till-win starts, and an active one keeps going.
				if (SpinTillWin == false)
					SpinTillWin = NewSpinTillWin;
				
				if (SpinTillWin && SpinWinText.activeInHierarchy == false)
				{
					SoundPlayer.PlayOneShot(Voices[8], GlobalVars.SoundVolume);
					SpinWinText.SetActive(true);
					FlashSpinWin();
				}
				
				
				SoundPlayer.PlayOneShot(ReelsSpinEnd, GlobalVars.MusicVolume);
				if (NeedsMiniGame)
				{
					SpinTillWin = false;
					SpinWinText.SetActive(false);
					NeedsMiniGame = false;
					StoredBet = GlobalVars.Bet;
					Minigame.Begin(DONE_Minigame);
				}else
				{
					NextSpin();
				}
			}
			
		}
	}
	
	/// <summary>
	/// Used by the timed auto and spin-till-win repeats: it locks the controls as a click would,
	/// then runs the normal spin path.
	/// </summary>
	void SpinAgain()
	{
		Button_RaiseBet.interactable = false;
		Button_LowerBet.interactable = false;
			
		ButtonBet.GetComponent<Button>().interactable = false;
		ButtonSpin.GetComponent<Button>().interactable = false;
		CLICK_Spin();
	}

	public void DONE_MessageBox_Bonus(int Answer)
	{
		// Answer 1 shows the rewarded video, and its reward event leads to AdBonus and
		// DONE_AdBonus. Any other answer skips the ad and restarts its timer.
		if (Answer == 1)
		{
			Supersonic.Agent.showRewardedVideo("DefaultRewardedVideo");
		} else
		{
			NeedsAd = false;
			GlobalVars.NextAdTimeStamp = System.DateTime.Now + new System.TimeSpan(0, NextAdTime, 0);
			GlobalVars.Save();
			NextSpin();
		}
	}

	void NextSpin()
	{

		// A pending ad offer is shown once before the next spin; the next spin only proceeds from
		// that box's callback.
		if (NeedsAd)
		{

			NeedsAd = false;
			
			GameObject MB = Instantiate(MBPrefab, Vector3.zero, Quaternion.identity, Holder.transform);
			MB.transform.localPosition = Vector3.zero;
			MB.GetComponent<MessageBox>().Open ("Get a Reward", "Watch a short ad and get and up to 25,000!", DONE_MessageBox_Bonus, "Collect", "Skip");
			
		} else
		{

			// Auto-spin is switched off when the balance cannot cover five lines. A spin-till-win
			// spin is still scheduled and reaches CLICK_Spin's balance check.
			if ((GlobalVars.Bet * 5) > GlobalVars.Tickets)
			{
				AutoSpin.isOn = false;
			}
			
			if (SpinTillWin || AutoSpin.isOn)
			{
				// A two-second tween used only as a delay before the next automatic spin.
				TweenFactory.Tween("NextSpinWait", 1.0f, 0.0f, 2.0f, TweenScaleFunctions.Linear, delegate(ITween<float> t5) { } , delegate(ITween<float> t5) { SpinAgain(); });
			}else
			{
				ButtonBet.GetComponent<Button>().interactable = true;
				ButtonSpin.GetComponent<Button>().interactable = true;
				Button_RaiseBet.interactable = true;
				Button_LowerBet.interactable = true;

			}
		}

	}
	
	/// <summary>
	/// Moves every still-turning reel back one position (wrapping below 0 to 25) and redraws it
	/// with the current SmoothSpin.
	/// </summary>
	void JustSpin()
	{
		if (ReelSpinning1)
		{
			Reel1--;
			if (Reel1 < 0)
			{
				Reel1 = 25;
			}
		}
		
		if (ReelSpinning2)
		{
			Reel2--;
			if (Reel2 < 0)
			{
				Reel2 = 25;
			}
		}
		
		if (ReelSpinning3)
		{
			Reel3--;
			if (Reel3 < 0)
			{
				Reel3 = 25;
			}
		}
		
		if (ReelSpinning1)
		{
			UpdateReel(1, Reel1);
		}
		
		if (ReelSpinning2)
		{
			UpdateReel(4, Reel2);
		}
		
		if (ReelSpinning3)
		{
			UpdateReel(7, Reel3);
		}
	}
	
	
	void CheckWin(int Line, bool UseReelStop = false)
	{
		int Reel1 = this.Reel1;
		int Reel2 = this.Reel2;
		int Reel3 = this.Reel3;
		
		if (UseReelStop)
			Reel3 = ReelStop3;
		
		
		if (Line == 3)
		{
			Reel1--; Reel2--; Reel3--;
			if (Reel1 < 0)
				Reel1 = 25;
			if (Reel2 < 0)
				Reel2 = 25;
			if (Reel3 < 0)
				Reel3 = 25;
		}
		
		if (Line == 2)
		{
			Reel1++; Reel2++; Reel3++;
			if (Reel1 > 25)
				Reel1 = 0;
			if (Reel2 > 25)
				Reel2 = 0;
			if (Reel3 > 25)
				Reel3 = 0;
		}
		
		if (Line == 4)
		{
			Reel1++; Reel3--;
			if (Reel3 < 0)
				Reel3 = 25;
			if (Reel1 > 25)
				Reel1 = 0;
		}

		if (Line == 5)
		{
			Reel1--; Reel3++;
			if (Reel1 < 0)
				Reel1 = 25;
			if (Reel3 > 25)
				Reel3 = 0;
		}

		int Type1 = Order[0][Reel1/2];
		int Type2 = Order[1][Reel2/2];
		int Type3 = Order[2][Reel3/2];
		
		// Odd positions are gaps and score as REEL_BLANK, which matches no symbol in the strips.
		if (Reel1%2 != 0)
		{
			Type1 = REEL_BLANK;
		}
		
		if (Reel2%2 != 0)
		{
			Type2 = REEL_BLANK;
		}
		
		if (Reel3%2 != 0)
		{
			Type3 = REEL_BLANK;
		}

		// Exactly one minigame symbol on the centre line (only reel 3 carries it) triggers the
		// minigame instead of a payout. UseReelStop mode scores it as 100 coins instead.
		if (Line == 1 && Check1Kind(REEL_MiniGame, Type1, Type2, Type3, false))
		{
			if (UseReelStop)
			{
				WinCoins = 100;
			}else
			{
				NeedsMiniGame = true;
			}
			
			return;
		}
		
		int Bet = GlobalVars.Bet;
		
		// Red, red, wild is tested before three red sevens because Check3Kind would also accept it
		// with the wild substituted. Base 500 coins: 1000 at bet 2, 2500 at bet 3, and 500 × bet
		// above that, so bet 10 pays 5000.
		if (Type1 == REEL_REDSEVEN && Type2 == REEL_REDSEVEN && Type3 == REEL_WILD)
		{
			WinCoins = 500;
			
			if (Bet == 2)
			{
				WinCoins = 1000;
			}else if (Bet == 3)
			{
				WinCoins = 5 * 500;
			}else if (Bet > 3)
			{
				WinCoins = 500 * Bet;
			}
			
			return;
		}
		
		// Three red sevens, wilds and a reel-3 rodeo wild counting, pay 250 at bet 1, 500 at bet
		// 2, 1000 at bet 3 and 250 × bet above that; the wild multiplier is not applied.
		if (Check3Kind(REEL_REDSEVEN, Type1, Type2, Type3))
		{
			WinCoins = 250;
			
			if (Bet == 2)
			{
				WinCoins = 500;
			}else if (Bet == 3)
			{
				WinCoins = 5 * 200;
			}else if (Bet > 3)
			{
				WinCoins = 250 * Bet;
			}
			
			return;
		}
		
		// Bar payouts use the Multiplier left by the matching check. Bar3, bar3, wild at bet 2
		// gives multiplier 2, so 5 × 8 × 2 × 2 = 160.
		if (Check3Kind(REEL_BAR3, Type1, Type2, Type3))
		{
			WinCoins += (5 * 8 * Bet * Multiplier);
			return;
		}
		
		if (Check3Kind(REEL_BAR2, Type1, Type2, Type3))
		{
			WinCoins += (5 * 4 * Bet * Multiplier);
			return;
		}
		
		if (Check3Kind(REEL_BAR1, Type1, Type2, Type3))
		{
			WinCoins += (5 * 2 * Bet * Multiplier);
			return;
		}
		
		// Three mixed bars, where wilds and a rodeo wild on reel 3 count as bars, pay 5 × bet ×
		// multiplier.
		if (CheckAnyBars(Type1, Type2, Type3))
		{
			WinCoins += (5 * 1 * Bet * Multiplier);
			return;
		}

		// Exactly one wild or rodeo wild on the line pays a small consolation. Check1Kind without
		// wild substitution leaves Multiplier at 1, so bet 5 pays 20 for a wild and 10 for a rodeo
		// wild.
		if (Check1Kind(REEL_WILD, Type1, Type2, Type3, false))
		{
			WinCoins += (2 * 2 * Bet * Multiplier);
			return;
		}

		if (Check1Kind(REEL_RODEOWILD, Type1, Type2, Type3, false))
		{
			WinCoins += (2 * 1 * Bet * Multiplier);
			return;
		}
		
		// Exactly one spin-to-win symbol on the centre line queues a spin-till-win run, unless one
		// is already active or queued; it pays nothing itself.
		if (Line == 1 && Check1Kind(REEL_SPINTOWIN, Type1, Type2, Type3, false))
		{
			if (NewSpinTillWin == false && SpinTillWin == false)
				NewSpinTillWin = true;

			return;
		}
	}
	
	/// <summary>
	/// Tests whether all three symbols are Type. With AllowWild, each wild becomes Type and doubles
	/// Multiplier (WildAmount 2), and a rodeo wild counts only on reel 3 and adds no multiplier.
	/// </summary>
	bool Check3Kind(int Type, int Type1, int Type2, int Type3, bool AllowWild = true)
	{
		Multiplier = 1;
		
		if (AllowWild)
		{
			if (Type1 == REEL_WILD)
			{
				Multiplier *= WildAmount;
				Type1 = Type;
			}
			
			if (Type2 == REEL_WILD)
			{
				Multiplier *= WildAmount;
				Type2 = Type;
			}
			
			if (Type3 == REEL_WILD)
			{
				Multiplier *= WildAmount;
				Type3 = Type;
			}
		}
		
		if (Type3 == REEL_RODEOWILD && AllowWild)
		{
			Type3 = Type;
		}
		
		if (Type1 == Type && Type2 == Type && Type3 == Type)
		{
			return true;
		}	
		
		return false;	
	}
	
	/// <summary>
	/// Tests for any three bars: wilds count as bars and raise Multiplier, a reel-3 rodeo wild
	/// counts without raising it, and bar2 and bar3 are folded into bar1 before the comparison.
	/// </summary>
	bool CheckAnyBars(int Type1, int Type2, int Type3)
	{
		Multiplier = 1;
		
		if (Type1 == REEL_WILD)
		{
			Multiplier *= WildAmount;
			Type1 = REEL_BAR1;
		}
		
		if (Type2 == REEL_WILD)
		{
			Multiplier *= WildAmount;
			Type2 = REEL_BAR1;
		}
		
		if (Type3 == REEL_WILD)
		{
			Multiplier *= WildAmount;
			Type3 = REEL_BAR1;
		}
		
		if (Type3 == REEL_RODEOWILD)
		{
			Type3 = REEL_BAR1;
		}
		
		if (Type1 == REEL_BAR2 || Type1 == REEL_BAR3)
		{
			Type1 = REEL_BAR1;
		}
		
		if (Type2 == REEL_BAR2 || Type2 == REEL_BAR3)
		{
			Type2 = REEL_BAR1;
		}
		
		if (Type3 == REEL_BAR2 || Type3 == REEL_BAR3)
		{
			Type3 = REEL_BAR1;
		}
		
		if (Type1 == REEL_BAR1 && Type2 == REEL_BAR1 && Type3 == REEL_BAR1)
		{
			return true;
		}	
		
		return false;	
	}
	
	/// <summary>
	/// Tests for any three sevens: wilds count as red sevens and raise Multiplier, and white and
	/// blue sevens are folded into red before the comparison.
	/// </summary>
	bool CheckAnySevens(int Type1, int Type2, int Type3)
	{
		Multiplier = 1;
		
		if (Type1 == REEL_WILD)
		{
			Multiplier *= WildAmount;
			Type1 = REEL_REDSEVEN;
		}
		
		if (Type2 == REEL_WILD)
		{
			Multiplier *= WildAmount;
			Type2 = REEL_REDSEVEN;
		}
		
		if (Type3 == REEL_WILD)
		{
			Multiplier *= WildAmount;
			Type3 = REEL_REDSEVEN;
		}

		if (Type1 == REEL_WHITESEVEN || Type1 == REEL_BLUESEVEN)
		{
			Type1 = REEL_REDSEVEN;
		}
		
		if (Type2 == REEL_WHITESEVEN || Type2 == REEL_BLUESEVEN)
		{
			Type2 = REEL_REDSEVEN;
		}
		
		if (Type3 == REEL_WHITESEVEN || Type3 == REEL_BLUESEVEN)
		{
			Type3 = REEL_REDSEVEN;
		}
		
		if (Type1 == REEL_REDSEVEN && Type2 == REEL_REDSEVEN && Type3 == REEL_REDSEVEN)
		{
			return true;
		}	
		
		return false;	
	}
	
	/// <summary>
	/// True when exactly two symbols equal Type after substitution and at most one wild was used.
	/// For bar1, a wild, bar1 and a gap give count 2 with one wild, so it returns true with
	/// Multiplier 2.
	/// </summary>
	bool Check2Kind(int Type, int Type1, int Type2, int Type3)
	{
		int Amount = 0;
		int WildCount = 0;
		
		Multiplier = 1;
		
		if (Type1 == REEL_WILD)
		{
			Multiplier *= WildAmount;
			Type1 = Type;
			WildCount++;
		}

		if (Type2 == REEL_WILD)
		{
			Multiplier *= WildAmount;
			Type2 = Type;
			WildCount++;
		}

		if (Type3 == REEL_WILD)
		{
			Multiplier *= WildAmount;
			Type3 = Type;
			WildCount++;
		}
		
		if (Type3 == REEL_RODEOWILD)
		{
			Type3 = Type;
		}

		if (Type1 == Type)
		{
			Amount++;
		}
		
		if (Type2 == Type)
		{
			Amount++;
		}
		
		if (Type3 == Type)
		{
			Amount++;
		}
		
		if (WildCount > 1)
		{
			return false;
		}
		
		if (Amount != 2)
		{
			return false;
		}

		return true;
	}
	
	/// <summary>
	/// True when exactly one of the three symbols equals Type, after optional wild substitution.
	/// Two or three matches return false.
	/// </summary>
	bool Check1Kind(int Type, int Type1, int Type2, int Type3, bool IncludeWild)
	{
		int Amount = 0;
		
		Multiplier = 1;
		
		if (IncludeWild)
		{
			
			if (Type1 == REEL_WILD)
			{
				Multiplier *= WildAmount;
				Type1 = Type;
			}
			
			if (Type2 == REEL_WILD)
			{
				Multiplier *= WildAmount;
				Type2 = Type;
			}
			
			if (Type3 == REEL_WILD)
			{
				Multiplier *= WildAmount;
				Type3 = Type;
			}
		}
		
		
		if (Type1 == Type)
		{
			Amount++;
		}
		
		if (Type2 == Type)
		{
			Amount++;
		}
		
		if (Type3 == Type)
		{
			Amount++;
		}
		
		if (Amount == 1)
		{
			return true;
		}
		
		return false;	
	}

	void DoWins(int Which)
	{
		if (WinCount == 1)
		{
			if (!DisplayWinEffect())
			{
				ShowWinTextWindow(Which, WinLines[Which], WinAmount[Which], true);
				SoundPlayer.PlayOneShot(LineWinSound, GlobalVars.SoundVolume);
			}

			IncTickets(TotalWin);
			return;
		}else
		{
			if (WinCount == Which)
			{
				// Cleared before the total window starts, so the finished results cannot re-enter
				// this branch.
				WinCount = 0;

				if (!DisplayWinEffect())
				{
					SoundPlayer.PlayOneShot(LineWinSound, GlobalVars.SoundVolume);
				}

				// The total window runs whether or not a big-win effect was started just above.
				IncTickets(TotalWin);
				ShowTotalWinTextWindow();
			}else
			{
				ShowWinTextWindow(Which, WinLines[Which], WinAmount[Which], false);
				SoundPlayer.PlayOneShot(MultiLineWinSound, GlobalVars.SoundVolume);
			}
		}
	}

	bool DisplayWinEffect()
	{
		int Bet = GlobalVars.Bet;

		// Compares the whole spin's win against bet × 100, × 50 and × 10, strictly greater. It
		// returns true when a big-win window was started, and that window calls NextSpin itself
		// when it closes.
		if (TotalWin > WINAMOUNT_Epic * Bet)
		{
			BigWinBackground.sprite = BigWinBackgrounds[2];
			SoundPlayer.PlayOneShot(BigWinSounds[2], GlobalVars.MusicVolume);
			ProcessBigWinWindow();
			return true;
		} else  if (TotalWin > WINAMOUNT_Huge * Bet)
		{
			BigWinBackground.sprite = BigWinBackgrounds[1];
			SoundPlayer.PlayOneShot(BigWinSounds[1], GlobalVars.MusicVolume);
			ProcessBigWinWindow();
			return true;
		}

		if (TotalWin > WINAMOUNT_Big * Bet)
		{
			BigWinBackground.sprite = BigWinBackgrounds[0];
			SoundPlayer.PlayOneShot(BigWinSounds[0], GlobalVars.MusicVolume);
			ProcessBigWinWindow();
			return true;
		}
		return false;
	}
		
		/// <summary>
		/// Opens the big-win window by fading and scaling it in over 0.25 s. It then counts the
		/// shown amount from 0 to TotalWin over one second and holds for a second. Finally it fades
		/// out over 0.25 s, hides the window and calls NextSpin. Scale is a captured local shared
		/// by the fade-in and fade-out callbacks.
		/// </summary>
		void ProcessBigWinWindow()
		{
			BigWinWindow.SetActive(true);
			BigWinText1.text = "0";
			BigWinText2.text = "0";
			PlayWinEffectSound();
			

			Vector3 Scale = new Vector3();

			TweenFactory.Tween("BWinFadeIn", 0.0f, 1.0f, 0.25f, TweenScaleFunctions.Linear, delegate(ITween<float> t2) {
				BigWinWindow.GetComponent<CanvasGroup>().alpha = t2.CurrentValue;
				Scale.x = t2.CurrentValue;
				Scale.y = t2.CurrentValue;
				Scale.z = t2.CurrentValue;
				BigWinWindow.transform.localScale = Scale;
			}, delegate(ITween<float> t2) {
				TweenFactory.Tween("BFlashWinWait", 0, TotalWin, 1.0f, TweenScaleFunctions.Linear, delegate(ITween<float> t1) {
					BigWinText1.text = string.Format(DisplayBigWinText, (int)t1.CurrentValue);
					BigWinText2.text = BigWinText1.text;
				}, delegate(ITween<float> t1) {
					// The tweened value is unused; this tween only holds the final amount on
					// screen for one second.
					TweenFactory.Tween("BFlashWinWait2", 0, TotalWin, 1.0f, TweenScaleFunctions.Linear, delegate(ITween<float> t4) {
					}, delegate(ITween<float> t4) {
						TweenFactory.Tween("BFlashWin", 1.0f, 0.0f, 0.25f, TweenScaleFunctions.Linear, delegate(ITween<float> t3) {
							BigWinWindow.GetComponent<CanvasGroup>().alpha = t3.CurrentValue;
							Scale.x = t3.CurrentValue;
							Scale.y = t3.CurrentValue;
							Scale.z = t3.CurrentValue;
							BigWinWindow.transform.localScale = Scale;
						}, delegate(ITween<float> t3) {
							BigWinWindow.SetActive(false);
							NextSpin();
						});
						
					});
				});
			});



		}

		void ShowTotalWinTextWindow()
		{
			WinTextWindow.SetActive(true);
			WinText1.text = string.Format(DisplayTotalWinText, TotalWin);
			WinText2.text = WinText1.text;
			
			// Fades the total in over 0.25 s, holds 1.25 s and fades out over 0.25 s before
			// DONE_TotalWin decides what follows.
			TweenFactory.Tween("WinFadeIn", 0.0f, 1.0f, 0.25f, TweenScaleFunctions.Linear, delegate(ITween<float> t2) {
				WinTextWindow.GetComponent<CanvasGroup>().alpha = t2.CurrentValue;
			}, delegate(ITween<float> t2) {
				TweenFactory.Tween("FlashWinWait", 0, 1.0f, 1.25f, TweenScaleFunctions.Linear, delegate(ITween<float> t1) {}, delegate(ITween<float> t1) {
					TweenFactory.Tween("FlashWin", 1.0f, 0.0f, 0.25f, TweenScaleFunctions.Linear, delegate(ITween<float> t3) {
						WinTextWindow.GetComponent<CanvasGroup>().alpha = t3.CurrentValue;
					}, delegate(ITween<float> t3) {
						//Done with total win flashing

						DONE_TotalWin();
					});

				});
			});

		}

	/// <summary>
	/// After a multi-line win, a pending minigame starts with the current bet saved; otherwise play
	/// moves on through NextSpin.
	/// </summary>
	void DONE_TotalWin()
	{
		if (NeedsMiniGame)
		{
			NeedsMiniGame = false;
			StoredBet = GlobalVars.Bet;
			Minigame.Begin(DONE_Minigame);
		}else
		{
			NextSpin();
		}
	}
		
		void ShowWinTextWindow(int Which, int Line, int WinAmount, bool Done)
		{
			WinTextWindow.SetActive(true);
			WinText1.text = string.Format(DisplayWinText, Line, WinAmount);
			WinText2.text = WinText1.text;
			
			// The payline fades in over 0.25 s, holds 0.5 s and fades out over 0.5 s. Its tween
			// keys carry the line number, so each line gets its own keys.
			TweenFactory.Tween("FadeInPayLine" + Line, 0, 1.0f, 0.25f, TweenScaleFunctions.Linear, delegate(ITween<float> t3) {
				Paylines[Line-1].GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, t3.CurrentValue);
			}, delegate(ITween<float> t3) {
				TweenFactory.Tween("FadeInPayLineWait" + Line, 0, 1.0f, 0.5f, TweenScaleFunctions.Linear, delegate(ITween<float> t4) {}, delegate(ITween<float> t4) {
					TweenFactory.Tween("FadeOutPayLine" + Line, 1.0f, 0.0f, 0.5f, TweenScaleFunctions.Linear, delegate(ITween<float> t5) {
						Paylines[Line-1].GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, t5.CurrentValue);
					}, delegate(ITween<float> t5) {
						Paylines[Line-1].GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, t5.CurrentValue);
					});

				});
			});
			
			// Done marks the only win of the spin, which ends through DONE_LastWin; otherwise the
			// next line follows through DONE_FlashWin.
			if (Done)
			{
				TweenFactory.Tween("WinFadeIn", 0.0f, 1.0f, 0.25f, TweenScaleFunctions.Linear, delegate(ITween<float> t2) {
					WinTextWindow.GetComponent<CanvasGroup>().alpha = t2.CurrentValue;
				}, delegate(ITween<float> t2) {
					DONE_LastWin();
				});
			}else
			{
				TweenFactory.Tween("WinFadeIn", 0.0f, 1.0f, 0.25f, TweenScaleFunctions.Linear, delegate(ITween<float> t2) {
					WinTextWindow.GetComponent<CanvasGroup>().alpha = t2.CurrentValue;
				}, delegate(ITween<float> t2) {
					DONE_FlashWin(Which + 1);
				});
			}
			
		}
		
		void DONE_FlashWin(int Which)
		{
			// Holds the line's text 0.75 s and fades it out over 0.25 s before DoWins shows the
			// next entry or the total.
			TweenFactory.Tween("FlashWinWait", 0, 1.0f, 0.75f, TweenScaleFunctions.Linear, delegate(ITween<float> t1) {}, delegate(ITween<float> t1) {
				TweenFactory.Tween("FlashWin", 1.0f, 0.0f, 0.25f, TweenScaleFunctions.Linear, delegate(ITween<float> t2) {
					WinTextWindow.GetComponent<CanvasGroup>().alpha = t2.CurrentValue;
				}, delegate(ITween<float> t2) {
					DoWins(Which);
				});
				
			});
		}
		
		void DONE_LastWin()
		{
			TweenFactory.Tween("LastWinWait", 0, 1.0f, 2.0f, TweenScaleFunctions.Linear, delegate(ITween<float> t1) {
			}, delegate(ITween<float> t1) {
				TweenFactory.Tween("LastWin", 1.0f, 0.0f, 0.25f, TweenScaleFunctions.Linear, delegate(ITween<float> t2) {
					WinTextWindow.GetComponent<CanvasGroup>().alpha = t2.CurrentValue;
				}, delegate(ITween<float> t2) {

				});
				
			});
			
			// Runs right away, while the two-second hold and fade tweens above are still playing.
			if (NeedsMiniGame)
			{
				NeedsMiniGame = false;
				StoredBet = GlobalVars.Bet;
				Minigame.Begin(DONE_Minigame);
			}else
			{
				NextSpin();
			}
		}

		void PlayWinEffectSound()
		{
			// Random.Range(0, 6) yields 0..5, each mapped to one clip from Voices.
			switch (Random.Range(0, 6))
			{
			case 0:
				SoundPlayer.PlayOneShot(Voices[0], GlobalVars.SoundVolume);
				break;
			case 1:
				SoundPlayer.PlayOneShot(Voices[7], GlobalVars.SoundVolume);
				break;
			case 2:
				SoundPlayer.PlayOneShot(Voices[5], GlobalVars.SoundVolume);
				break;
			case 3:
				SoundPlayer.PlayOneShot(Voices[6], GlobalVars.SoundVolume);
				break;
			case 4:
				SoundPlayer.PlayOneShot(Voices[2], GlobalVars.SoundVolume);
				break;
			case 5:
				SoundPlayer.PlayOneShot(Voices[1], GlobalVars.SoundVolume);
				break;
			default:
				SoundPlayer.PlayOneShot(Voices[0], GlobalVars.SoundVolume);
				break;
			}
		}
		
		/// <summary>
		/// Loops fade in 0.25 s, hold 1 s and fade out 0.25 s for the spin-till-win label.
		/// SpinTillWin is checked again at each stage, so the loop stops soon after a run ends.
		/// </summary>
		public void FlashSpinWin()
		{
			if (SpinTillWin == false)
			{
				SpinWinText.SetActive(false);
				return;
			}
			
			TweenFactory.Tween("FlashSpinWinIn", 0.0f, 1.0f, 0.25f, TweenScaleFunctions.Linear, delegate(ITween<float> t1) {
				SpinWinText.GetComponent<CanvasGroup>().alpha = t1.CurrentValue;
			}, delegate(ITween<float> t1) {
				if (SpinTillWin)
				{
					TweenFactory.Tween("FlashSpinWinWait", 0, 1.0f, 1.0f, TweenScaleFunctions.Linear, delegate(ITween<float> t4) {}, delegate(ITween<float> t4) {
						if (SpinTillWin)
						{
							TweenFactory.Tween("FlashSpinWinOut", 1.0f, 0.0f, 0.25f, TweenScaleFunctions.Linear, delegate(ITween<float> t3) {
								SpinWinText.GetComponent<CanvasGroup>().alpha = t3.CurrentValue;
							}, delegate(ITween<float> t3) {
								FlashSpinWin();
							});
						}
					});
				}
			});
		}

	public void SetNotifications()
	{
		// Cancelling notification 1 first keeps a single pending daily-bonus reminder, set for the
		// current bonus time.
		LocalNotification.CancelNotification(1);
		LocalNotification.SendNotification(1, GlobalVars.NextDailyBonusTimeStamp, "Daily Bonus", "Your daily bonus of 20,000 is ready to collect!");
	}






	/// <summary>
	/// Handlers are attached while the object is enabled and detached in OnDisable with the same
	/// list, so a disabled or destroyed controller gets no video events.
	/// </summary>
	void OnEnable()
	{
		SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
		SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
		SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
		SupersonicEvents.onVideoStartEvent += VideoStartEvent;
		SupersonicEvents.onVideoEndEvent +=	 VideoEndEvent;
	}
	
	void OnDisable()
	{
		SupersonicEvents.onRewardedVideoInitSuccessEvent -= RewardedVideoInitSuccessEvent;
		SupersonicEvents.onRewardedVideoInitFailEvent -= RewardedVideoInitFailEvent;
		SupersonicEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
		SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
		SupersonicEvents.onVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
		SupersonicEvents.onVideoStartEvent  -= VideoStartEvent;
		SupersonicEvents.onVideoEndEvent -= VideoEndEvent;
	}

	void RewardedVideoInitSuccessEvent()
	{

	}
	
	
	/// <summary>
	/// If rewarded video fails to start, the ad timer restarts and play resumes.
	/// </summary>
	void RewardedVideoInitFailEvent(SupersonicError error)
	{
		Debug.Log("Init rewarded video error " );
		GlobalVars.NextAdTimeStamp = System.DateTime.Now + new System.TimeSpan(0, NextAdTime, 0);
		GlobalVars.Save();
		NextSpin();
	}
	
	void RewardedVideoAdOpenedEvent()
	{
	
	}
	
	void RewardedVideoAdClosedEvent()
	{
		// Closed before the reward, the game goes on as Skip does.
		if (!AdBonus.BonusUI.activeSelf)
		{
			DONE_MessageBox_Bonus(0);
		}
	}
	
	void VideoAvailabilityChangedEvent(bool available)
	{
	
	}
	
	void VideoStartEvent()
	{
	
	}
	
	void VideoEndEvent()
	{
	
	}
	
	/// <summary>
	/// The reward is handed to AdBonus, which reports its result through DONE_AdBonus.
	/// </summary>
	void RewardedVideoAdRewardedEvent(SupersonicPlacement placement)
	{
		AdBonus.Begin(DONE_AdBonus);
	}

	public void CLICK_RaiseBet()
	{
		PlaySound(ButtonSound);
		// Raises the per-line bet through 1, 2, 3, 5, 10, 25, 50, wrapping from 50, or any other
		// value, back to 1.
		if (GlobalVars.Bet == 1)
		{
			GlobalVars.Bet = 2;
			UpdateBetButton();
			return;
		}
		
		if (GlobalVars.Bet == 2)
		{
			GlobalVars.Bet = 3;
			UpdateBetButton();
			return;
		}
		
		if (GlobalVars.Bet == 3)
		{
			GlobalVars.Bet = 5;
			UpdateBetButton();
			return;
		}
		
		if (GlobalVars.Bet == 5)
		{
			GlobalVars.Bet = 10;
			UpdateBetButton();
			return;
		}
		
		if (GlobalVars.Bet == 10)
		{
			GlobalVars.Bet = 25;
			UpdateBetButton();
			return;
		}

		if (GlobalVars.Bet == 25)
		{
			GlobalVars.Bet = 50;
			UpdateBetButton();
			return;
		}
		
		GlobalVars.Bet = 1;
		UpdateBetButton();
	}
	
	public void CLICK_LowerBet()
	{
		PlaySound(ButtonSound);
		// Lowers the bet through the same steps, wrapping from 1 to 50. Any value not listed,
		// including 50, goes to 25.
		if (GlobalVars.Bet == 1)
		{
			GlobalVars.Bet = 50;
			UpdateBetButton();
			return;
		}

		if (GlobalVars.Bet == 2)
		{
			GlobalVars.Bet = 1;
			UpdateBetButton();
			return;
		}
		
		if (GlobalVars.Bet == 3)
		{
			GlobalVars.Bet = 2;
			UpdateBetButton();
			return;
		}
		
		if (GlobalVars.Bet == 5)
		{
			GlobalVars.Bet = 3;
			UpdateBetButton();
			return;
		}
		
		if (GlobalVars.Bet == 10)
		{
			GlobalVars.Bet = 5;
			UpdateBetButton();
			return;
		}

		if (GlobalVars.Bet == 25)
		{
			GlobalVars.Bet = 10;
			UpdateBetButton();
			return;
		}
		
		GlobalVars.Bet = 25;
		UpdateBetButton();
	}
}
