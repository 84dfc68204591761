using UnityEngine;
using ZALTANO;
using UnityEngine.UI;

/// <summary>
/// Panel that offers to continue either by watching a rewarded video or by buying lives, wiring its
/// two child buttons to GameManager.
/// </summary>
public class ContinueMenu : ZALTANOPanel
{
    public Button videoButton { get; private set; }
    public Button iapButton { get; private set; }

    public override void Init()
    {
        base.Init();
        // Both children, "video_button" and "iap_button", must exist with a Button component for
        // the listeners to attach.
        BindTramsforms();
        AddListeners();
    }

    private void BindTramsforms()
    {
        videoButton = transform.FindChild("video_button").GetComponent<Button>();
        iapButton = transform.FindChild("iap_button").GetComponent<Button>();
    }
    private void AddListeners()
    {
		// The listeners bind to the GameManager instance that exists when Init runs.
		videoButton.onClick.AddListener (GameManager.Instance.ShowRewardedVideo);
		iapButton.onClick.AddListener (GameManager.Instance.Buy10Lifes);
    }
}
