using UnityEngine;
using UnityEngine.UI;
using ZALTANO;

/// <summary>
/// Shown when the last opponent of a tournament falls; its menu button leads back to the main
/// menu.
/// </summary>
public class TournamentCompletedMenu : ZALTANOPanel
{
    public Button menuButton { get; private set; }
    Text title;

    public override void Init()
    {
        base.Init();
        BindTramsforms();
        AddListeners();
    }

    void BindTramsforms()
    {
        menuButton = transform.FindChild("menu_button").GetComponent<Button>();
        title = transform.FindChild("title").GetComponent<Text>();

        SmartLoc.SetLocalizedText(menuButton.gameObject, "txt", "MENU");
        SmartLoc.SetLocalizedTextField(title, "YOU WIN");
    }

    void AddListeners()
    {
        menuButton.onClick.AddListener(OnMenu);
    }

    void OnMenu()
    {
        if (isAnimating == false)
        {
            Hide(true);
            GameManager.Instance.GoToMainMenu();
        }
    }
}
