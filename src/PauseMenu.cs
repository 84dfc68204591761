/*
 * Runs the pause panel. Init binds the resume and menu buttons, sets their localized labels and
 * the title, then attaches the handlers. Resume hides the ad banner and hands control back to
 * GameManager. Menu hides the panel and returns to the main menu. Both handlers do nothing while
 * the panel is animating, but they always log analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALTANO;
using UnityEngine.SceneManagement;

public class PauseMenu : ZALTANOPanel {
    public Button resumeButton { get; private set; }
    public Button menuButton { get; private set; }

    public override void Init() {
        base.Init();
        BindTramsforms();
        AddListeners();
    }

    private void BindTramsforms() {
        resumeButton = transform.FindChild("resume_button").GetComponent<Button>();
        menuButton = transform.FindChild("menu_button").GetComponent<Button>();

        // The title is a Text on the "title" child and is localized with the "PAUSE" key.
        Text pauseText = transform.FindChild( "title" ).GetComponent<Text>();

        SmartLoc.SetLocalizedText( resumeButton.gameObject, "txt", "RESUME" );
        SmartLoc.SetLocalizedText( menuButton.gameObject, "txt", "MENU" );
        SmartLoc.SetLocalizedTextField( pauseText, "PAUSE" );
    }
    private void AddListeners() {
        resumeButton.onClick.AddListener(OnResume);
        menuButton.onClick.AddListener(OnMainMenu);
    }

    void OnResume() {
        AdsService AD = AdsService.SharedInstance();
            if (!isAnimating) {
                // The ads service's pause flag is set and its banner hidden before the game
                // resumes.
                AD.PauseGameForAds = true;
                AD.HideBanner();
            GameManager.Instance.onResume();
            }
        Analytics.LogEvent("Pause Screen", "Button Event", "Resume");
    }

    void OnMainMenu() {
        if(!isAnimating) {
            Hide(true);
            GameManager.Instance.GoToMainMenu(false);
        }
        Analytics.LogEvent("Pause Screen", "Button Event", "Main Menu");
    }

}
