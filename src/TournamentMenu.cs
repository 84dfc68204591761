/*
 * Drives the tournament screen: a row of opponent portraits that slide toward the player one slot
 * per won stage, plus a board of every opponent with lock and cross marks. Init finds the child
 * widgets, wires the buttons and schedules SetPositions, which builds the five Opponent helpers
 * that StartNewTournament, Continue, Update and PrepareIconsToNextRound all rely on. A won fight
 * runs Continue, which crosses the beaten face, flashes the defeated portrait and then shifts
 * every target one slot forward while Update eases the portraits there. The FIGHT button either
 * starts a new session or continues the current one, using inProgress to tell the two apart.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ZALTANO;

public class TournamentMenu : ZALTANOPanel
{
    public RectTransform opponentsRectTransform { get; private set; }
    public RectTransform nextOpponent { get; private set; }
    public RectTransform firstOpponent { get; private set; }
    public RectTransform thirdOpponent { get; private set; }
    public RectTransform secondOpponent { get; private set; }
    public RectTransform player { get; private set; }
    public RectTransform lastOpponentImage { get; private set; }

    public Text stageText { get; private set; }

    /// <summary>
    /// Slot positions as fractions of the canvas size; SetPositions multiplies each by
    /// ZALTANORoot.Instance.canvasSize to get pixel positions.
    /// </summary>
    public Vector2 nexOppPos;
    public Vector2 firstOppPos;
    public Vector2 secondOppPos;
    public Vector2 thirdOppPos;
    public Vector2 lastOppPos;

    public Button nextButton { get; private set; }
    public Button backButton { get; private set; }

    /// <summary>
    /// Pixel slot positions computed once in SetPositions; MoveForward reuses them as the
    /// destinations for the shifted portraits.
    /// </summary>
    private Vector2 targetNextOppPos;
    private Vector2 targetFirstOppPos;
    private Vector2 targetSecondOppPos;
    private Vector2 targetThirdOppPos;
    private Vector2 targetLastOppPos;

    public Text coinText { get; private set; }
    public RectTransform coinRect { get; private set; }


    private Opponent next;
    private Opponent first;
    private Opponent third;
    private Opponent second;
    private Opponent last;

    /// <summary>
    /// False until the first FIGHT of a tournament; OnNextClicked uses it to choose between
    /// starting and continuing a session.
    /// </summary>
    public bool inProgress { get; set; }

    private Sprite secretSprite;

    private TournamentBoard board;

    /// <summary>
    /// Multiplier on unscaled delta time used as the per-frame interpolation factor in Update.
    /// </summary>
    public float transitionSpeed = 5;
   

    #region Initialization

    public override void Init()
    {
        base.Init();
        BindTramsforms();
        AddListeners();      
    }

    private void BindTramsforms()
    {
        // Every lookup below uses a fixed child path, so renaming an object in the hierarchy
        // breaks this method.
        opponentsRectTransform = transform.FindChild("opponents_rectTransform").GetComponent<RectTransform>();

        nextOpponent = transform.FindChild("opponents_rectTransform/nextOpponent_image").GetComponent<RectTransform>();

        firstOpponent = transform.FindChild("opponents_rectTransform/secretOppenent_image").GetComponent<RectTransform>();

        thirdOpponent = transform.FindChild("opponents_rectTransform/thirdOpponent_image").GetComponent<RectTransform>();

        secondOpponent = transform.FindChild("opponents_rectTransform/secondOpponent_image").GetComponent<RectTransform>();

        player = transform.FindChild("player_image").GetComponent<RectTransform>();

        lastOpponentImage = transform.FindChild("opponents_rectTransform/lastOpponent_image").GetComponent<RectTransform>();

        stageText = transform.FindChild("stage_text").GetComponent<Text>();

        backButton = transform.FindChild("back_button").GetComponent<Button>();

        coinText = transform.FindChild("coinPanel/coin_text").GetComponent<Text>();

        nextButton = transform.FindChild("next_button").GetComponent<Button>();

        coinRect = transform.FindChild("coinPanel").GetComponent<RectTransform>();

        Transform vsText = transform.FindChild("vs");

        SmartLoc.SetLocalizedText(backButton.gameObject, "txt", "BACK");
        SmartLoc.SetLocalizedText(nextButton.gameObject, "txt", "FIGHT");
        SmartLoc.SetLocalizedText(vsText.gameObject, "txt", "VS");

        SmartLoc.SetLocalizedTextField(stageText, "STAGE");
    }



    private void AddListeners()
    {
        nextButton.onClick.AddListener(OnNextClicked);

        // The portraits are placed 0.1 s later rather than immediately; the Opponent objects exist
        // only after this delayed call has run.
        Invoke("SetPositions", 0.1f);

        backButton.onClick.AddListener(OnBackButtonClick);
    }
  
    private void SetPositions()
    {
        // Example: a canvas of (800, 600) and secondOppPos of (0.25, 0.5) give a target of (200,
        // 300).
        Vector2 canvasSize = ZALTANORoot.Instance.canvasSize;

        targetSecondOppPos = Vector2.Scale(canvasSize, secondOppPos);
        targetNextOppPos = Vector2.Scale(canvasSize, nexOppPos);
        targetFirstOppPos = Vector2.Scale(canvasSize, firstOppPos);
        targetThirdOppPos = Vector2.Scale(canvasSize, thirdOppPos);
        // The last slot sits one image width to the right of the third slot, e.g. third at (600,
        // 300) and a width of 100 put it at (700, 300).
        targetLastOppPos = new Vector2(targetThirdOppPos.x + lastOpponentImage.sizeDelta.x, targetThirdOppPos.y);

        nextOpponent.anchoredPosition = targetNextOppPos;
        secondOpponent.anchoredPosition = targetSecondOppPos;
        thirdOpponent.anchoredPosition = targetThirdOppPos;
        firstOpponent.anchoredPosition = targetFirstOppPos;

        lastOpponentImage.anchoredPosition = targetLastOppPos;

        // Each Opponent keeps the slot it was built with as its reset position, so these five
        // calls fix the home slot of every portrait.
        next = new Opponent(nextOpponent.transform.FindChild("icon").GetComponent<Image>(), nextOpponent, targetNextOppPos);

        second = new Opponent(secondOpponent.transform.FindChild("icon").GetComponent<Image>(), secondOpponent, targetSecondOppPos);

        first = new Opponent(firstOpponent.transform.FindChild("icon").GetComponent<Image>(), firstOpponent, targetFirstOppPos);

        third = new Opponent(thirdOpponent.transform.FindChild("icon").GetComponent<Image>(), thirdOpponent, targetThirdOppPos);

        last = new Opponent(lastOpponentImage.transform.FindChild("icon").GetComponent<Image>(), lastOpponentImage, targetLastOppPos);
    }

    #endregion


    public void StartNewTournament()
    {
        Fighter fighter = GameManager.Instance.UI.fighterSelector.selectedFighter;      

        // Resetting snaps the portraits back to their home slots, restores full alpha and
        // re-activates any that PrepareIconsToNextRound hid.
        next.Reset();
        first.Reset();
        second.Reset();
        third.Reset();
        last.Reset();

        Tournament tournament = new Tournament(fighter, GameManager.Instance.currentTournament);

        GameManager.Instance.currentTournament = tournament;
        // Its first FIGHT starts a session with its own player, not a continue of the last one.
        inProgress = false;
      

        // Indexes 0 to 4 are read directly, so the tournament needs at least five opponents.
        next.SetSprite(tournament.opponents[0].faceIcon);
        first.SetSprite(tournament.opponents[1].faceIcon);
        second.SetSprite(tournament.opponents[2].faceIcon);
        third.SetSprite(tournament.opponents[3].faceIcon);
        last.SetSprite(tournament.opponents[4].faceIcon);

        player.transform.FindChild("icon").GetComponent<Image>().sprite = fighter.faceIcon;

        string stage = SmartLoc.GetLocalizedText("STAGE");
        stageText.text = stage + " " + 1;

        // The board is built once from the first tournament's opponents; later tournaments only
        // swap faces and marks on the same icons.
        if (board == null)
        {
            board = new TournamentBoard(tournament.opponents, transform.FindChild("tournamentBoard"));
        }
        else
        {
            board.SetFaces(tournament.opponents);
        }

    }

    /// <summary>
    /// Crosses the beaten opponent, hides the back button and coin panel, and flashes the defeated
    /// portrait before the row moves forward. When an interstitial ad is shown, the FIGHT button
    /// stays hidden until OnInterstitialAdClosed brings it back.
    /// </summary>
    public void Continue()
    {   
        // With currentStage 1 this crosses board icon 0 and unlocks icon 1; an index of -1 is
        // ignored by KillFighter's bounds check.
        board.KillFighter(GameManager.Instance.currentTournament.currentStage - 1);
        ShowBackButton(false);
        StartCoroutine(FlashOpponent(3, 0.4f, MoveForward));
      

        AdsService adsSrv = AdsService.SharedInstance();
        adsSrv.PauseGameForAds = false;
        adsSrv.ShowBanner();
        bool hasInter = adsSrv.ShowInterstitialWithBackup("TOURNAMENT_GAME", OnInterstitialAdClosed);
        if (hasInter)
        {
            nextButton.gameObject.SetActive(false);
        }

        Analytics.LogEvent("Game Events", "Tournament Action", "Tournament Game Won");
    }

    public void OnInterstitialAdClosed()
    {
        nextButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Moves each portrait's target one slot toward the player: second into the first slot, first
    /// into the next slot, and so on. The portrait in the next slot keeps its target, since
    /// FlashOpponent has just faded it out.
    /// </summary>
    public void MoveForward()
    {
        second.SetTarget(targetFirstOppPos);
        first.SetTarget(targetNextOppPos);
        third.SetTarget(targetSecondOppPos);
        last.SetTarget(targetThirdOppPos);
    }

  
    /// <summary>
    /// Waits use real time and the fades ignore the time scale, so the flash still runs while the
    /// game is paused. With 3 flashes and 0.4 s this takes 0.4 + 3 × 0.8 = 2.8 s before the final
    /// fade-out and the callback.
    /// </summary>
    private IEnumerator FlashOpponent(int flashesCount, float fadeSpeed, System.Action finishCallback)
    {
        yield return new WaitForSecondsRealtime(fadeSpeed);

        while(flashesCount > 0)
        {
            next.image.CrossFadeAlpha(0, fadeSpeed / 2, true);
            yield return new WaitForSecondsRealtime(fadeSpeed);
            next.image.CrossFadeAlpha(1, fadeSpeed / 2, true);
            yield return new WaitForSecondsRealtime(fadeSpeed);

            flashesCount--;
        }

        next.image.CrossFadeAlpha(0, fadeSpeed / 2, true);

        finishCallback();
    }

    protected override void Update()
    {
        base.Update();
        // Vector2.Lerp clamps its factor to 1, so a long frame jumps straight to the target.
        // Otherwise each frame covers a fraction of the remaining distance, about 0.083 at 60 fps
        // with a speed of 5.
        float step = Time.unscaledDeltaTime * transitionSpeed;
        next.MoveToTarget(step);
        first.MoveToTarget(step);
        second.MoveToTarget(step);
        third.MoveToTarget(step);
        last.MoveToTarget(step);
    }


    private void OnNextClicked()
    {
        // On the first press a new session starts and the black screen is removed at once. Later
        // presses continue the session and refill the portraits one second later, behind the
        // hidden panel.
        if (!inProgress)
        {
            GameManager.Instance.StartNewTournamentSession();
            Hide(true);

            GameManager.Instance.UI.HideBlackScreen(0);

            inProgress = true;
        }
        else
        {
            // Invoke counts scaled time, unlike the realtime waits in FlashOpponent.
            Invoke("PrepareIconsToNextRound", 1);
            GameManager.Instance.ContinueTournamentSession();
            Hide(true);
        }

        GameManager.Instance.sound.Play(GameManager.Instance.sound.beepSound, 1);
        GameManager.Instance.sound.StartMusic(SoundManager.ThemeMode.TOURNAMENT, 1);

            
        Analytics.LogEvent("Tournament Menu Screen", "Button Event", "Next");
    }

    
    /// <summary>
    /// The back button and the coin panel are always shown or hidden together.
    /// </summary>
    public void ShowBackButton(bool show)
    {
        backButton.gameObject.SetActive(show);
        coinRect.gameObject.SetActive(show);
    }

  

    /// <summary>
    /// Snaps all portraits back to their home slots, then fills each slot with the opponent that
    /// many stages ahead or hides it past the end. With five opponents and currentStage 2, first
    /// shows opponents[3], second shows opponents[4], and third and last are hidden.
    /// </summary>
    private void PrepareIconsToNextRound()
    {
        first.Reset();
        second.Reset();
        third.Reset();
        last.Reset();
        next.Reset();
        // Continue calls this with the same index; repeating it only re-sets the same cross and
        // lock states.
        board.KillFighter(GameManager.Instance.currentTournament.currentStage - 1);

        Tournament t = GameManager.Instance.currentTournament;

        next.SetSprite(t.currentOpponent.faceIcon);

        if (t.currentStage + 1 < (t.opponents.Length))
        {
            first.SetSprite(t.opponents[t.currentStage + 1].faceIcon);          
        }
        else
        {
            first.Hide();
        }

        if (t.currentStage + 2 < (t.opponents.Length))
        {
            second.SetSprite(t.opponents[t.currentStage + 2].faceIcon);
        }
        else
        {
            second.Hide();
        }

        if (t.currentStage + 3 < (t.opponents.Length))
        {
            third.SetSprite(t.opponents[t.currentStage + 3].faceIcon);
        }
        else
        {
            third.Hide();
        }

        if (t.currentStage + 4 < (t.opponents.Length))
        {
            last.SetSprite(t.opponents[t.currentStage + 4].faceIcon);
        }
        else
        {
            last.Hide();
        }
    
    }



    private void OnBackButtonClick()
    {
        Hide(true);
        GameManager.Instance.UI.fighterSelector.Show(true);
        Analytics.LogEvent("Tournament Menu Screen", "Button Event", "Back");
    }



    /// <summary>
    /// Grid of every opponent's face, built from child objects named "0", "1", ... under the board
    /// root, one per opponent index.
    /// </summary>
    private class TournamentBoard
    {
        public FighterIcon[] fighters;

        public TournamentBoard(Fighter[] opponents, Transform root)
        {
            fighters = new FighterIcon[opponents.Length];
            for(int i = 0; i < opponents.Length; i++)
            {
                fighters[i] = new FighterIcon(root.FindChild(i.ToString()), opponents[i].faceIcon);
                // Only the first opponent starts unlocked.
                fighters[i].lockIcon.SetActive(i > 0);
            }
        }

        /// <summary>
        /// Marks the fighter at index as beaten and unlocks the next one if there is one; an index
        /// outside the array does nothing.
        /// </summary>
        public void KillFighter(int index)
        {
            if(index < fighters.Length && index >= 0)
            {
                fighters[index].cross.gameObject.SetActive(true);

                if(index < fighters.Length - 1)      
                {
                    fighters[index + 1].lockIcon.gameObject.SetActive(false);
                }


            }
        }

        /// <summary>
        /// Writes into the icons built by the constructor, so the new opponent array must be no
        /// longer than the first one.
        /// </summary>
        public void SetFaces(Fighter[] opponents)
        {
            for (int i = 0; i < opponents.Length; i++)
            {
                fighters[i].image.sprite = opponents[i].faceIcon;
                fighters[i].lockIcon.SetActive(i > 0);
                fighters[i].cross.SetActive(false);
            }
        }

        /// <summary>
        /// Holds the icon image of one board slot and its lock and cross overlays, found under the
        /// slot's "icon" child.
        /// </summary>
        public class FighterIcon
        {
            public Image image;
            public GameObject rect;
            public GameObject cross;
            public GameObject lockIcon;
            public FighterIcon(Transform rect, Sprite icon)
            {
                this.rect = rect.gameObject;

                image = rect.transform.FindChild("icon").GetComponent<Image>();

                image.sprite = icon;
                lockIcon = image.transform.FindChild("lock").gameObject;
                cross = image.transform.FindChild("cross").gameObject;
            }
        }
    }
  

    /// <summary>
    /// One portrait in the sliding row: a home slot for resets and a current target that Update
    /// eases toward.
    /// </summary>
    private class Opponent
    {
        private Vector2 startTarget;
        private RectTransform rect;
        public Image image;

        private Vector2 targetPos;

        public Opponent(Image image, RectTransform rect, Vector2 targetPos)
        {
            this.startTarget = targetPos;
            this.image = image;
            this.rect = rect;
            this.targetPos = targetPos;
        }

        public void Reset()
        {
            rect.anchoredPosition = startTarget;
            targetPos = startTarget;
            // A zero duration restores full alpha at once, undoing the fade left by FlashOpponent.
            image.CrossFadeAlpha(1, 0, true);
            rect.gameObject.SetActive(true);
        }

        public void Hide()
        {
            rect.gameObject.SetActive(false);
        }

        public void MoveToTarget(float speed)
        {
            rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, targetPos, speed);
        }

        public void SetTarget(Vector2 target)
        {
            targetPos = target;
        }

        public void SetSprite(Sprite sprite)
        {
            image.sprite = sprite;    
        }
    }
}
