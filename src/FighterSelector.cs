/*
 * Drives the fighter selection panel. Init finds child UI elements by path, sets their localized
 * labels, wires click handlers and subscribes to purchase results. The current choice is stored in
 * GameManager's saved data through currentFighterIndex, so swiping changes the persisted selection
 * and wraps around the fighter pool. Each swipe fades the fighter and weapon images out, then
 * after fadeTime redraws the sprites. It then shows either the unlock options (coins, review or
 * video, real money) or the Fight/Next button. Unlocks by coins, review or store purchase all save
 * the game and then recompute those buttons for the fighter now shown.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

public class FighterSelector:ZALTANO.ZALTANOPanel
{

	public Button rightButton { get; private set; }

	public Button leftButton{ get; private set; }
	public Button weaponButton{ get; private set; }

	public Image fighterImage{ get; private set; }
	public Image weaponImage{ get; private set; }

	public Button buyForCoinsButton{ get; private set; }
	public Button reviewButton{ get; private set; }
	public Button videoButton { get; private set; }
	public Button nextButton{ get; private set; }
	public Button fightButton{ get; private set; }
	public Button buyForMoneyButton{ get; private set; }
	public Button backButton{ get; private set; }

	public Text coinText { get; private set; }
	public RectTransform coinPanel { get; private set; }

	/// <summary>
	/// Reads and writes the saved selection directly, so every change lands in GameManager data. No
	/// range check is done here; the swipe methods keep the value inside the pool.
	/// </summary>
	public int currentFighterIndex {
		get {
			return GameManager.Instance.data.selectedFighter;
		}
		set {
			GameManager.Instance.data.selectedFighter = value;
		}
	}

	/// <summary>
	/// Indexes fighterPool with the saved index on every read, so it always reflects the latest
	/// swipe.
	/// </summary>
	public Fighter selectedFighter { get { return GameManager.Instance.fighterPool [GameManager.Instance.data.selectedFighter]; } }

	/// <summary>
	/// Holds the result of the last PlayVideoWithBackup call and is cleared in OnVideoDone.
	/// </summary>
	bool videoValue;

	public override void Init ()
	{
		base.Init ();
		// Binding must run before AddListeners, because the listeners attach to the buttons found
		// here.
		BindTramsforms ();
		AddListeners ();

		Purchaser.onProductPurchasedFailed += OnPurchaseFail;
		Purchaser.onProductPurchasedSucceed += OnPurchaseSuceeded;

		// Sets the initial choice between review and video; OnShow later reconciles it through
		// ShowUnlockButtons for the selected fighter.
		if (RateUsRestController.SharedInstance ().CanShowReviewButton ()) {
			reviewButton.gameObject.SetActive (true);
			videoButton.gameObject.SetActive (false);
		} else {
			reviewButton.gameObject.SetActive (false);
			videoButton.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Every path must exist under this panel. FindChild returns null for a missing child, and the
	/// chained GetComponent then throws, aborting Init.
	/// </summary>
	private void BindTramsforms ()
	{

		rightButton = transform.FindChild ("right_button").GetComponent<Button> ();
		leftButton = transform.FindChild ("left_button").GetComponent<Button> ();
		weaponButton = transform.FindChild ("weapon_button").GetComponent<Button> ();

		fighterImage = transform.FindChild ("fighter_image").GetComponent<Image> ();
		weaponImage = transform.FindChild ("fighter_image/weapon_image").GetComponent<Image> ();

		buyForCoinsButton = transform.FindChild ("buyForCoins_button").GetComponent<Button> ();
		reviewButton = transform.FindChild ("review_button").GetComponent<Button> ();
		videoButton = transform.FindChild ("video_button").GetComponent<Button> ();
		nextButton = transform.FindChild ("next_button").GetComponent<Button> ();
		fightButton = transform.FindChild ("Fight_Button").GetComponent<Button> ();

		buyForMoneyButton = transform.FindChild ("buyForMoney_button").GetComponent<Button> ();
		backButton = transform.FindChild ("back_button").GetComponent<Button> ();
		coinText = transform.FindChild ("coinPanel/coin_text").GetComponent<Text> ();
		coinPanel = transform.FindChild ("coinPanel").GetComponent<RectTransform> ();

		Text pageTitle = transform.FindChild ("title").GetComponent<Text> ();

		// Each label is set on the child named txt, with the English text passed as the key.
		SmartLoc.SetLocalizedText (backButton.gameObject, "txt", "BACK");
		SmartLoc.SetLocalizedText (reviewButton.gameObject, "txt", "WRITE A REVIEW TO UNLOCK THE FIGHTER");
		SmartLoc.SetLocalizedText (videoButton.gameObject, "txt", "WATCH A VIDEO & EARN 100 COINS");
		SmartLoc.SetLocalizedText (nextButton.gameObject, "txt", "NEXT");
		SmartLoc.SetLocalizedText (fightButton.gameObject, "txt", "FIGHT");
		SmartLoc.SetLocalizedText (weaponButton.gameObject, "txt", "SELECT FLAIL");
		SmartLoc.SetLocalizedTextField (pageTitle, "CHOOSE YOUR FIGHTER");
	}

	private void AddListeners ()
	{

		// Navigation
		rightButton.onClick.AddListener (SwipeRight);
		leftButton.onClick.AddListener (SwipeLeft);
		weaponButton.onClick.AddListener (WeaponClicked);

		// Uses the first database fighter's sprite until OnShow draws the saved selection.
		fighterImage.sprite = GameManager.Instance.database.fighters [0].icon;

		// OnShow runs each time the panel is about to appear, so buttons and sprites are refreshed
		// on every visit.
		onPanelWillBeShown += OnShow;

		// Events
		buyForCoinsButton.onClick.AddListener (OnBuyForCoinsButtonClick);
		reviewButton.onClick.AddListener (OnReviewButtonClick);
		videoButton.onClick.AddListener (OnVideoButtonClick);
		nextButton.onClick.AddListener (OnNextButtonClick);
		// Fight and Next share one handler, which branches on isTournament.
		fightButton.onClick.AddListener (OnNextButtonClick);
		
		buyForMoneyButton.onClick.AddListener (OnBuyForMoneyButtonClick);
		backButton.onClick.AddListener (OnBackButtonClick);
	}

	void OnShow ()
	{
		// Tournament mode shows Next and endless mode shows Fight. ShowUnlockButtons, called next,
		// hides that button again if the fighter is locked.
		if (GameManager.Instance.isTournament) {
			Debug.Log ("<><><><><><><><><><><><><><> FighterSelector Next Button Called");
			fightButton.gameObject.SetActive (false);
			nextButton.gameObject.SetActive (true);
		}else{
			Debug.Log ("<><><><><><><><><><><><><><> FighterSelector Fight Button Called");
			nextButton.gameObject.SetActive (false);
			fightButton.gameObject.SetActive (true);
		}
		SetFigherSprite ();
		SetWeaponSprite (GameManager.Instance.UI.weaponSelector.selectedWeapon.icon);
	}

	void SetFigherSprite ()
	{
		fighterImage.sprite = selectedFighter.icon;

		bool unlocked = GameManager.Instance.IsFighterUnlocked (selectedFighter);
		ShowUnlockButtons (!unlocked);
		SetWeaponSprite (GameManager.Instance.UI.weaponSelector.selectedWeapon.icon);

		FadeFighterIn ();
	}

	void WeaponClicked ()
	{
		// The panel hides before the weapon selector opens; on return, OnShow reads that
		// selector's selectedWeapon.
		Hide ();
		GameManager.Instance.UI.weaponSelector.Show ();
		Analytics.LogEvent ("Fighter Selection Screen", "Button Event", "Weapon Selection");
	}

	void SwipeLeft ()
	{
		currentFighterIndex--;
		// Example: with 4 fighters and index 0, decrementing gives -1, which wraps to 3.
		if (currentFighterIndex < 0)
			currentFighterIndex = GameManager.Instance.fighterPool.Length - 1;
		
		FadeFighterOut ();
		// Invoke calls the method by name, so this string must match SetFigherSprite. The delay
		// equals fadeTime, so the redraw happens as the fade-out ends.
		Invoke ("SetFigherSprite", fadeTime);
	}

	/// <summary>
	/// Takes the pivot from the weapon sprite and the anchors from the fighter sprite, then zeroes
	/// the position so the weapon sits at that anchor on the fighter image.
	/// </summary>
	public void SetWeaponSprite (Sprite sprite)
	{
		weaponImage.sprite = sprite;
		InterfaceUtilily.ChangePivotFromSprite (sprite, weaponImage.rectTransform);
		InterfaceUtilily.ChangeAnchorFromSprite (fighterImage.sprite, weaponImage.rectTransform);
		weaponImage.rectTransform.anchoredPosition = Vector2.zero;
	}

	/// <summary>
	/// Seconds used for both fade directions and as the swipe redraw delay.
	/// </summary>
	float fadeTime = 0.15f;

	void FadeFighterOut ()
	{
		// The third argument ignores time scale, so the fades run even while game time is paused.
		fighterImage.CrossFadeAlpha (0, fadeTime, true);
		weaponImage.CrossFadeAlpha (0, fadeTime, true);
	}

	void FadeFighterIn ()
	{
		fighterImage.CrossFadeAlpha (1f, fadeTime, true);
		weaponImage.CrossFadeAlpha (1f, fadeTime, true);
	}

	void SwipeRight ()
	{
		currentFighterIndex++;
		// Example: with 4 fighters and index 3, incrementing gives 4, which wraps to 0.
		if (currentFighterIndex >= GameManager.Instance.fighterPool.Length)
			currentFighterIndex = 0;
		
		FadeFighterOut ();
		Invoke ("SetFigherSprite", fadeTime);
	}

	/// <summary>
	/// A true value shows the coin, money and review/video buttons, and the current mode's action
	/// button gets the opposite state. The second review check runs last, so it sets the review
	/// button's final state: shown only if the fighter is locked and a review is allowed.
	/// </summary>
	void ShowUnlockButtons (bool show)
	{
		RateUsRestController rateus = RateUsRestController.SharedInstance ();

		buyForCoinsButton.gameObject.SetActive (show);

		if (show) {
			if (rateus.CanShowReviewButton ()) {
				reviewButton.gameObject.SetActive (true);
				videoButton.gameObject.SetActive (false);
			} else {
				reviewButton.gameObject.SetActive (false);
				videoButton.gameObject.SetActive (true);
			}
		}else {
			videoButton.gameObject.SetActive (false);
			reviewButton.gameObject.SetActive (false);
		}

		if (rateus.CanShowReviewButton ()) {
			reviewButton.gameObject.SetActive (show);
		}else{
			reviewButton.gameObject.SetActive (false);
			Debug.Log ("cant show review button");
		}

		buyForMoneyButton.gameObject.SetActive (show);

		// Only the button for the current mode is touched; the other keeps the state OnShow gave
		// it.
		if (GameManager.Instance.isTournament)
			nextButton.gameObject.SetActive (!show);
		else
			fightButton.gameObject.SetActive (!show);
	}


	void OnBuyForCoinsButtonClick ()
	{
		// The price is fixed at 500 coins. Example: with 620 coins the fighter unlocks and 120
		// remain. With 480 coins nothing is spent and the coin panel shakes. The event is logged
		// in both cases.
		if (GameManager.Instance.coins >= 500) {
			GameManager.Instance.coins -= 500;
			GameManager.Instance.UnlockFighter (selectedFighter);
			GameManager.Instance.SaveGame ();
			ShowUnlockButtons (false);
		} else {
			StartCoroutine (ShakeCoinPanel ());

		}
		Analytics.LogEvent ("Fighter Selection Screen", "Button Event", "Buy Using Coins");
	}

	/// <summary>
	/// Lasts about 0.2 seconds of unscaled time, because time starts at 1 and drops by five times
	/// the frame delta. Each frame eases toward a new random offset around the start position, then
	/// the panel snaps back to it.
	/// </summary>
	private IEnumerator ShakeCoinPanel ()
	{
		float time = 1;
		Vector2 pos = coinPanel.anchoredPosition;
		Vector2 targetPos = pos;

		while (time > 0) {
			time -= Time.unscaledDeltaTime * 5;
			// Below 100 frames per second the factor exceeds 1 and Lerp clamps it, so the panel
			// jumps straight to the target.
			coinPanel.anchoredPosition = Vector2.Lerp (coinPanel.anchoredPosition, targetPos, Time.unscaledDeltaTime * 100);
			targetPos = pos + ColliderUtility.RandomVector2 (5);
			yield return null;
		}
		coinPanel.anchoredPosition = pos;
	}

	void OnReviewButtonClick ()
	{
		// The reviewed flag is saved data, so the review reward can be claimed only once; later
		// clicks just log the event.
		if (!GameManager.Instance.data.reviewed) {
			RateUsRestController rateUs = RateUsRestController.SharedInstance ();
			rateUs.OnRateButtonClick ();
			// Unlocks the fighter shown at click time one second later.
			reviewedFighter = selectedFighter;
			Invoke ("OnReviewDone", 1);
			// The flag is set at once, so a second click during the delay schedules no further
			// unlock. It reaches disk through the SaveGame in OnReviewDone.
			GameManager.Instance.data.reviewed = true;
		}
		Analytics.LogEvent ("Fighter Selection Screen", "Button Event", "Review");
	}

	Fighter reviewedFighter;

	void OnReviewDone()
	{
		GameManager.Instance.UnlockFighter (reviewedFighter);
		GameManager.Instance.SaveGame ();
		// Refreshes buttons for the fighter shown now, which may differ from reviewedFighter if
		// the player swiped during the delay.
		ShowUnlockButtons (!GameManager.Instance.IsFighterUnlocked (selectedFighter));
	}

	public void OnVideoDone()
	{
		// Adds 100 coins, saves, shows the video button again and opens a confirmation dialog
		// whose handler does nothing.
		GameManager.Instance.coins += 100;
		GameManager.Instance.SaveGame ();
		videoButton.gameObject.SetActive (true);
		videoValue = false;
		DialogManager.Instance.SetLabel ("Ok", "Ok", "Ok");
		DialogManager.Instance.ShowSubmitDialog ("You've earned 100 coins!", (r) => {
			return;
		});
		
	}

	void OnNextButtonClick ()
	{
		// Endless mode starts a session with the selected fighter. Tournament mode first drops any
		// current tournament whose player differs from the chosen fighter, then starts one and
		// shows the tournament menu.
		if (!GameManager.Instance.isTournament) {
			GameManager.Instance.UI.HideBlackScreen (0f);
			GameManager.Instance.StartNewEndlessSession (GameManager.Instance.UI.fighterSelector.selectedFighter);
			GameManager.Instance.sound.StartMusic (SoundManager.ThemeMode.ENDLESS);
			Analytics.LogEvent ("Fighter Selection Screen", "Button Event", "Fight");
		} else {
			if (GameManager.Instance.currentTournament != null && GameManager.Instance.currentTournament.player != selectedFighter) {
				GameManager.Instance.currentTournament = null;
			}
			GameManager.Instance.UI.tournamentMenu.StartNewTournament ();
			GameManager.Instance.UI.tournamentMenu.Show ();
			Analytics.LogEvent ("Fighter Selection Screen", "Button Event", "Next");
		}
		GameManager.Instance.sound.Play (GameManager.Instance.sound.beepSound);
		GameManager.Instance.sound.StartAudienceMusic ();
		// Saves after either branch so the selection persists, then hides the panel.
		GameManager.Instance.SaveGame ();
		Hide ();
	}

	void OnBuyForMoneyButtonClick ()
	{
		// Finds the Fighter-type store product whose index equals the selected fighter's pool
		// index, and passes it to BuyProductID.
		Purchaser.BuyProductID (GameManager.Instance.purchaser.products.Find (p => {
			return p.type == Purchaser.GameProduct.ProdType.Fighter && p.index == GameManager.Instance.GetFighterIndex (selectedFighter);
		}));
		Analytics.LogEvent ("Fighter Selection Screen", "Button Event", "Buy Using Real Money");
	}

	void OnPurchaseFail (string obj)
	{
		Debug.LogError (obj);
	}

	void OnPurchaseSuceeded (string id)
	{
		// Maps the purchased id back to its product entry; OnPurchase ignores products that are
		// not fighters.
		OnPurchase (GameManager.Instance.purchaser.products.Find (p => {
			return p.id == id;
		}));
	}

	void OnPurchase (Purchaser.GameProduct obj)
	{
		if (obj.type != Purchaser.GameProduct.ProdType.Fighter)
			return;
		// Unlocks by the product's index, which can be a different fighter from the one shown; the
		// buttons are then refreshed for the shown fighter.
		GameManager.Instance.UnlockFighter (GameManager.Instance.fighterPool [obj.index]);
		GameManager.Instance.SaveGame ();
		ShowUnlockButtons (!GameManager.Instance.IsFighterUnlocked (selectedFighter));
	}

	void OnBackButtonClick ()
	{
		Hide ();
		GameManager.Instance.UI.mainMenu.Show (OnActionFinish);
		GameManager.Instance.sound.StartMusic (SoundManager.ThemeMode.MENU);
		Analytics.LogEvent ("Fighter Selection Screen", "Button Event", "Back");
	}

	/// <summary>
	/// Empty completion callback handed to mainMenu.Show.
	/// </summary>
	void OnActionFinish ()
	{
	}

	void OnVideoButtonClick () {

		// The review button is hidden first in every case. The video button is hidden only when
		// PlayVideoWithBackup returns true, and the coin reward is added separately in
		// OnVideoDone.
		reviewButton.gameObject.SetActive (false);
		videoValue = AdsService.SharedInstance ().PlayVideoWithBackup (AdsService.FIGHTER_REWARD, true, null);
		if (videoValue) {
			videoButton.gameObject.SetActive (false);
		} 
		
		Analytics.LogEvent("Fighter Selection Screen", "Button Event", "Video");
	}

}
