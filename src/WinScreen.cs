/*
 * Runs the endless mode's game-over panel. Init binds the children and the coin helper, then hooks
 * OnShow to the panel's will-be-shown event. OnShow shows the score and a reward of 20 coins per
 * point, schedules the coin animation and may switch the video button into a review button. That
 * switch is held only in the button's GameObject name, which OnVideoButtonClick reads to choose
 * between opening the rating page and playing a continue video. The menu and retry buttons leave
 * the panel.
 */
using UnityEngine;

using ZALTANO;
using System;
using UnityEngine.UI;



public class WinScreen : ZALTANOPanel
{
	public Button menuButton { get; private set; }
	public Button shareButton { get; private set; }

	public ZALTANOCoins coins { get; private set; }
	public Text coinText { get; private set; }

	public Text rewardText { get; private set; }

	public Button videoButton { get; private set; }
	public Button retryButton { get; private set; }
	public Text scoreText { get; private set; }

	/// <summary>
	/// Static, so it counts showings across every instance for the whole run and is not reset when
	/// the panel opens.
	/// </summary>
	static int continueByVideoCounter;
	
	#region ZALTANOScreen
	public override void Init()
	{
		base.Init();
		BindTramsforms();
		AddListeners();
	}

	void BindTramsforms()
	{
		menuButton = transform.FindChild("menu_button").GetComponent<Button>();
		shareButton = transform.FindChild("share_button").GetComponent<Button>();
		coinText = transform.FindChild("coinPanel/coin_text").GetComponent<Text>();
		rewardText = transform.FindChild("reward_text").GetComponent<Text>();
		videoButton = transform.FindChild("video_button").GetComponent<Button>();
		coins = GetComponent<ZALTANOCoins>();
		coins.Init();
		retryButton = transform.FindChild("retry_button").GetComponent<Button>();
		scoreText = transform.FindChild("score_rectTransform/score_text").GetComponent<Text>();

		coins.SetTexts(rewardText, coinText);

		Text panelTitleText = transform.FindChild("title").GetComponent<Text>();

		SmartLoc.SetLocalizedText(menuButton.gameObject, "txt", "MENU");
		SmartLoc.SetLocalizedText(videoButton.gameObject, "txt", "WATCH VIDEO & CONTINUE");
		SmartLoc.SetLocalizedText(retryButton.gameObject, "txt", "FIGHT AGAIN");

		SmartLoc.SetLocalizedTextField(panelTitleText, "GAME OVER");
		SmartLoc.SetLocalizedTextField(scoreText, "SCORE");
	}

	void AddListeners()
	{
		menuButton.onClick.AddListener(OnMenuButtonClick);

		shareButton.onClick.AddListener(OnShareButtonClick);
		onPanelWillBeShown += OnShow;
		retryButton.onClick.AddListener(OnRetryButtonClick);
		videoButton.onClick.AddListener(OnVideoButtonClick);
	}
	#endregion

	void OnMenuButtonClick()
	{
		Hide(true);
		bool doVideoAd = false;
		// Example: game-over counts 1 to 4 and 6 ask for a video ad, while 5, 10 and 0 do not.
		if(GameManager.gameOverCount > 0 && (GameManager.gameOverCount % 5 != 0))
		{
			doVideoAd = true;
		}

		GameManager.Instance.GoToMainMenu(doVideoAd);

		Analytics.LogEvent("Endless GameOver Screen", "Button Event", "Menu");
	}

	void OnVideoButtonClick()
	{

		// Checked before either mode, so the review button also needs a connection.
		if(AdsService.SharedInstance().IsInternetConnected() == false)
		{
			DialogManager.Instance.SetLabel("Ok", "Ok", "Ok");
			DialogManager.Instance.ShowSubmitDialog("Please check your internet connection!", (r) => {});

			return;
		}

		// The review path returns early, so it logs no analytics, and the next click acts as a
		// video button again.
		if(videoButton.gameObject.name.Equals("review_button"))
		{
			RateUsRestController rateController = RateUsRestController.SharedInstance();

			if(GameManager.Instance.data.reviewed == false)
			{
				rateController.OnRateButtonClick();
				GameManager.Instance.data.reviewed = true;
			}
			GameManager.Instance.data.reviewed = true;
			videoButton.gameObject.name = "video_button";
			return;

		}else
		{
			// In the editor the ad is skipped and the session continues at once.
			if(Application.isEditor)
			{
				Hide(true);
				GameManager.Instance.OnVideoEndlessContinue();
			}else{
				AdsService.SharedInstance().PlayVideoWithBackup(AdsService.CONTINUE_ENDLESS, true, null);
			}
		}

		Analytics.LogEvent("Endless GameOver Screen", "Button Event", "Video");
	}

	void OnShareButtonClick()
	{
	}

	void OnShow()
	{
		SmartLoc.SetLocalizedText(videoButton.gameObject, "txt", "WATCH VIDEO & CONTINUE");
		// Resetting the name first makes every showing start in video mode before the counter
		// check below.
		videoButton.gameObject.name = "video_button";

		GameManager.Instance.UI.playScreen.scoreText.transform.SetParentAndKeepScale(ZALTANORoot.Instance.rectTransform);
		GameManager.Instance.UI.playScreen.bestText.transform.SetParentAndKeepScale(ZALTANORoot.Instance.rectTransform);

		coins.ResetCoins();
		// These totals are set before StartEmission adds the reward, so the animation counts up
		// from the old total.
		coins.emitToText.text = GameManager.Instance.coins.ToString();
		coins.emitFromText.text = (GameManager.Instance.currentEndlessScore * 20).ToString();

		scoreText.text = GameManager.Instance.currentEndlessScore.ToString();

		if(GameManager.Instance.currentEndlessScore > 0)
			Invoke("StartEmission" , 0.2f);

		if(GameManager.Instance.data.reviewed == false)
		{
			continueByVideoCounter++;

			// Example: while not reviewed, the 3rd, 6th and 9th showings offer a review instead of
			// a video.
			if(continueByVideoCounter % 3 == 0)
			{
				videoButton.gameObject.name = "review_button";
				SmartLoc.SetLocalizedText(videoButton.gameObject, "txt", "WRITE A REVIEW");
			}
		}
	}

	void StartEmission()
	{
		// Emits 3 coins per point, clamped to between 5 and 20: score 1 gives 5, score 4 gives 12
		// and score 10 gives 20. Score 4 also adds 80 coins to the total.
		coins.StartEmission(Mathf.Clamp(GameManager.Instance.currentEndlessScore * 3, 5 , 20), GameManager.Instance.currentEndlessScore * 20 , GameManager.Instance.coins);
		GameManager.Instance.coins += GameManager.Instance.currentEndlessScore * 20;
	}
	void OnRetryButtonClick()
	{
		GameManager.Instance.sound.StartMusic(SoundManager.ThemeMode.ENDLESS, 1.0f);

		AdsService service = AdsService.SharedInstance();
		service.PauseGameForAds = true;

		GameManager.Instance.RetryCurrentSession();

		Hide(true);

		Analytics.LogEvent("Endless GameOver Screen", "Button Event", "Retry");
	}
}
