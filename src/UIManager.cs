/*
 * Finds the game's UI panels under this object, initializes them in a fixed order and offers
 * shared effects: a black screen fade, a timed flash and an on-screen countdown. All timing uses
 * real time or ignores the time scale, so the effects also run while the game is paused. It also
 * gives every button and ZALTANORaycaster a click sound, and sends the Escape key to
 * ZALTANOPanel.ShowPrevious.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ZALTANO;

public class UIManager : MonoBehaviour
{

    /// ----- UI PANELS -----

    public PlayScreen playScreen { get; private set; }

    public MainMenu mainMenu { get; private set; }

    public PauseMenu pauseMenu { get; private set; }

    public GameOverScreen gameOverScreen { get; private set; }

    public FighterSelector fighterSelector { get; private set; }

    public WeaponSelector weaponSelector { get; private set; }


    /// ----- ANIMATION SCREENS -----


    public Image blackScreen { get; private set; }

    public TournamentMenu tournamentMenu { get; private set; }

    public TournamentCompletedMenu tournamentCompletedMenu { get; private set; }

    public WinScreen winScreen { get; private set; }

    public GraphicRaycaster raycaster { get; private set; }

    public Text countDownText;
   


    /// <summary>
    /// FindComponents must run first, because InitializeComponents calls Init on the panels it
    /// stores.
    /// </summary>
    public void Init()
    {         
        FindComponents();
        InitializeComponents();
    }

    private void FindComponents()
    {      
        playScreen = GetComponentInChildren<PlayScreen>();
        mainMenu = GetComponentInChildren<MainMenu>();

        pauseMenu = GetComponentInChildren<PauseMenu>();

        gameOverScreen = GetComponentInChildren<GameOverScreen>();

        fighterSelector = GetComponentInChildren<FighterSelector>();

        weaponSelector = GetComponentInChildren<WeaponSelector>();

        tournamentMenu = GetComponentInChildren<TournamentMenu>();

        raycaster = GetComponent<GraphicRaycaster>();

        tournamentCompletedMenu = GetComponentInChildren<TournamentCompletedMenu>();

        blackScreen = transform.FindChild("blackScreen").GetComponent<Image>();

        winScreen = GetComponentInChildren<WinScreen>();
    }

    private void InitializeComponents()
    {       
        mainMenu.Init();
        playScreen.Init();
        pauseMenu.Init();
        gameOverScreen.Init();
        weaponSelector.Init();
        fighterSelector.Init();
        tournamentMenu.Init();
        tournamentCompletedMenu.Init();
        winScreen.Init();


        // Resources.FindObjectsOfTypeAll also returns inactive objects, so buttons in hidden
        // panels get the click sound as well.
        print("All " + Resources.FindObjectsOfTypeAll(typeof(Button)).Length);

        foreach(Button button in Resources.FindObjectsOfTypeAll(typeof(Button)))
        {
            button.onClick.AddListener(PlayClickSound);         
        }
        // FindObjectsOfType returns only active objects, so raycasters that are inactive at this
        // point get no click sound.
        foreach(ZALTANORaycaster zaltano in GameObject.FindObjectsOfType<ZALTANORaycaster>())
        {
            zaltano.onPointerDown += PlayClickSound;
        }
       
    }

    private void PlayClickSound()
    {
        GameManager.Instance.sound.Play(GameManager.Instance.sound.clickSound, 1);
    }

   

    /// <summary>
    /// Starts from full transparency, then fades in to opaque over t seconds.
    /// </summary>
    public void ShowBlackScreen(float t)
    {
        blackScreen.CrossFadeAlpha(0, 0, true);
        blackScreen.gameObject.SetActive(true);
        blackScreen.CrossFadeAlpha(1, t, true);
    }

    /// <summary>
    /// The screen is activated first so the fade is visible, then disabled once the fade finishes;
    /// with t of 0 it is hidden at once.
    /// </summary>
    public void HideBlackScreen(float t)
    {
        blackScreen.gameObject.SetActive(true);
        blackScreen.CrossFadeAlpha(0, t, true);
        StartCoroutine(disableBlackScreen(t));
    }

    /// <summary>
    /// Fades in over duration, then back out over duration, so the whole flash takes twice the
    /// duration.
    /// </summary>
    public void FlashBlackScreen(float duration)
    {
        StartCoroutine(flashBlackScreen(duration));
    }

    public void StartCountDown(System.Action action, int seconds)
    {      
        StartCoroutine(Countdown(action, seconds));
    }

    /// <summary>
    /// With seconds 3 the text shows 3, 2 and 1, one second each, and action then runs. With
    /// seconds of 0 or less the text is hidden again at once and action runs in the same frame.
    /// </summary>
    private IEnumerator Countdown(System.Action action, int seconds)
    {
        countDownText.gameObject.SetActive(true);
      

        while(seconds > 0)
        {
            countDownText.text = seconds.ToString();
            seconds--;
            yield return new WaitForSecondsRealtime(1);
        }
      
        countDownText.gameObject.SetActive(false);
       
        action();   
    }

    private IEnumerator flashBlackScreen(float duartion)
    {
        ShowBlackScreen(duartion);

        yield return new WaitForSecondsRealtime(duartion);

        blackScreen.CrossFadeAlpha(0, duartion, true);

        yield return new WaitForSecondsRealtime(duartion);

        blackScreen.gameObject.SetActive(false);
    }

    private IEnumerator disableBlackScreen(float d)
    {
        yield return new WaitForSecondsRealtime(d);
        blackScreen.gameObject.SetActive(false);
    }

    protected void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            ZALTANOPanel.ShowPrevious();
        }
    }
}
