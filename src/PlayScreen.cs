/*
 * Drives the in-game HUD. It exposes the held direction of the left and right buttons as xAxis,
 * which PlayerBehaviour reads each time it processes input. Attack and pause taps go to the player
 * and to GameManager. SetUpForTournament and SetUpForEndless switch between life bars and score or
 * best text. Timed messages fade in and then out through Invoke. The score and best labels return
 * to their saved parent and positions whenever the panel is about to show or hide.
 */
using UnityEngine;
using UnityEngine.UI;
using ZALTANO;

public class PlayScreen : ZALTANOPanel {
    /// <summary>
    /// Each slot under root is found by its index as the child name ("0", "1", ...), and that
    /// slot's first child holds the Image.
    /// </summary>
    public sealed class LifeBar {
        public Image[] bars;
        public RectTransform root;

        public LifeBar(RectTransform root, int lifeCount) {
            this.root = root;
            bars = new Image[lifeCount];

            for (int i = 0; i < lifeCount; i++) {
                bars[i] = root.FindChild(i.ToString()).GetChild(0).GetComponent<Image>();
            }
        }

        /// <summary>
        /// A bar is active when its index is at or above the life count. For example, with 3 bars
        /// and 2 lives, bars 0 and 1 are off and bar 2 is on.
        /// </summary>
        public void SetLifes(int lifes) {
            for (int i = 0; i < bars.Length; i++) {
                bars[i].gameObject.SetActive(i >= lifes);
            }
        }

        /// <summary>
        /// Turns every bar off, which gives the same result as SetLifes(bars.Length).
        /// </summary>
        public void SetMaxLifes() {
            for (int i = 0; i < bars.Length; i++) {
                bars[i].gameObject.SetActive(false);
            }
        }
    }

    public ZALTANOButton leftButton { get; private set; }
    public ZALTANOButton rightButton { get; private set; }
    public ZALTANOButton hitButton { get; private set; }
    public Text scoreText { get; private set; }
    public Text messageText { get; private set; }
    public LifeBar playerLifes { get; private set; }
    public LifeBar enemyLifes { get; private set; }
    public Image pauseImage { get; private set; }
    public Text bestText { get; private set; }
    /// <summary>
    /// -1 while left is held, 1 while right is held, and 0 after either is released.
    /// </summary>
    public int xAxis { get; private set; }
    public ZALTANORaycaster pauseZALTANORaycaster { get; private set; }

    private float messageFadeDuration = 0.2f;
    private Vector2 scorePos;
    private Vector2 bestPos;

    public override void Init() {
        base.Init();
        BindTramsforms();
        AddListeners();
    }
    void OnApplicationPause(bool pauseStatus) {
    }
    private void BindTramsforms() {
        leftButton = transform.FindChild("left_button").GetComponent<ZALTANOButton>();
        rightButton = transform.FindChild("right_button").GetComponent<ZALTANOButton>();
        hitButton = transform.FindChild("hit_button").GetComponent<ZALTANOButton>();
        scoreText = transform.FindChild("score_text").GetComponent<Text>();
        messageText = transform.FindChild("message_text").GetComponent<Text>();
        // Both bars are sized by Tournament.LIFES, so the number of child slots must match it.
        playerLifes = new LifeBar(transform.FindChild("playerLifes").GetComponent<RectTransform>(), Tournament.LIFES);
        pauseImage = transform.FindChild("pause_image").GetComponent<Image>();
        bestText = transform.FindChild("best_text").GetComponent<Text>();
        pauseZALTANORaycaster = transform.FindChild("pause_zaltaNoRaycaster").GetComponent<ZALTANORaycaster>();
        enemyLifes = new LifeBar(transform.FindChild("enemyLifes").GetComponent<RectTransform>(), Tournament.LIFES);
    }

    private void AddListeners() {
        leftButton.onPointerStay += (() => { xAxis = -1; });
        rightButton.onPointerStay += (() => { xAxis = 1; });

        leftButton.onPointerUp += (() => { xAxis = 0; });
        rightButton.onPointerUp += (() => { xAxis = 0; });

        // Attacks fire on press, not on release.
        hitButton.onPointerDown += (() => {
            GameManager.Instance.player.playerBehaviour.TryAttack();
        });

        // Hides the message with zero fade time, so no text shows before the first ShowMessage.
        HideMessage(true);

        pauseZALTANORaycaster.onPointerDown += OnPause;

        // The same handler runs before both show and hide, so the labels are always restored.
        onPanelWillBeShown += OnShow;
        onPanelWillBeHidden += OnShow;
        // Saves the starting anchored positions here, after binding, so OnShow can put the labels
        // back in place.
        bestPos = bestText.rectTransform.anchoredPosition;
        scorePos = scoreText.rectTransform.anchoredPosition;
    }

    /// <summary>
    /// Reparents the labels to this panel, keeping their scale, then restores the saved positions.
    /// </summary>
    private void OnShow() {
        scoreText.transform.SetParentAndKeepScale(rectTransform);
        bestText.transform.SetParentAndKeepScale(rectTransform);
        scoreText.rectTransform.anchoredPosition = scorePos;
        bestText.rectTransform.anchoredPosition = bestPos;
    }

    /// <summary>
    /// Builds each label from a localized prefix, for example "SCORE" + " : " + 12.
    /// </summary>
    public void SetScore(int score, int best) {
        scoreText.text = SmartLoc.GetLocalizedText("SCORE") +" : "+ score.ToString();
        bestText.text = SmartLoc.GetLocalizedText("BEST") +" : "+ best.ToString();
    }

    public void SetUpForTournament() {
        scoreText.gameObject.SetActive(false);
        enemyLifes.root.gameObject.SetActive(true);
        playerLifes.root.gameObject.SetActive(true);
        playerLifes.SetMaxLifes();
        enemyLifes.SetMaxLifes();
        pauseImage.gameObject.SetActive(false);
        bestText.gameObject.SetActive(false);
    }

    public void SetUpForEndless() {
        pauseImage.gameObject.SetActive(true);
        scoreText.gameObject.SetActive(true);
        enemyLifes.root.gameObject.SetActive(false);
        playerLifes.root.gameObject.SetActive(false);
        bestText.gameObject.SetActive(true);

    }

    /// <summary>
    /// Cancels any pending hide first, so an earlier timer cannot cut this message short. The
    /// message fades in over messageFadeDuration and hides after the given duration.
    /// </summary>
    public void ShowMessage(string text, float duration) {
        CancelInvoke("HideMessage");

        messageText.text = SmartLoc.GetLocalizedText(text);
        messageText.CrossFadeAlpha(1, messageFadeDuration, true);
        Invoke("HideMessage", duration);
    }
    public void HideMessage() {
        messageText.CrossFadeAlpha(0, messageFadeDuration, true);
    }

    /// <summary>
    /// When immediate is true the fade takes 0 seconds; otherwise it takes messageFadeDuration.
    /// </summary>
    public void HideMessage(bool immediate) {
        messageText.CrossFadeAlpha(0, immediate == true ? 0 : messageFadeDuration, true);
    }

    public void OnPause() {
        GameManager.Instance.Pause();
    }
}
