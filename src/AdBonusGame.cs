/*
 * Runs a pick-one-of-three bonus. Begin hides and shuffles the prizes behind three bulls, and a
 * button click reveals the chosen prize. After timed tweens, every prize is shown, the UI closes,
 * and the stored callback receives the amount won. Begin must run first so that callback is set.
 */
using UnityEngine;
using DigitalRuby.Tween;
using UnityEngine.UI;

public class AdBonusGame : MonoBehaviour {

	public delegate void DONE_AdBonus(int WinAmount);

	public GameObject BonusUI;
	public GameObject Buttons;
	public GameObject BonusBkg;
	public Text[] PrizeText;
	public SpriteRenderer[] Bulls;

	public Sprite Bull;
	public Sprite BullHead;

	public AudioClip ButtonSound;
	private AudioSource SoundPlayer;

	/// <summary>
	/// Each slot holds an index into RewardsText and RewardAmounts; -1 in RewardAmounts marks the
	/// minigame prize.
	/// </summary>
	private int[] Rewards=new int[3];
	private string[] RewardsText=new string[] {"10,000","25,000","Minigame"};
	private int[] RewardAmounts=new int[] {10000,25000,-1};
	private DONE_AdBonus Finished;

	void Start () {
		BonusUI.SetActive (false);
		BonusBkg.SetActive (false);
		SoundPlayer=GetComponent<AudioSource> ();
	}
	

	void Update () {
	
	}

	public void Begin(DONE_AdBonus End) {
		Finished=End;

		BonusUI.SetActive(true);
		BonusBkg.SetActive(true);
		Buttons.SetActive (true);

		Bulls [0].sprite = Bull;
		Bulls [1].sprite = Bull;
		Bulls [2].sprite = Bull;
		PrizeText [0].gameObject.SetActive (false);
		PrizeText [1].gameObject.SetActive (false);
		PrizeText [2].gameObject.SetActive (false);

		Rewards [0] = 0;
		Rewards [1] = 0;
		Rewards [2] = 0;

		// Slot values 0, 1 and 2 pick 10,000, 25,000 and Minigame. One random slot gets 2, then
		// the loop retries until it finds a slot still at 0 to hold 1, so each prize appears
		// exactly once.
		Rewards [UnityEngine.Random.Range (0, 3)] = 2;
		
		int Rand = UnityEngine.Random.Range (0, 3);
		while (Rewards[Rand]!=0) Rand = UnityEngine.Random.Range (0, 3);
		Rewards [Rand] = 1;

		PrizeText [0].text = RewardsText[Rewards[0]];
		PrizeText [1].text = RewardsText[Rewards[1]];
		PrizeText [2].text = RewardsText[Rewards[2]];

		print ("1: "+PrizeText [0].text+", "+RewardAmounts[Rewards[0]]+" 2: "+PrizeText [1].text+", "+RewardAmounts[Rewards[1]]+" 3: "+PrizeText [2].text+", "+RewardAmounts[Rewards[2]]);

		PrizeText [0].color = new Color(1f, 1f, 0.6f);
		PrizeText [1].color = new Color(1f, 1f, 0.6f);
		PrizeText [2].color = new Color(1f, 1f, 0.6f);
}
	
	public void CLICK_Button(int Which) {
		
		SoundPlayer.PlayOneShot(ButtonSound,GlobalVars.SoundVolume);
		Bulls [Which].sprite = BullHead;
		Buttons.SetActive (false);
		PrizeText [Which].gameObject.SetActive (true);
		
		PrizeText [Which].color = new Color(1f, 0.5f, 0f);
		
		// Waits two seconds before revealing the other prizes, then one more second before closing
		// and reporting; picking the minigame slot passes -1 to Finished.
		TweenFactory.Tween("BFlashWinWait",0f,2f,2f,TweenScaleFunctions.Linear,(t1)=>{

		},(t1)=>{
		
			PrizeText[0].gameObject.SetActive(true);
			PrizeText[1].gameObject.SetActive(true);
			PrizeText[2].gameObject.SetActive(true);
			
			TweenFactory.Tween("BFlashWinWait2",0f,1f,1f,TweenScaleFunctions.Linear,(t4)=>{
				
			},(t4)=>{
				
				BonusUI.SetActive(false);
				BonusBkg.SetActive(false);
				Finished(RewardAmounts[Rewards[Which]]);
			});
		});
	}
}
