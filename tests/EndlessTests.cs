/*
 * Plays one long endless session through Game's text commands, checking the screen, the saved data
 * and the log at each stage. A win raises the score and brings a different enemy, and a loss opens
 * the win screen with coins and stores the best score. The session then retries with a single
 * background, follows the coin counter frame by frame, restarts an emission midway, and plays on
 * until the win screen offers a review and then the video again.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class EndlessTests
{
    [Fact]
    public void WinRaisesScoreAndLossShowsGameOverWithCoins()
    {
        using (var game = new Game())
        {
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click UI/FighterSelector/Fight_Button", "wait 1");
            // The enemy's name is kept so the next round can be checked for a different one.
            string first = GameManager.Instance.enemy.name;
            Assert.Contains("SCORE : 0", game.Screen());

            game.Do("hit player head 8", "wait 0.5");
            Assert.Contains("YOU WIN", game.Screen());
            game.Do("wait 3");
            Assert.Contains("SCORE : 1", game.Screen());
            Assert.NotEqual(first, GameManager.Instance.enemy.name);

            game.Do("hit enemy head 8", "wait 0.5");
            Assert.Contains("YOU LOSE", game.Screen());
            game.Do("wait 10");
            string screen = game.Screen();
            Assert.Contains("[WinScreen]", screen);
            Assert.Contains("coins: 20", screen);
            Assert.Equal(1, GameManager.Instance.data.bestScore);

            // With only the current background left, the next session keeps it.
            EnviromentManager env = GameManager.Instance.enviroment;
            // currentBG is private, so it is read by reflection, and the array then holds only
            // that background. The retry runs on a worker task with a 30 s wait, so a retry that
            // never returns fails the test instead of hanging it.
            env.backgrounds = new[] { (EnviromentManager.Background)typeof(EnviromentManager)
                .GetField("currentBG", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(env) };
            Assert.True(Task.Run(() => game.Do("click UI/WinScreen/retry_button", "wait 2")).Wait(30000));

            // A later game over with more coins counts them up a coin at a time to the new total.
            ZALTANOCoins coins = GameManager.Instance.UI.winScreen.coins;
            // Fixed emission settings with no variation make the sequence of texts below
            // repeatable.
            coins.emissionRate = 0.5f;
            coins.rateVariation = 0;
            for (int i = 0; i < 3; i++)
                game.Do("hit player head 8", "wait 4");
            game.Do("hit enemy head 8");
            var shown = new List<string> { coins.emitToText.text };
            // Frames are stepped one at a time so that every intermediate text is caught. shown
            // starts with the text from before the count-up, and the assert message lists the
            // whole sequence on failure.
            for (int i = 0; i < 720; i++)
            {
                PlayerLoop.Frame();
                if (coins.emitToText.text != shown[shown.Count - 1])
                    shown.Add(coins.emitToText.text);
            }
            Assert.True(shown.Count == 10 && shown[9] == "80", string.Join(" ", shown));

            // Started again mid-run, the emission starts over.
            coins.StartEmission(10, 100, 0);
            game.Do("wait 0.3");
            coins.StartEmission(10, 100, 0);
            game.Do("wait 6");
            Assert.Equal("100", coins.emitToText.text);

            // The third game over asks for a review; ignored, the next one offers the video again.
            game.Do("click UI/WinScreen/retry_button", "wait 2", "hit enemy head 8", "wait 10");
            Assert.Contains("WinScreen/review_button/txt: \"WRITE A REVIEW\"", game.Screen());
            game.Do("click UI/WinScreen/retry_button", "wait 2", "hit enemy head 8", "wait 10");
            Assert.Contains("WinScreen/video_button/txt: \"WATCH VIDEO & CONTINUE\"", game.Screen());
            game.Do("click UI/WinScreen/video_button", "wait 0.5");
            Assert.True(game.Logged("[ads] rewarded video shown"));
            game.NoExceptions();
        }
    }
}
