using UnityEngine;
using ZALTANO;
using UnityEngine.UI;

public class ContinueMenu : ZALTANOPanel
{
    public Button videoZALTANORaycaster { get; private set; }
    public Button iapZALTANORaycaster { get; private set; }

    public override void Init()
    {
        base.Init();
        BindTramsforms();
        AddListeners();
    }

    private void BindTramsforms()
    {
        // Children named video_button and iap_button must exist. Otherwise FindChild returns null
        // and GetComponent below throws.
        Transform videoButton = transform.FindChild("video_button");
        Transform IAPButton = transform.FindChild("iap_button");
        videoZALTANORaycaster = videoButton.GetComponent<Button>();
        iapZALTANORaycaster = IAPButton.GetComponent<Button>();
    }
    private void AddListeners()
    {
		// Bound to GameManager.Instance as it is at Init time.
		videoZALTANORaycaster.onClick.AddListener (GameManager.Instance.ShowRewardedVideo);
		iapZALTANORaycaster.onClick.AddListener (GameManager.Instance.Buy10Lifes);
    }
}
