/*
 * These tests play the tournament and fight menus through Game commands. The flow covers stages of
 * first-to-3 rounds, beaten opponents crossed out on the board, the lineup slide and fade, and
 * game over with retry or completion. Other tests check pause and resume, the back-key history and
 * the fighter chosen after a loss. The helpers find objects under the TournamentMenu panel, read
 * an image's fade alpha, start a tournament and play one stage.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TournamentTests
{
    /// <summary>
    /// Paths passed in are relative to UI/TournamentMenu.
    /// </summary>
    static GameObject Find(string path) { return PlayerLoop.Find("UI/TournamentMenu/" + path); }

    /// <summary>
    /// This reads the CanvasRenderer alpha, which is separate from the Image's color alpha.
    /// </summary>
    static float Alpha(string path) { return Find(path).GetComponent<Image>().canvasRenderer.GetAlpha(); }

    /// <summary>
    /// After this the game is on the TournamentMenu at STAGE 1.
    /// </summary>
    static void Start(Game game)
    {
        game.Do("click UI/MainMenu/tournament_button", "wait 1", "click UI/FighterSelector/next_button", "wait 1");
    }

    // Three rounds to one side, and the wait for the stage's end (KNOCKED OUT or GAME OVER).
    static void Stage(Game game, string side)
    {
        game.Do("click UI/TournamentMenu/next_button", "wait 1");
        // The tests below show that three hits to "player" win the stage and three to "enemy" lose
        // it.
        for (int i = 0; i < 3; i++) game.Do("hit " + side + " head 8", "wait 2.5");
        game.Do("wait 4");
    }

    [Fact]
    public void StageWonCrossesOutSlidesLineupAndNextFightFacesNextOpponent()
    {
        using (var game = new Game())
        {
            Start(game);
            Tournament t = GameManager.Instance.currentTournament;
            PlayScreen play = GameManager.Instance.UI.playScreen;
            Assert.Contains("STAGE 1", game.Screen());
            // The board must list the five opponents in lineup order, and Assert.Same checks that
            // each icon is the same sprite reference.
            Assert.Equal(5, t.opponents.Length);
            for (int i = 0; i < 5; i++)
                Assert.Same(t.opponents[i].faceIcon, Find("tournamentBoard/" + i + "/icon").GetComponent<Image>().sprite);

            // The short wait catches the round banner text and the first opponent.
            game.Do("click UI/TournamentMenu/next_button", "wait 0.5");
            Assert.Contains("FIRST TO 3 WINS", game.Screen());
            Assert.Same(t.opponents[0], GameManager.Instance.enemy);
            // One round each way; after each, the life bar at index 2 is checked on the side it
            // went against.
            game.Do("hit player head 8", "wait 2.5");
            Assert.True(play.enemyLifes.bars[2].gameObject.activeSelf);
            game.Do("hit enemy head 8", "wait 2.5");
            Assert.True(play.playerLifes.bars[2].gameObject.activeSelf);
            // Two more rounds bring the player to three wins and the stage ends with KNOCKED OUT.
            game.Do("hit player head 8", "wait 2.5", "hit player head 8", "wait 2");
            Assert.Contains("KNOCKED OUT", game.Screen());

            while (!game.Logged("[ads] interstitial shown")) PlayerLoop.Frame();
            Assert.False(Find("next_button").activeSelf);
            // The home position is taken before the slide, to compare against where the lineup
            // ends up.
            Vector2 home = Find("opponents_rectTransform/nextOpponent_image").GetComponent<RectTransform>().anchoredPosition;
            float least = 1;
            // Over 240 frames, least keeps the lowest icon alpha seen, starting from 1; the fade
            // must dip below 0.1 at some point.
            for (int f = 0; f < 240; f++, PlayerLoop.Frame())
                least = Mathf.Min(least, Alpha("opponents_rectTransform/nextOpponent_image/icon"));
            Assert.True(least < 0.1f);
            Assert.True(Find("next_button").activeSelf);
            // After the slide, the secret opponent slot must sit within 5 units of where the
            // next-opponent slot started, so the lineup moved one place.
            Vector2 first = Find("opponents_rectTransform/secretOppenent_image").GetComponent<RectTransform>().anchoredPosition;
            Assert.True(Vector2.Distance(first, home) < 5);
            // Opponent 0 is crossed out and opponent 1 is unlocked for STAGE 2.
            Assert.True(Find("tournamentBoard/0/icon/cross").activeSelf);
            Assert.False(Find("tournamentBoard/1/icon/lock").activeSelf);
            Assert.Contains("STAGE 2", game.Screen());

            game.Do("click UI/TournamentMenu/next_button", "wait 0.5");
            Assert.Same(t.opponents[1], GameManager.Instance.enemy);
            game.NoExceptions();
        }
    }

    [Fact]
    public void LossGivesGameOverRetryKeepsLineupAndWinningAllFiveCompletes()
    {
        using (var game = new Game())
        {
            Start(game);
            // The opponent array is saved so it can be compared after the retry.
            Fighter[] lineup = GameManager.Instance.currentTournament.opponents;
            game.Do("click UI/TournamentMenu/next_button", "wait 1");
            for (int i = 0; i < 3; i++) game.Do("hit enemy head 8", "wait 2.5");
            Assert.Contains("GAME OVER", game.Screen());
            game.Do("wait 4");
            Assert.Contains("[GameOverScreen]", game.Screen());

            game.Do("click UI/GameOverScreen/retry_button", "wait 1");
            Assert.Contains("STAGE 1", game.Screen());
            // Assert.Equal compares the arrays element by element, so a retry must keep the same
            // opponents in the same order.
            Assert.Equal(lineup, GameManager.Instance.currentTournament.opponents);
            // Five won stages complete the tournament.
            for (int s = 0; s < 5; s++) Stage(game, "player");
            Assert.Contains("[TournamentCompletedMenu]", game.Screen());
            game.Do("click UI/TournamentCompletedMenu/menu_button", "wait 2");
            Assert.StartsWith("[MainMenu]", game.Screen());

            Start(game);
            // A second tournament is lost at stage 1; leaving through the game-over menu must put
            // the player's fighter object away.
            Stage(game, "enemy");
            game.Do("click UI/GameOverScreen/menu_button", "wait 2");
            Assert.StartsWith("[MainMenu]", game.Screen());
            Assert.False(GameManager.Instance.player.gameObject.activeSelf);
            game.NoExceptions();
        }
    }

    [Fact]
    public void PauseStopsTimeResumeCountsDownMenuPutsFightersAway()
    {
        using (var game = new Game())
        {
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click UI/FighterSelector/Fight_Button", "wait 1");
            // The pause control is pressed with "down" rather than "click".
            game.Do("down UI/PlayScreen/pause_zaltaNoRaycaster", "wait 1");
            string screen = game.Screen();
            // While paused, the time scale is 0 and the banner is shown.
            Assert.Equal(0, Time.timeScale);
            Assert.Contains("PauseMenu/resume_button", screen);
            Assert.Contains("banner: shown", screen);

            game.Do("click UI/PauseMenu/resume_button", "wait 0.5");
            // Time scale 1 is checked only after the countdown and one more second.
            game.CountsDown();
            game.Do("wait 1");
            Assert.Equal(1, Time.timeScale);
            Assert.True(GameManager.Instance.isPlaying);
            Assert.DoesNotContain("PauseMenu", game.Screen());

            game.Do("down UI/PlayScreen/pause_zaltaNoRaycaster", "wait 1", "click UI/PauseMenu/menu_button", "wait 1");
            screen = game.Screen();
            Assert.StartsWith("[MainMenu]", screen);
            Assert.DoesNotContain("PauseMenu", screen);
            // Returning to the menu from pause must remove both fighters' lines from the screen
            // text.
            Assert.DoesNotContain("player:", screen);
            Assert.DoesNotContain("enemy:", screen);
            game.NoExceptions();
        }
    }

    [Fact]
    public void BackKeyShowsPreviousPanelAndHistoryStartsAfreshAtMainMenu()
    {
        using (var game = new Game())
        {
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click UI/FighterSelector/weapon_button", "wait 1");
            // Escape steps back through the panels in reverse order: WeaponSelector, then
            // FighterSelector, then MainMenu.
            game.Do("key Escape", "wait 1");
            Assert.StartsWith("[FighterSelector]", game.Screen());
            game.Do("key Escape", "wait 1");
            Assert.StartsWith("[MainMenu]", game.Screen());

            game.Do("click UI/MainMenu/endless_button", "wait 1", "click UI/FighterSelector/Fight_Button", "wait 1");
            // After a fight and a return to the menu from WinScreen, Escape must stay on MainMenu,
            // so the history restarts there.
            game.Do("hit enemy head 8", "wait 6", "click UI/WinScreen/menu_button", "wait 2", "key Escape", "wait 1");
            string screen = game.Screen();
            Assert.StartsWith("[MainMenu]", screen);
            Assert.DoesNotContain("WinScreen", screen);
            Assert.DoesNotContain("FighterSelector", screen);
            game.NoExceptions();
        }
    }

    [Fact]
    public void NewFighterChosenAfterTournamentLossIsTheOneWhoFights()
    {
        using (var game = new Game())
        {
            game.Do("click UI/MainMenu/tournament_button", "wait 1", "click UI/FighterSelector/next_button", "wait 1");
            game.Do("click UI/TournamentMenu/next_button", "wait 1");
            for (int i = 0; i < 3; i++) game.Do("hit enemy head 8", "wait 2.5");
            // The stage is lost, retried, and then left through the back button to reach the
            // fighter selector.
            game.Do("wait 4", "click UI/GameOverScreen/retry_button", "wait 1", "click UI/TournamentMenu/back_button", "wait 1");
            // Moving right and using the review button selects the pool's second fighter.
            game.Do("click UI/FighterSelector/right_button", "wait 0.5", "click UI/FighterSelector/review_button", "wait 3");
            game.Do("click UI/FighterSelector/next_button", "wait 1", "click UI/TournamentMenu/next_button", "wait 1");
            // Assert.Same checks that the chosen pool fighter is the same instance that fights the
            // first opponent.
            Assert.Same(GameManager.Instance.fighterPool[1], GameManager.Instance.player);
            Assert.Same(GameManager.Instance.currentTournament.opponents[0], GameManager.Instance.enemy);
            game.NoExceptions();
        }
    }

    [Fact]
    public void BackKeyOnGameOverAfterPauseAndResumeSkipsThePauseMenu()
    {
        using (var game = new Game())
        {
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click UI/FighterSelector/Fight_Button", "wait 1");
            // The wait after resume covers the countdown before the fight goes on.
            game.Do("down UI/PlayScreen/pause_zaltaNoRaycaster", "wait 1", "click UI/PauseMenu/resume_button", "wait 4");
            game.Do("hit enemy head 8", "wait 8", "key Escape", "wait 1");
            // Escape on the end screen after a pause and resume must not bring back the pause
            // menu.
            Assert.DoesNotContain("PauseMenu", game.Screen());
            game.NoExceptions();
        }
    }
}
