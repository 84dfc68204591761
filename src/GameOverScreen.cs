/*
 * End-of-tournament panel. On Init it looks up its buttons and labels by child path, localizes
 * them, and sends clicks to GameManager. Retry, menu and continue do nothing while the panel
 * animates, but their analytics events are logged either way. Once the save's review flag is set,
 * showing the panel hides the review button and moves the other controls to new heights.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALTANO;

public class GameOverScreen : ZALTANOPanel
{
	
	public Button retryButton { get; private set; }
	public Button menuButton { get; private set; }
    public Button continueButton { get; private set; }
    public Text coinText { get; private set; }
    public Button videoButton { get; private set; }
    Text title;
	
	/// <summary>
	/// Children are bound before listeners are added, because the listeners need the buttons.
	/// </summary>
	public override void Init()
	{
		base.Init();
		BindTramsforms();
		AddListeners();
	}
	
	/// <summary>
	/// Each child path must exist; a missing child makes GetComponent fail here.
	/// </summary>
	void BindTramsforms()
	{
		retryButton = transform.FindChild("retry_button").GetComponent<Button>();
		menuButton = transform.FindChild("menu_button").GetComponent<Button>();
        continueButton = transform.FindChild("continue_button").GetComponent<Button>();
        coinText = transform.FindChild("coinPanel/coin_text").GetComponent<Text>();
        videoButton = transform.FindChild("video_button").GetComponent<Button>();
        title = transform.FindChild("title").GetComponent<Text>();

        SmartLoc.SetLocalizedText(retryButton.gameObject, "txt", "FIGHT AGAIN");
        SmartLoc.SetLocalizedText(menuButton.gameObject, "txt","MENU");
        SmartLoc.SetLocalizedTextField(title, "GAME OVER");
        SmartLoc.SetLocalizedText(videoButton.gameObject, "txt", "WRITE A REVIEW");
    }


    void AddListeners()
	{
		retryButton.onClick.AddListener(OnRetry);
		menuButton.onClick.AddListener(OnMenu);
        continueButton.onClick.AddListener(OnContinue);
        onPanelWillBeShown += OnShow;
        videoButton.onClick.AddListener(OnVideoButtonClick);
    }
	
	/// <summary>
	/// The music switches to the menu theme after the session restarts.
	/// </summary>
	void OnRetry()
	{
		if (isAnimating == false)
		{
			Hide(true);
			GameManager.Instance.RetryCurrentSession();
			GameManager.Instance.sound.StartMusic(SoundManager.ThemeMode.MENU, 1);
		}


        //Analytics for tournament mode ending event
        Analytics.LogEvent("Tournament GameOver Screen", "Button Event", "Fight Again");
    }
	
	void OnMenu()
	{
		if (isAnimating == false)
		{
			Hide(true);
			GameManager.Instance.GoToMainMenu(false);
		}


        //Analytics for tournament mode ending event
        Analytics.LogEvent("Tournament GameOver Screen", "Button Event", "Menu");
    }
	
	/// <summary>
	/// Only hides the panel; no game state changes.
	/// </summary>
	void OnContinue()
	{
		if (isAnimating == false)
		{
			Hide(true);
		}


        //Analytics for tournament mode ending event
        Analytics.LogEvent("Tournament GameOver Screen", "Button Event", "Continue");
    }

    /// <summary>
    /// With no connection, a dialog is shown and the review flag stays unset. Otherwise the first
    /// click opens the rating flow and sets the flag in memory, which reaches disk on the next
    /// GameManager save.
    /// </summary>
    private void OnVideoButtonClick()
    {
        
        Debug.Log("Gameoverscreen rate click");
        if (!AdsService.SharedInstance().IsInternetConnected())
        {
            DialogManager.Instance.SetLabel("Ok", "Ok", "Ok");
            DialogManager.Instance.ShowSubmitDialog("Please check your internet connection!", (bool r) => { });
            return;
        }

        RateUsRestController rateUsController = RateUsRestController.SharedInstance();
        if(GameManager.Instance.data.reviewed == false)
        {
            rateUsController.OnRateButtonClick();
            GameManager.Instance.data.reviewed = true;
        }
    }

    private void OnShow()
    {

        // Nothing moves until a review is recorded.
        if (!GameManager.Instance.data.reviewed) return;
        videoButton.gameObject.SetActive(false);

        RectTransform rt = retryButton.transform.GetComponent<RectTransform>();
        // -39 and 68 are local y positions for the layout without the review button.
        retryButton.transform.localPosition = new Vector3(rt.localPosition.x, -39, rt.localPosition.z);

        RectTransform rtBody = menuButton.transform.GetComponent<RectTransform>();
        menuButton.transform.localPosition =  new Vector3(rtBody.localPosition.x, -39, rtBody.localPosition.z);
        RectTransform rtTitle = title.transform.GetComponent<RectTransform>();

        title.transform.localPosition = new Vector3(rtTitle.localPosition.x, 68, rtTitle.localPosition.z);
    }

   
	
}
