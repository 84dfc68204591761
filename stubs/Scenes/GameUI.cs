// Stands in for the UI canvas of the game scene (scene 1): the root "UI" and every panel with the children its Init looks up.
using System;
using UnityEngine;
using UnityEngine.UI;
using ZALTANO;

public static partial class GameScenes
{
    static readonly Vector2 CanvasSize = new Vector2(1280, 720);

    static void BuildUI()
    {
        RectTransform ui = Rect(null, "UI", 0, 0, CanvasSize.x, CanvasSize.y,
            typeof(GraphicRaycaster), typeof(ZALTANORoot), typeof(InterfaceUtilily), typeof(UIManager));
        Image black = Picture(ui, "blackScreen", 0, 0, CanvasSize.x, CanvasSize.y, null);
        black.color = Color.black;
        black.gameObject.SetActive(false);

        MainMenu(Panel<MainMenu>(ui));
        PlayScreen(Panel<PlayScreen>(ui));
        FighterSelector(Panel<FighterSelector>(ui));
        WeaponSelector(Panel<WeaponSelector>(ui));
        TournamentMenu(Panel<TournamentMenu>(ui));
        TournamentCompletedMenu(Panel<TournamentCompletedMenu>(ui));
        WinScreen(Panel<WinScreen>(ui, typeof(ZALTANOCoins)));
        GameOverScreen(Panel<GameOverScreen>(ui));
        PauseMenu(Panel<PauseMenu>(ui));

        Text countDown = Label(ui, "countDown_text", 0, 0, 400, 300, "3");
        countDown.gameObject.SetActive(false);
        ui.GetComponent<UIManager>().countDownText = countDown;
        Label(ui, "fps", 600, -345, 80, 30, "").gameObject.SetActive(false);
        Child(null, "EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
    }

    static void MainMenu(MainMenu p)
    {
        Transform t = p.transform;
        Picture(t, "background_image", 0, 0, 1280, 720, Art("menu_background", 1280, 720));
        Picture(t, "logo_0_image", 0, 220, 640, 160, Art("logo_0", 640, 160));
        Picture(t, "logo_1_image", 0, 110, 480, 80, Art("logo_1", 480, 80));
        Btn(t, "tournament_button", -200, -120, 340, 120, "title", "TOURNAMENT");
        Btn(t, "endless_button", 200, -120, 340, 120, "title", "ENDLESS");
        Btn(t, "sound_button", -570, 300, 90, 90);
        Btn(t, "info_button", -460, 300, 90, 90);
        Btn(t, "gameCenter_button", 560, -290, 110, 110);
        CoinPanel(t, 510, 300);
        p.soundOnSprite = Art("sound_on", 90, 90);
        p.soundOffSprite = Art("sound_off", 90, 90);
    }

    static void PlayScreen(PlayScreen p)
    {
        Transform t = p.transform;
        Rect(t, "left_button", -540, -260, 170, 170, typeof(Image), typeof(ZALTANOButton));
        Rect(t, "right_button", -350, -260, 170, 170, typeof(Image), typeof(ZALTANOButton));
        Rect(t, "hit_button", 510, -240, 220, 220, typeof(Image), typeof(ZALTANOButton));
        Label(t, "score_text", 0, 320, 500, 60, "");
        Label(t, "best_text", 0, 270, 500, 40, "");
        Label(t, "message_text", 0, 100, 1000, 140, "");
        Picture(t, "pause_image", 590, 310, 70, 70, Art("pause", 70, 70));
        Rect(t, "pause_zaltaNoRaycaster", 590, 310, 120, 120, typeof(Image), typeof(ZALTANORaycaster))
            .GetComponent<Image>().color = new Color(1, 1, 1, 0);
        foreach (string side in new[] { "playerLifes", "enemyLifes" })
        {
            RectTransform bar = Rect(t, side, side == "playerLifes" ? -440 : 440, 300, 240, 70);
            for (int i = 0; i < 3; i++)
                Picture(Rect(bar, i.ToString(), -80 + 80 * i, 0, 70, 70, typeof(Image)), "lost", 0, 0, 60, 60, Art("life_lost", 60, 60));
        }
    }

    static void FighterSelector(FighterSelector p)
    {
        Transform t = p.transform;
        Selector(t, "CHOOSE YOUR FIGHTER", "500", "WRITE A REVIEW TO UNLOCK THE FIGHTER", "WATCH A VIDEO & EARN 100 COINS");
        Image fighter = Picture(t, "fighter_image", 0, 60, 320, 320, null);
        Picture(fighter.transform, "weapon_image", 0, 0, 96, 144, null);
        Btn(t, "weapon_button", -420, -190, 280, 100, "txt", "SELECT FLAIL");
        Btn(t, "Fight_Button", 420, -190, 280, 100, "txt", "FIGHT");
    }

    static void WeaponSelector(WeaponSelector p)
    {
        Transform t = p.transform;
        Selector(t, "CHOOSE YOUR FLAIL", "300", "WRITE A REVIEW TO UNLOCK THE FLAIL", "WATCH A VIDEO & EARN 50 COINS");
        Picture(t, "chain", 0, 60, 20, 240, Art("chain", 20, 240));
        Picture(t, "weapon_image", 0, 60, 128, 192, null);
    }

    /// <summary>What both shop screens share: title, arrows, buy/review/video buttons, next, back, coins.</summary>
    static void Selector(Transform t, string title, string coinPrice, string review, string video)
    {
        Label(t, "title", 0, 310, 900, 70, title);
        Btn(t, "left_button", -380, 60, 120, 120);
        Btn(t, "right_button", 380, 60, 120, 120);
        Btn(t, "buyForCoins_button", -150, -190, 260, 100, "txt", coinPrice);
        Btn(t, "buyForMoney_button", 150, -190, 260, 100, "txt", "$0.99");
        Btn(t, "review_button", 0, -300, 700, 80, "txt", review);
        Btn(t, "video_button", 0, -300, 700, 80, "txt", video);
        Btn(t, "next_button", 420, -190, 280, 100, "txt", "NEXT");
        Btn(t, "back_button", -550, 310, 160, 70, "txt", "BACK");
        CoinPanel(t, 510, 310);
    }

    static void TournamentMenu(TournamentMenu p)
    {
        Transform t = p.transform;
        p.nexOppPos = new Vector2(0.1f, 0.05f);
        p.firstOppPos = new Vector2(0.26f, 0.05f);
        p.secondOppPos = new Vector2(0.36f, 0.05f);
        p.thirdOppPos = new Vector2(0.46f, 0.05f);
        RectTransform opponents = Rect(t, "opponents_rectTransform", 0, 0, 1280, 720);
        Slot(opponents, "nextOpponent_image", 220);
        foreach (string slot in new[] { "secretOppenent_image", "secondOpponent_image", "thirdOpponent_image", "lastOpponent_image" })
            Slot(opponents, slot, 120);
        Slot(t, "player_image", 220).anchoredPosition = new Vector2(-380, 36);
        Label(Rect(t, "vs", -130, 36, 120, 80), "txt", 0, 0, 120, 80, "VS");
        Label(t, "stage_text", 0, 260, 600, 80, "STAGE");
        RectTransform board = Rect(t, "tournamentBoard", 0, -190, 720, 130);
        for (int i = 0; i < 5; i++)
        {
            Image icon = Picture(Rect(board, i.ToString(), -280 + 140 * i, 0, 120, 120), "icon", 0, 0, 110, 110, null);
            Picture(icon.transform, "lock", 0, 0, 60, 60, Art("lock", 60, 60));
            Picture(icon.transform, "cross", 0, 0, 110, 110, Art("cross", 110, 110)).gameObject.SetActive(false);
        }
        Btn(t, "back_button", -550, 310, 160, 70, "txt", "BACK");
        Btn(t, "next_button", 0, -310, 300, 100, "txt", "FIGHT");
        CoinPanel(t, 510, 310);
    }

    static RectTransform Slot(Transform parent, string name, float size)
    {
        RectTransform slot = Rect(parent, name, 0, 0, size, size, typeof(Image));
        Picture(slot, "icon", 0, 0, size - 20, size - 20, null);
        return slot;
    }

    static void TournamentCompletedMenu(TournamentCompletedMenu p)
    {
        Label(p.transform, "title", 0, 200, 900, 160, "YOU WIN");
        Btn(p.transform, "menu_button", 0, -200, 300, 100, "txt", "MENU");
    }

    static void WinScreen(WinScreen p)
    {
        Transform t = p.transform;
        Label(t, "title", 0, 290, 800, 90, "GAME OVER");
        Label(Rect(t, "score_rectTransform", 0, 150, 300, 150, typeof(Image)), "score_text", 0, 0, 300, 150, "SCORE");
        Label(t, "reward_text", -200, 10, 240, 70, "0");
        RectTransform coins = CoinPanel(t, 200, 10);
        Image coin = Picture(t, "coin", -200, 10, 50, 50, Art("coin", 50, 50));
        coin.gameObject.SetActive(false);
        var emitter = p.GetComponent<ZALTANOCoins>();
        emitter.coin = coin.rectTransform;
        emitter.emitTarget = (RectTransform)coins.FindChild("coin_image");
        emitter.emissionSpeed = 6f;
        emitter.speedVariation = 2f;
        Btn(t, "menu_button", -320, -250, 280, 100, "txt", "MENU");
        Btn(t, "retry_button", 0, -250, 280, 100, "txt", "FIGHT AGAIN");
        Btn(t, "video_button", 320, -250, 280, 100, "txt", "WATCH VIDEO & CONTINUE");
        Btn(t, "share_button", 570, -300, 90, 90);
    }

    static void GameOverScreen(GameOverScreen p)
    {
        Transform t = p.transform;
        Label(t, "title", 0, 180, 800, 90, "GAME OVER");
        Btn(t, "retry_button", -170, -100, 300, 100, "txt", "FIGHT AGAIN");
        Btn(t, "menu_button", 170, -100, 300, 100, "txt", "MENU");
        Btn(t, "continue_button", 570, -300, 90, 90);
        Btn(t, "video_button", 0, -240, 500, 90, "txt", "WRITE A REVIEW");
        CoinPanel(t, 510, 310);
    }

    static void PauseMenu(PauseMenu p)
    {
        Label(p.transform, "title", 0, 180, 600, 90, "PAUSE");
        Btn(p.transform, "resume_button", 0, 0, 320, 100, "txt", "RESUME");
        Btn(p.transform, "menu_button", 0, -140, 320, 100, "txt", "MENU");
    }

    // ---- UI builders ----

    /// <summary>A panel named after its class, canvas-sized, active (its Init hides it).</summary>
    static T Panel<T>(Transform ui, params Type[] more) where T : Component
    {
        RectTransform rt = Rect(ui, typeof(T).Name, 0, 0, CanvasSize.x, CanvasSize.y, more);
        return rt.gameObject.AddComponent<T>();
    }

    static RectTransform Rect(Transform parent, string name, float x, float y, float w, float h, params Type[] components)
    {
        var go = new GameObject(name, typeof(RectTransform));
        var rt = go.GetComponent<RectTransform>();
        if (parent != null)
            rt.SetParent(parent, false);
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(w, h);
        foreach (Type c in components)
            go.AddComponent(c);
        return rt;
    }

    static Image Picture(Transform parent, string name, float x, float y, float w, float h, Sprite sprite)
    {
        var image = Rect(parent, name, x, y, w, h, typeof(Image)).GetComponent<Image>();
        image.sprite = sprite ?? Art(name, (int)w, (int)h);
        return image;
    }

    static Text Label(Transform parent, string name, float x, float y, float w, float h, string text)
    {
        var label = Rect(parent, name, x, y, w, h, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A Button over its Image, with an optional Text child (named "txt" or "title") holding its label.</summary>
    static Button Btn(Transform parent, string name, float x, float y, float w, float h, string textName = null, string text = null)
    {
        Image image = Picture(parent, name, x, y, w, h, null);
        var button = image.gameObject.AddComponent<Button>();
        button.image = image;
        if (textName != null)
            Label(image.transform, textName, 0, 0, w, h, text);
        return button;
    }

    static RectTransform CoinPanel(Transform parent, float x, float y)
    {
        RectTransform panel = Picture(parent, "coinPanel", x, y, 220, 70, Art("coin_panel", 220, 70)).rectTransform;
        Picture(panel, "coin_image", -80, 0, 50, 50, Art("coin", 50, 50));
        Label(panel, "coin_text", 25, 0, 150, 60, "0");
        return panel;
    }
}
