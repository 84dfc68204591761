/*
 * Lets the player browse weapons, unlock locked ones and move on to fighter selection. The shown
 * index lives in GameManager's data, so changing it here changes the stored choice directly. The
 * arrow buttons wrap that index and fade the icon out; once fadeTime has passed, SetWeapon swaps
 * the sprite, picks the buttons and fades back in. A locked weapon shows the coin and money
 * buttons plus either the review or the video button, while an unlocked one shows only Next. Each
 * unlock path calls UnlockWeapon and SaveGame, then updates the buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALTANO;
using System.Collections;
using System.Collections.Generic;

public class WeaponSelector : ZALTANOPanel {

	public Button rightButton { get; private set; }
	public Button leftButton { get; private set; }

	public Image weaponImage { get; private set; }

	Image chain;
	/// <summary>
	/// Seconds for each fade, and also the delay before the sprite swap, so the new icon only
	/// appears once the old one has faded out.
	/// </summary>
	float fadeTime = 0.15f;
	RectTransform coinPanel;

	int currentWeapon
	{
		get { return GameManager.Instance.data.selectedWeapon; }
		set { GameManager.Instance.data.selectedWeapon = value; }
	}

	public Weapon selectedWeapon { get; private set; }

	public Button buyForMoneyButton { get; private set; }
	public Button reviewButton { get; private set; }
	public Button videoButton { get; private set; }
	public Button buyForCoinsButton { get; private set; }
	public Button backButton { get; private set; }
	public Text coinText { get; private set; }
	public Button nextButton { get; private set; }

	#region ZALTANOPanel

	public override void Init()
	{
		// Children are bound before listeners are added, because AddListeners reads the buttons
		// that BindTramsforms fills in.
		base.Init();

		BindTramsforms();
		AddListeners();

		Purchaser.onProductPurchasedFailed += OnPurchaseFail;
		Purchaser.onProductPurchasedSucceed += OnPurchaseSuceeded;
	}

	void BindTramsforms()
	{
		rightButton = transform.FindChild("right_button").GetComponent<Button>();
		leftButton = transform.FindChild("left_button").GetComponent<Button>();
		weaponImage = transform.FindChild("weapon_image").GetComponent<Image>();
		chain = transform.FindChild("chain").GetComponent<Image>();

		// Browsing takes counts and icons from database.weapons, while unlocks and the committed
		// choice use playerWeaponPool at the same index, so both lists are expected to share one
		// order.
		selectedWeapon = GameManager.Instance.playerWeaponPool[currentWeapon];

		buyForMoneyButton = transform.FindChild("buyForMoney_button").GetComponent<Button>();
		reviewButton = transform.FindChild("review_button").GetComponent<Button>();
		videoButton = transform.FindChild("video_button").GetComponent<Button>();
		buyForCoinsButton = transform.FindChild("buyForCoins_button").GetComponent<Button>();
		backButton = transform.FindChild("back_button").GetComponent<Button>();
		coinText = transform.FindChild("coinPanel/coin_text").GetComponent<Text>();
		coinPanel = transform.FindChild("coinPanel").GetComponent<RectTransform>();
		nextButton = transform.FindChild("next_button").GetComponent<Button>();

		SetWeapon();

        Text panelTitleText = transform.FindChild("title").GetComponent<Text>();

        SmartLoc.SetLocalizedText(backButton.gameObject, "txt", "BACK");
        SmartLoc.SetLocalizedText(reviewButton.gameObject, "txt", "WRITE A REVIEW TO UNLOCK THE FLAIL");
        SmartLoc.SetLocalizedText(videoButton.gameObject, "txt", "WATCH A VIDEO & EARN 50 COINS");
        SmartLoc.SetLocalizedText(nextButton.gameObject, "txt", "NEXT");

        SmartLoc.SetLocalizedTextField(panelTitleText, "CHOOSE YOUR FLAIL");
	}

	void AddListeners()
	{
		rightButton.onClick.AddListener(OnRightButtonClick);
		leftButton.onClick.AddListener(OnLeftButtonClick);
		buyForMoneyButton.onClick.AddListener(OnBuyForMoneyButtonClick);
		reviewButton.onClick.AddListener(OnReviewButtonClick);
		videoButton.onClick.AddListener(OnVideoButtonClick);
		buyForCoinsButton.onClick.AddListener(OnBuyForCoinsButtonClick);
		backButton.onClick.AddListener(OnBackButtonClick);
		nextButton.onClick.AddListener(OnNextButtonClick);
	}
	#endregion

	void OnRightButtonClick()
	{
		List<Weapon> weaponPool = GameManager.Instance.database.weapons;
		// Wraps around: with 3 weapons, index 2 goes back to 0.
		if (currentWeapon < weaponPool.Count - 1)
			currentWeapon++;
		else
			currentWeapon = 0;
		
		FadeOut();
		
		Invoke("SetWeapon", fadeTime);
	}

	void OnVideoButtonClick()
	{
		reviewButton.gameObject.SetActive(false);

		// The video button is hidden only when this call returns true; OnVideoDone shows it again
		// and grants the reward.
		videoValue = AdsService.SharedInstance().PlayVideoWithBackup(AdsService.WEAPON_REWARD, true, null);
		if(videoValue == true)
		{
			videoButton.gameObject.SetActive(false);
		}

		Analytics.LogEvent("Weapon Selector Screen", "Button Event", "Video");
	}

	void FadeOut()
	{
		weaponImage.CrossFadeAlpha(0, fadeTime, true);
		chain.CrossFadeAlpha(0, fadeTime, true);
	}
	void FadeIn()
	{
		weaponImage.CrossFadeAlpha(1, fadeTime, true);
		chain.CrossFadeAlpha(1, fadeTime, true);
	}
	void SetWeapon()
	{
		bool unlocked = GameManager.Instance.IsWeaponUnlocked(currentWeapon);
		ShowUnlockButtons(!unlocked);
		weaponImage.sprite = GameManager.Instance.database.weapons[currentWeapon].icon;
		InterfaceUtilily.ChangePivotFromSprite(weaponImage.sprite, weaponImage.rectTransform);
		weaponImage.rectTransform.anchoredPosition = chain.rectTransform.anchoredPosition;

		FadeIn();
	}
	void ShowUnlockButtons(bool show)
	{
		RateUsRestController rateController = RateUsRestController.SharedInstance();

		// For a locked weapon exactly one of review and video shows, and review wins whenever the
		// rate controller allows it.
		if(show == true)
		{
			if(rateController.CanShowReviewButton() == true)
			{
				reviewButton.gameObject.SetActive(true);
				videoButton.gameObject.SetActive(false);
			}else
			{
				reviewButton.gameObject.SetActive(false);
				videoButton.gameObject.SetActive(true);
			}
		}else
		{
			videoButton.gameObject.SetActive(false);
			reviewButton.gameObject.SetActive(false);
		}

		buyForCoinsButton.gameObject.SetActive(show);
		buyForMoneyButton.gameObject.SetActive(show);

		if(rateController.CanShowReviewButton() == true)
		{
			reviewButton.gameObject.SetActive(show);
		}else{
			reviewButton.gameObject.SetActive(false);
		}

		// Next appears only for an unlocked weapon, so a locked one can't be taken into a fight
		// from here.
		nextButton.gameObject.SetActive(!show);
	}

	void OnLeftButtonClick()
	{
		List<Weapon> weaponPool = GameManager.Instance.database.weapons;
		
		// Wraps the other way: with 3 weapons, index 0 goes to 2.
		if (currentWeapon > 0)
			currentWeapon--;
		else
			currentWeapon = weaponPool.Count - 1;
		
		FadeOut();
		Invoke("SetWeapon", fadeTime);
	}
	void OnBuyForMoneyButtonClick()
	{
		// Picks the weapon-type product whose index equals the shown weapon; the outcome arrives
		// later through the purchase events subscribed in Init.
		Purchaser.BuyProductID(GameManager.Instance.purchaser.products.Find(p => p.type == Purchaser.GameProduct.ProdType.Weapon && p.index == currentWeapon));
		Analytics.LogEvent("Weapon Selector Screen", "Button Event", "Buy For Money");
	}
	void OnPurchaseFail(string obj)
	{
		Debug.LogError(obj);
	}
	void OnPurchaseSuceeded(string id)
	{
		// Only a weapon product unlocks here; obj.index is the bought weapon's place in playerWeaponPool.
		OnPurchase(GameManager.Instance.purchaser.products.Find(p => p.id == id));
	}
	void OnPurchase(Purchaser.GameProduct obj)
	{
		// The buttons are refreshed for the weapon shown now, which may differ from the bought one
		// if the player browsed in the meantime.
		if (obj.type != Purchaser.GameProduct.ProdType.Weapon)
			return;
		GameManager.Instance.UnlockWeapon(GameManager.Instance.playerWeaponPool[obj.index]);
		GameManager.Instance.SaveGame();
		ShowUnlockButtons(!GameManager.Instance.IsWeaponUnlocked(currentWeapon));
	}
	void OnReviewButtonClick()
	{
		RateUsRestController rateController = RateUsRestController.SharedInstance();

		// The rating page opens at most once per save; after reviewed is set, later clicks only
		// log analytics.
		if(GameManager.Instance.data.reviewed == false)
		{
			rateController.OnRateButtonClick();
			// Captured so that the delayed unlock applies to this weapon even if the player
			// browses away first.
			reviewedWeapon = currentWeapon;

			// The unlock of the weapon shown now comes 1 s after opening the rating page and does
			// not wait for a review to be written.
			Invoke("OnReviewDone" , 1.0f);

			GameManager.Instance.data.reviewed = true;
		}

		Analytics.LogEvent("Weapon Selector Screen", "Button Event", "Review");
	}

	int reviewedWeapon;
	void OnReviewDone()
	{
		GameManager.Instance.UnlockWeapon(GameManager.Instance.playerWeaponPool[reviewedWeapon]);
		GameManager.Instance.SaveGame();
		ShowUnlockButtons(!GameManager.Instance.IsWeaponUnlocked(currentWeapon));
	}

	bool videoValue;
	public void OnVideoDone()
	{
		// Adds the reward and saves at once; the video button comes back so the player can watch
		// again.
		GameManager.Instance.coins += 50;
		GameManager.Instance.SaveGame();
		videoButton.gameObject.SetActive(true);

		videoValue = false;

		DialogManager.Instance.SetLabel("Ok", "Ok", "Ok");
		DialogManager.Instance.ShowSubmitDialog("You've earned 50 coins!", (r) => {});
	}

	void OnNextButtonClick()
	{

		// The choice is committed only here, because the arrows change just the stored index.
		selectedWeapon = GameManager.Instance.playerWeaponPool[currentWeapon];

		GameManager.Instance.sound.Play(GameManager.Instance.sound.beepSound, 1.0f);
		GameManager.Instance.UI.fighterSelector.Show(true);
		
		Hide(true);

		Analytics.LogEvent("Weapon Selector Screen", "Button Event", "Next");
	}

	void OnBuyForCoinsButtonClick()
	{
		// The price is 300 coins: with 350 the player keeps 50 and the weapon unlocks; with 299
		// nothing is spent and the coin panel shakes instead.
		if(GameManager.Instance.coins >= 300)
		{
			GameManager.Instance.coins -= 300;
			GameManager.Instance.UnlockWeapon(GameManager.Instance.playerWeaponPool[currentWeapon]);
			GameManager.Instance.SaveGame();
			ShowUnlockButtons(false);
		}else
		{
			StartCoroutine(ShakeCoinPanel());
		}

		Analytics.LogEvent("Weapon Selector Screen", "Button Event", "Buy For Coins");
	}
	IEnumerator ShakeCoinPanel()
	{
		// Counts down five times faster than real time, so the shake lasts about 0.2 s and, by
		// using unscaled time, still runs when timeScale is 0.
		float time = 1.0f;

		Vector2 pos = coinPanel.anchoredPosition;

		Vector2 targetPos = pos;
		while(time > 0)
		{
			time -= Time.unscaledDeltaTime * 5;
			// Lerp clamps its factor to 1, so at 60 fps (factor 1.67) the panel jumps straight to
			// the target picked on the previous frame.
			coinPanel.anchoredPosition = Vector2.Lerp(coinPanel.anchoredPosition, targetPos, Time.unscaledDeltaTime * 100);

			targetPos = pos + ColliderUtility.RandomVector2(5);
			yield return null;
		}
		// Puts the panel back at its starting position, so the shake leaves no drift.
		coinPanel.anchoredPosition = pos;
	}
	void OnBackButtonClick()
	{
		Hide(true);
		// Hands control back to the fighter selector, with OnActionFinish as the callback it
		// receives.
		GameManager.Instance.UI.fighterSelector.Show(OnActionFinish, true, true);
		Analytics.LogEvent("Weapon Selector Screen", "Button Event", "Back");
	}
	void OnActionFinish()
	{
	}
}
