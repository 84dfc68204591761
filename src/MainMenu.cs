/*
 * Runs the main menu panel. Init must look up the child widgets by name before it wires their
 * click handlers and sets the sound icon. The endless and tournament buttons configure
 * GameManager's fighter selector for their mode, show it, and hide this menu. The leaderboard
 * button signs the player in first if needed. Each handler logs an analytics event.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALTANO;
using UnityEngine.SceneManagement;

using GooglePlayGames;



public class MainMenu : ZALTANOPanel {
    public Image backgroundImage { get; private set; }
    public Image logo_0Image { get; private set; }
    public Image logo_1Image { get; private set; }
    public Button tournamentButton { get; private set; }
    public Button endlessButton { get; private set; }

    public Button soundButton { get; private set; }
    public Button infoButton { get; private set; }

    public Button gameCenterButton { get; private set; }

    public Text coinText { get; private set; }

    public Sprite soundOnSprite, soundOffSprite;



    /// <summary>
    /// Binding must come first, because AddListeners and UpdateSoundUI use the button references it
    /// assigns.
    /// </summary>
    public override void Init() {
        base.Init();
        BindTramsforms();
        AddListeners();
        UpdateSoundUI();
    }

    /// <summary>
    /// Picks the icon from GameManager's data.mute flag: true shows soundOnSprite, false shows
    /// soundOffSprite. OnToggleSound calls this after every toggle.
    /// </summary>
    public void UpdateSoundUI() {
        bool soundOn = GameManager.Instance.data.mute;

        if(soundOn) {
            soundButton.image.sprite = soundOnSprite;
        }

        else {
            soundButton.image.sprite = soundOffSprite;
        }
    }

    /// <summary>
    /// Each lookup uses an exact child name; "coinPanel/coin_text" is a nested path. The two mode
    /// buttons get localized text through their "title" child.
    /// </summary>
    private void BindTramsforms() {
        backgroundImage = transform.FindChild("background_image").GetComponent<Image>();
        logo_0Image = transform.FindChild("logo_0_image").GetComponent<Image>();
        logo_1Image = transform.FindChild("logo_1_image").GetComponent<Image>();
        tournamentButton = transform.FindChild("tournament_button").GetComponent<Button>();
        endlessButton = transform.FindChild("endless_button").GetComponent<Button>();
        soundButton = transform.FindChild("sound_button").GetComponent<Button>();
        infoButton = transform.FindChild("info_button").GetComponent<Button>();
        gameCenterButton = transform.FindChild("gameCenter_button").GetComponent<Button>();
        coinText = transform.FindChild( "coinPanel/coin_text" ).GetComponent<Text>();

        SmartLoc.SetLocalizedText( tournamentButton.gameObject, "title", "TOURNAMENT" );
        SmartLoc.SetLocalizedText( endlessButton.gameObject, "title", "ENDLESS" );
    }

    private void AddListeners() {
        endlessButton.onClick.AddListener(OnEndlessClik);
        soundButton.onClick.AddListener(OnToggleSound);
        // The info button is given a handler with an empty body, so clicking it does nothing.
        infoButton.onClick.AddListener(() => {return;});
        tournamentButton.onClick.AddListener(OnTournamentClick);
        gameCenterButton.onClick.AddListener(OnGameCenterClicked);
    }

    //  Listener methods
    void OnToggleSound() {
        GameManager.Instance.ToggleAudioMute();
        UpdateSoundUI();
        Analytics.LogEvent("Main Screen", "Button Event", "Audio");
    }

    /// <summary>
    /// The selector slides in from the bottom for endless mode. isTournament is set before Show.
    /// Nothing changes while the panel is animating, but the analytics event is logged either way.
    /// </summary>
    void OnEndlessClik() {
        if(!isAnimating) {
            GameManager.Instance.UI.fighterSelector.hiddenPosition = Side.Bottom;
            GameManager.Instance.UI.fighterSelector.SetHiddenPosition();
            GameManager.Instance.isTournament = false;
            GameManager.Instance.UI.fighterSelector.Show();
            Hide();
        }
        Analytics.LogEvent("Main Screen", "Button Event", "Endless");

    }

    /// <summary>
    /// If the user is already signed in, the leaderboard opens at once. Otherwise authentication
    /// runs, and OnAuth opens the leaderboard only when sign-in succeeds.
    /// </summary>
    void OnGameCenterClicked() {
        Debug.Log("OnGameCenterClicked");
        if (Social.localUser.authenticated) {

            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
        else {
            Social.localUser.Authenticate(OnAuth);
        }
        Analytics.LogEvent("Main Screen", "Button Event", "Game Center");
    }

    void OnAuth(bool success) {
        if (success) {
            ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
    }
    /// <summary>
    /// Same flow as OnEndlessClik, except the selector's hidden side is Top, isTournament is true,
    /// and the tournament menu's back button is turned on.
    /// </summary>
    void OnTournamentClick() {
        if(!isAnimating) {
            GameManager.Instance.UI.tournamentMenu.ShowBackButton(true);
            GameManager.Instance.UI.fighterSelector.hiddenPosition = Side.Top;
            GameManager.Instance.UI.fighterSelector.SetHiddenPosition();
            GameManager.Instance.isTournament = true;
            GameManager.Instance.UI.fighterSelector.Show();
            Hide();
        }
        Analytics.LogEvent("Main Screen", "Button Event", "Tournament");
    }
}
