/*
 * Player.Start calls Register to file one builder per scene name with SceneManager. LoadScene only
 * records a name; at the end of that frame SceneManager destroys the old root objects, runs the
 * builder with PlayerLoop.Building set, and then gives the new roots Awake and OnEnable. Every
 * object-making helper here goes through Make, so each call adds a fresh GameObject under the
 * parent it is given. The builders fill the scripts' public fields directly and pass the scripts'
 * methods as plain Action delegates, which Player.Click later calls by object name.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's three scenes and their prefabs as the scene files would: each object that a
/// script's field points at, named after that field, and each button and toggle wired to the
/// handler that the scripts offer it. Prefabs sit under an inactive "Prefabs" object, so that only
/// their copies run. Art and sound are blank placeholders named after what they show or play.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Order matters: each name's position becomes its index in GameController.ReelSymbols, so
	/// index 0 is Blank and index 21 is BonusFrame. Inserting or moving a name shifts every later
	/// index.
	/// </summary>
	static readonly string[] SymbolNames =
	{
		"Blank", "PrizeWheel", "Symbol2", "Symbol3", "Symbol4", "Symbol5", "Symbol6", "Wild", "Bar1", "Bar2", "Bar3",
		"Cherry", "RedSeven", "WhiteSeven", "BlueSeven", "RodeoWild", "SpinToWin", "Symbol17", "Symbol18", "Symbol19",
		"MiniGame", "BonusFrame"
	};

	/// <summary>
	/// The names must match the strings given to LoadScene exactly, because SceneManager.EndOfFrame
	/// looks them up with the dictionary indexer, which throws on an unknown key. Registering a
	/// name again replaces its builder.
	/// </summary>
	public static void Register()
	{
		SceneManager.RegisterScene("Splash", BuildSplash);
		SceneManager.RegisterScene("Title Screen", BuildTitle);
		SceneManager.RegisterScene("Game", BuildGame);
	}

	static void BuildSplash()
	{
		SplashScreen splash = Add<SplashScreen>("Splash", null);
		splash.LANVANIASplash = Add<CanvasGroup>("LANVANIASplash", splash.gameObject);
		splash.LANVANIASplash.gameObject.AddComponent<Image>().sprite = Art("Logo");
	}

	static void BuildTitle()
	{
		// The Prefabs object is a root, so the next scene load removes it with the other roots.
		// Being inactive, the templates under it are skipped by both Player.Screen and
		// Player.Click.
		GameObject prefabs = Prefabs();
		TitleScreen title = Add<TitleScreen>("Title Screen", null);
		Loop(title.gameObject.AddComponent<AudioSource>(), "TitleMusic");
		title.Screen = Add<CanvasGroup>("Screen", title.gameObject);
		// Player.Screen multiplies CanvasGroup alphas down the tree and skips anything below
		// 0.005, so nothing under Screen is listed until this alpha is raised.
		title.Screen.alpha = 0f;
		GameObject screen = title.Screen.gameObject;
		title.Title = Picture("Title", screen, 0f, 300f).gameObject;
		title.PersonAImage = Picture("PersonAImage", screen, -650f, 0f);
		title.PersonBImage = Picture("PersonBImage", screen, 650f, 0f);
		title.Copyright = Label("Copyright", screen);
		title.VersionText = Label("VersionText", screen);
		title.Tickets = Shadowed("Tickets", screen);
		title.NextBonusText = Label("NextBonusText", screen);
		title.ButtonSound = Clip("ButtonSound");
		title.MusicEndSound = Clip("MusicEndSound");
		title.People = new[] { Art("Cowboy1"), Art("Cowboy2"), Art("Cowgirl1"), Art("Cowgirl2") };
		title.OptionsScreen = OptionsPrefab(prefabs);
		title.MBPrefab = MessageBoxPrefab(prefabs);
		title.Holder = Make("Holder", screen);
		// The Button is dropped here and no field keeps it, so these buttons are reached only by
		// name, as in "click Play".
		Press("Play", screen, title.BUTTON_CLICK_Play);
		Press("MoreGames", screen, title.BUTTON_CLICK_MoreGames);
		Press("Options", screen, title.BUTTON_CLICK_Options);
	}

	static void BuildGame()
	{
		GameObject prefabs = Prefabs();
		GameController game = Add<GameController>("Game", null);
		GameObject root = game.gameObject;
		root.AddComponent<AudioSource>();
		game.OptionsScreen = OptionsPrefab(prefabs);
		game.MBPrefab = MessageBoxPrefab(prefabs);
		game.ButtonSound = Clip("ButtonSound");
		game.People = new[] { Art("Cowboy1"), Art("Cowboy2"), Art("Cowgirl1"), Art("Cowgirl2") };
		game.PersonA = Figure("PersonA", root, -300f, 200f).gameObject;
		game.PersonB = Figure("PersonB", root, 600f, 200f).gameObject;
		game.WildMale = Art("WildMale");
		game.WildFemale = Art("WildFemale");
		game.TicketsText = Label("TicketsText", root);
		game.TicketsText2 = Label("TicketsText2", root);
		game.TotalBetText = Label("TotalBetText", root);
		game.NextBonusText = Label("NextBonusText", root);
		game.BetText = Shadowed("BetText", root);
		// ButtonSpin and ButtonBet must be set before MiniGameWindow runs, because it copies these
		// same objects into the minigame.
		game.ButtonSpin = Press("ButtonSpin", root, game.CLICK_Spin).gameObject;
		game.ButtonBet = Press("ButtonBet", root, game.CLICK_Bet).gameObject;
		game.BetButtonText1 = Label("BetButtonText1", game.ButtonBet);
		game.BetButtonText2 = Label("BetButtonText2", game.ButtonBet);
		game.Button_RaiseBet = Press("RaiseBet", root, game.CLICK_RaiseBet);
		game.Button_LowerBet = Press("LowerBet", root, game.CLICK_LowerBet);
		Press("Options", root, game.CLICK_Options);
		Press("Quit", root, game.CLICK_Quit);
		game.AutoSpin = Add<Toggle>("AutoSpin", root);
		game.Paylines = new GameObject[5];
		// All five paylines share the local position (170, 325), and each takes a sprite named
		// Payline1 to Payline5.
		for (int i = 0; i < 5; i++)
		{
			game.Paylines[i] = Figure("Payline" + (i + 1), root, 170f, 325f).gameObject;
		}
		game.ReelsHolder = Make("ReelsHolder", root);
		game.ReelSymbols = new GameObject[SymbolNames.Length];
		for (int i = 0; i < SymbolNames.Length; i++)
		{
			game.ReelSymbols[i] = Figure(SymbolNames[i], prefabs, 0f, 0f).gameObject;
		}
		game.ReelsSpinMusic = Clip("ReelsSpinMusic");
		game.ReelsSpinEnd = Clip("ReelsSpinEnd");
		game.ReelsStopSound = Clip("ReelsStopSound");
		game.LineWinSound = Clip("LineWinSound");
		game.MultiLineWinSound = Clip("MultiLineWinSound");
		game.Voices = new AudioClip[9];
		for (int i = 0; i < 9; i++)
		{
			game.Voices[i] = Clip("Voice" + i);
		}
		game.WinTextWindow = Add<CanvasGroup>("WinTextWindow", root).gameObject;
		// The window is deactivated as soon as it is made, so it and the labels added under it
		// stay hidden and unclickable until it is activated.
		game.WinTextWindow.SetActive(false);
		game.WinText1 = Label("WinText1", game.WinTextWindow);
		game.WinText2 = Label("WinText2", game.WinTextWindow);
		game.BigWinWindow = Add<CanvasGroup>("BigWinWindow", root).gameObject;
		game.BigWinWindow.SetActive(false);
		game.BigWinBackground = Picture("BigWinBackground", game.BigWinWindow, 0f, 0f);
		game.BigWinText1 = Label("BigWinText1", game.BigWinWindow);
		game.BigWinText2 = Label("BigWinText2", game.BigWinWindow);
		game.BigWinBackgrounds = new[] { Art("BigWin"), Art("HugeWin"), Art("EpicWin") };
		game.BigWinSounds = new[] { Clip("BigWinSound"), Clip("HugeWinSound"), Clip("EpicWinSound") };
		// This is the only label that gets text at build time. Empty labels are left out of
		// Player.Screen, so this is the one text listed right after the build.
		game.SpinWinText = Label("SpinWinText", root, "Spin Till You Win!").gameObject;
		game.SpinWinText.AddComponent<CanvasGroup>();
		game.Holder = Make("Holder", root);
		game.Minigame = MiniGameWindow(root, prefabs, game);
		game.AdBonus = AdBonusWindow(root);
		AudioSource ambient = Add<AudioSource>("AmbientSound", root);
		ambient.gameObject.AddComponent<BackgroundSound>();
		Loop(ambient, "Ambience");
	}

	static MiniGame MiniGameWindow(GameObject root, GameObject prefabs, GameController game)
	{
		MiniGame mini = Add<MiniGame>("Minigame", root);
		GameObject window = mini.gameObject;
		window.AddComponent<AudioSource>();
		window.AddComponent<CanvasGroup>();
		mini.LassoPrefab = Figure("Lasso", prefabs, 0f, 0f).gameObject;
		mini.SmokePrefab = Figure("Smoke", prefabs, 0f, 0f).gameObject;
		mini.SmokePrefab.AddComponent<KillObject>();
		mini.Line1 = Shadowed("Line1", window);
		mini.Line1.gameObject.AddComponent<CanvasGroup>();
		mini.Line2 = Shadowed("Line2", window);
		mini.MusicStart = Clip("MiniGameMusic");
		mini.MusicEnd = Clip("MiniGameMusicEnd");
		mini.SoundBlip = Clip("Blip");
		mini.SoundWhip = Clip("Whip");
		mini.MooSounds = new[] { Clip("Moo1"), Clip("Moo2") };
		mini.Bull = Art("Bull");
		mini.BullHead = Art("BullHead");
		mini.Steers = new GameObject[12];
		mini.SteersAmounts = new Text[12];
		for (int i = 0; i < 12; i++)
		{
			// The steers form two rows of six. x = 100 * (i % 6) - 250 runs from -250 to 250 in
			// steps of 100, and y is 150 for Steer1 to Steer6 and 0 for the rest. For example, i =
			// 7 gives (-150, 0).
			mini.Steers[i] = Figure("Steer" + (i + 1), window, 100f * (i % 6) - 250f, i < 6 ? 150f : 0f).gameObject;
			mini.SteersAmounts[i] = Label("SteersAmount" + (i + 1), mini.Steers[i]);
		}
		// The minigame shares the main game's buttons rather than making its own.
		mini.ButtonSpin = game.ButtonSpin;
		mini.ButtonBet = game.ButtonBet;
		mini.ButtonLasso = Press("ButtonLasso", window, mini.CLICK_Lasso).gameObject;
		// The rope is a sibling of the window under root, not its child, so the window's
		// CanvasGroup alpha does not fade it. LassoRope's Start finds the LineRenderer added on
		// the next line, which sits on this same object.
		mini.DrawLassoRope = Add<LassoRope>("LassoRope", root);
		mini.DrawLassoRope.gameObject.AddComponent<LineRenderer>();
		// LassoRope draws from this object's position, so this offset sets the rope's fixed end.
		mini.DrawLassoRope.transform.localPosition = new Vector3(-300f, 300f);
		return mini;
	}

	static AdBonusGame AdBonusWindow(GameObject root)
	{
		AdBonusGame bonus = Add<AdBonusGame>("AdBonus", root);
		bonus.gameObject.AddComponent<AudioSource>();
		bonus.ButtonSound = Clip("ButtonSound");
		bonus.BonusBkg = Picture("BonusBkg", bonus.gameObject, 0f, 0f).gameObject;
		bonus.BonusUI = Make("BonusUI", bonus.gameObject);
		bonus.Buttons = Make("Buttons", bonus.BonusUI);
		bonus.Bull = Art("Bull");
		bonus.BullHead = Art("BullHead");
		bonus.Bulls = new SpriteRenderer[3];
		bonus.PrizeText = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			// This copies i for the lambda. A for loop's variable is shared across iterations, so
			// capturing i itself would pass 3 to CLICK_Button for all three Pick buttons.
			int which = i;
			// The bulls sit at x = -200, 0 and 200.
			bonus.Bulls[i] = Figure("Bulls" + (i + 1), bonus.BonusUI, 200f * i - 200f, 0f);
			bonus.PrizeText[i] = Label("PrizeText" + (i + 1), bonus.BonusUI);
			Press("Pick" + (i + 1), bonus.Buttons, () => bonus.CLICK_Button(which));
		}
		return bonus;
	}

	static GameObject MessageBoxPrefab(GameObject prefabs)
	{
		MessageBox box = Add<MessageBox>("MessageBox", prefabs);
		box.gameObject.AddComponent<AudioSource>();
		box.gameObject.AddComponent<CanvasGroup>();
		box.Title = Shadowed("Title", box.gameObject);
		box.Message = Label("Message", box.gameObject);
		box.OKButton = Shadowed("OKButton", box.gameObject).gameObject;
		// OK and Cancel are RSText objects with a Button added. They therefore show two shadowed
		// label lines and are clicked as OKButton and CancelButton.
		box.OKButton.AddComponent<Button>().onClick = box.CLICK_OK;
		box.CancelButton = Shadowed("CancelButton", box.gameObject).gameObject;
		box.CancelButton.AddComponent<Button>().onClick = box.CLICK_Cancel;
		box.ButtonSound = Clip("ButtonSound");
		return box.gameObject;
	}

	static GameObject OptionsPrefab(GameObject prefabs)
	{
		OptionsWindow window = Add<OptionsWindow>("OptionsScreen", prefabs);
		window.gameObject.AddComponent<AudioSource>();
		window.gameObject.AddComponent<CanvasGroup>();
		window.Males = Switch("Males", window.gameObject, window.SELECT_Males);
		window.Females = Switch("Females", window.gameObject, window.SELECT_Females);
		window.Both = Switch("Both", window.gameObject, window.SELECT_Both);
		window.Music = Switch("Music", window.gameObject, window.SELECT_Music);
		window.SoundEffects = Switch("SoundEffects", window.gameObject, window.SELECT_Sound);
		window.ButtonSound = Clip("ButtonSound");
		Press("Save", window.gameObject, window.CLICK_Save);
		// Copies of this window bring a second MoreGames button. Player.Click tries the newest
		// active object of a name first, so an open options window's button is clicked ahead of
		// the title screen's.
		Press("MoreGames", window.gameObject, window.CLICK_MoreGames);
		return window.gameObject;
	}

	static GameObject Prefabs()
	{
		GameObject prefabs = Make("Prefabs", null);
		prefabs.SetActive(false);
		return prefabs;
	}

	/// <summary>
	/// Only Picture sets ui, which adds a RectTransform. A null parent makes a root object, which
	/// the next scene load destroys.
	/// </summary>
	static GameObject Make(string name, GameObject parent, bool ui = false)
	{
		GameObject obj = new GameObject(name);
		if (ui)
		{
			obj.AddComponent<RectTransform>();
		}
		obj.transform.parent = parent == null ? null : parent.transform;
		return obj;
	}

	static T Add<T>(string name, GameObject parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Text defaults to empty, and Player.Screen omits empty texts, so a label stays unlisted until
	/// something writes to it.
	/// </summary>
	static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Add<Text>(name, parent);
		label.text = text;
		return label;
	}

	static RSText Shadowed(string name, GameObject parent)
	{
		// Line1 and Line2 are child labels, so Player.Screen lists them as Name/Line1 and
		// Name/Line2.
		RSText shadowed = Add<RSText>(name, parent);
		shadowed.Line1 = Label("Line1", shadowed.gameObject);
		shadowed.Line2 = Label("Line2", shadowed.gameObject);
		return shadowed;
	}

	static Image Picture(string name, GameObject parent, float x, float y)
	{
		Image image = Make(name, parent, true).AddComponent<Image>();
		image.sprite = Art(name);
		image.transform.localPosition = new Vector3(x, y);
		return image;
	}

	static SpriteRenderer Figure(string name, GameObject parent, float x, float y)
	{
		SpriteRenderer figure = Add<SpriteRenderer>(name, parent);
		figure.sprite = Art(name);
		figure.transform.localPosition = new Vector3(x, y);
		return figure;
	}

	static Button Press(string name, GameObject parent, Action handler)
	{
		Button button = Add<Button>(name, parent);
		// Assignment replaces any earlier handler. Player.Click invokes onClick only while the
		// button is interactable.
		button.onClick = handler;
		return button;
	}

	static Toggle Switch(string name, GameObject parent, Action handler)
	{
		Toggle toggle = Add<Toggle>(name, parent);
		// Assignment replaces any earlier handler. Player.Click flips isOn instead of calling this
		// delegate directly.
		toggle.onValueChanged = handler;
		return toggle;
	}

	static void Loop(AudioSource source, string clip)
	{
		source.clip = Clip(clip);
		// loop must be set before Play, because Play prints the loop mark and Player.Screen lists
		// only sources that are both playing and looping.
		source.loop = true;
		source.Play();
	}

	static Sprite Art(string name)
	{
		// Each call makes a new placeholder, so two calls with the same name give two separate
		// sprites; only their names match.
		return new Sprite { name = name };
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip { name = name };
	}
}
