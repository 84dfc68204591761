/*
 * Each test drives the game through scripted command strings on a fresh Game inside a using block.
 * It then checks the screen text, the log, PlayerPrefs or the shared service instances, and ends
 * with NoExceptions. The tests cover the banner in menus and fights, the offline dialogs, one
 * analytics event per button, interstitials after pause and bootup, and the rate-us reply fetched
 * on pause.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ServiceTests
{
    [Fact]
    public void BannerInMenusNotInFightsAndOfflineButtonsGiveWay()
    {
        using (var game = new Game())
        {
            Assert.Contains("banner: shown", game.Screen());
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click UI/FighterSelector/Fight_Button", "wait 1");
            // Entering a fight from the endless selector is expected to hide the banner shown on
            // the main menu.
            Assert.Contains("banner: hidden", game.Screen());

            game.Do("hit enemy head 8", "wait 10");
            Assert.Contains("[WinScreen]", game.Screen());
            Assert.Contains("banner: shown", game.Screen());
            // With the network off, the win screen's video button is expected to bring up the
            // connection dialog.
            game.Do("net off", "click UI/WinScreen/video_button");
            Assert.True(game.Logged("[dialog] Please check your internet connection!"));

            game.Do("click UI/WinScreen/menu_button", "wait 2", "click UI/MainMenu/endless_button", "wait 1",
                "click UI/FighterSelector/right_button", "wait 1");
            string screen = game.Screen();
            // On this path the second fighter is expected to offer only the video button, with no
            // review button.
            Assert.Contains("FighterSelector/video_button", screen);
            Assert.DoesNotContain("review_button", screen);
            // The video button is clicked twice; the assertion needs the dialog logged at least
            // once across both clicks.
            game.Do("click UI/FighterSelector/video_button", "wait 1", "click UI/FighterSelector/video_button");
            Assert.True(game.Logged("[dialog] Video is not available at this moment."));
            game.NoExceptions();
        }
    }

    [Fact]
    public void EachButtonPressLogsItsAnalyticsEvent()
    {
        using (var game = new Game())
        {
            // The splash loaded again brings copies of the kept services, which give way to the first ones.
            SceneManager.LoadScene(0);
            // The wait lets the reloaded splash finish; the singleton must still be reachable
            // afterwards.
            game.Do("wait 3");
            Assert.NotNull(RateUsRestController.SharedInstance());
            (string click, string evt)[] presses = {
                ("UI/MainMenu/sound_button", "Main Screen / Button Event / Audio"),
                ("UI/MainMenu/endless_button", "Main Screen / Button Event / Endless"),
                ("UI/FighterSelector/weapon_button", "Fighter Selection Screen / Button Event / Weapon Selection"),
                ("UI/WeaponSelector/back_button", "Weapon Selector Screen / Button Event / Back"),
                ("UI/FighterSelector/back_button", "Fighter Selection Screen / Button Event / Back"),
                ("UI/MainMenu/tournament_button", "Main Screen / Button Event / Tournament"),
                ("UI/FighterSelector/next_button", "Fighter Selection Screen / Button Event / Next"),
            };
            // The presses run in order, and each click lands on the panel the one before it left
            // open.
            foreach (var p in presses)
            {
                // Clearing the log for each press means the assertion sees only this click's
                // events; Assert.Contains on the list needs an exact line.
                game.log.Clear();
                game.Do("click " + p.click, "wait 1");
                Assert.Contains("[analytics] event " + p.evt, game.log);
            }
            game.NoExceptions();
        }
    }

    [Fact]
    public void BootupAfterPauseShowsAnInterstitialUnlessAnAdWasOn()
    {
        using (var game = new Game())
        {
            // The lambda recounts the log lines each time it is called, so each assertion sees the
            // running total.
            Func<int> interstitials = () => game.log.FindAll(l => l.Contains("[ads] interstitial shown")).Count;
            AdsService ads = AdsService.SharedInstance();
            // The chain ends with the video button clicked before pause and resume, so an ad was
            // on during the pause and no interstitial is expected.
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click UI/FighterSelector/Fight_Button", "wait 2",
                "hit enemy head 8", "wait 10", "click UI/WinScreen/video_button", "pause", "resume");
            ads.SubSequentBootup("");
            Assert.Equal(0, interstitials());

            // A second pause and resume with no ad on is expected to raise the count to 1.
            game.Do("wait 1", "pause", "resume");
            ads.SubSequentBootup("");
            Assert.Equal(1, interstitials());

            // With the rate-us controller's object destroyed, the count still reaches 2, so this
            // interstitial path runs without it.
            UnityEngine.Object.Destroy(RateUsRestController.SharedInstance().gameObject);
            game.Do("wait 1");
            ads.SubSequentBootup("");
            Assert.Equal(2, interstitials());
            game.NoExceptions();
        }
    }

    [Fact]
    public void ApplicationPauseFetchesTheRateUsReply()
    {
        using (var game = new Game())
        {
            // The reply file goes in game.dir, and CreateDirectory returns that folder whether or
            // not it already exists.
            string reply = Path.Combine(Directory.CreateDirectory(game.dir).FullName, "later.json");
            File.WriteAllText(reply, "{\"write_review_status\": false}");
            RateUsRestController.SharedInstance().url = "file://" + reply;
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click UI/FighterSelector/right_button", "wait 1");
            Assert.Contains("review_button", game.Screen());

            // The pause triggers the fetch; moving left and back right reselects the fighter so
            // its buttons are rebuilt from the new reply.
            game.Do("pause", "wait 0.5", "resume", "click UI/FighterSelector/left_button", "wait 1",
                "click UI/FighterSelector/right_button", "wait 1");
            // The fetched reply is expected to be stored under the rateus_rest_data key.
            Assert.Contains("write_review_status\": false", PlayerPrefs.GetString("rateus_rest_data"));
            Assert.DoesNotContain("review_button", game.Screen());
            game.NoExceptions();
        }
    }
}
