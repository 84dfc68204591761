/*
 * Checks state that outlasts Game.Restart, which launches again with the same PlayerPrefs folder.
 * Purchases, coins and best score must survive a restart, and the sound mute must be saved. The
 * leaderboard waits for a sign-in that needs the network, the rate-us reply is cached and not
 * fetched again once rated, and a French UI culture falls back to English texts.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuStateTests
{
    const string F = "UI/FighterSelector/", W = "UI/WeaponSelector/";

    static GameManager Gm { get { return GameManager.Instance; } }

    [Fact]
    public void SecondStartShowsWhatTheFirstLeft()
    {
        using (var game = new Game())
        {
            Assert.Contains("coins: 0", game.Screen());
            Assert.True(Gm.IsFighterUnlocked(0) && Gm.IsWeaponUnlocked(0));
            Assert.False(Gm.IsFighterUnlocked(1) || Gm.IsWeaponUnlocked(1));

            game.Do("click UI/MainMenu/endless_button", "wait 1", "click " + F + "right_button", "wait 0.5");
            // Coins are set directly; the final 40 is what remains after both purchases and the
            // run's earnings.
            Gm.coins = 820;
            game.Do("click " + F + "buyForCoins_button", "click " + F + "weapon_button", "wait 1",
                "click " + W + "right_button", "wait 0.5", "click " + W + "buyForCoins_button", "click " + W + "next_button", "wait 1",
                "click " + F + "Fight_Button", "wait 1", "hit player head 8", "wait 4", "hit enemy head 8", "wait 10");
            Assert.Equal(40, Gm.coins);

            // Restart keeps dir, so the coins, the best score and the fighter and flail bought
            // above come back.
            game.Restart();
            Assert.Contains("MainMenu/coinPanel/coin_text: \"40\"", game.Screen());
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click " + F + "Fight_Button", "wait 1");
            string screen = game.Screen();
            Assert.Contains("BEST : 1", screen);
            Assert.Contains("player: fighter_01_Knight, flail flail_01_MorningStar", screen);
            game.NoExceptions();
        }
    }

    [Fact]
    public void SoundButtonMutesAndIsSaved()
    {
        using (var game = new Game())
        {
            // The button shows sound_off while unmuted and sound_on once muted; the mute reaches
            // every AudioSource on the sound object and survives a restart.
            Assert.Contains("button MainMenu/sound_button [sound_off]", game.Screen());
            game.Do("click UI/MainMenu/sound_button");
            Assert.Contains("button MainMenu/sound_button [sound_on]", game.Screen());
            Assert.All(Gm.sound.GetComponents<AudioSource>(), s => Assert.True(s.mute));

            game.Restart();
            Assert.Contains("button MainMenu/sound_button [sound_on]", game.Screen());
            Assert.All(Gm.sound.GetComponents<AudioSource>(), s => Assert.True(s.mute));
            game.Do("click UI/MainMenu/sound_button");
            Assert.Contains("button MainMenu/sound_button [sound_off]", game.Screen());
            Assert.All(Gm.sound.GetComponents<AudioSource>(), s => Assert.False(s.mute));
        }
    }

    [Fact]
    public void LeaderboardAsksSignInUntilTheNetworkIsBack()
    {
        using (var game = new Game(net: false))
        {
            // With the network off, one click logs two sign-in failures and never opens the
            // leaderboard.
            game.Do("click UI/MainMenu/gameCenter_button");
            Assert.Equal(2, game.log.FindAll(l => l == "[social] sign-in failed").Count);
            Assert.False(game.Logged("[social] leaderboard"));

            game.Do("net on", "click UI/MainMenu/gameCenter_button");
            Assert.True(game.Logged("[social] signed in"));
            Assert.True(game.Logged("[social] leaderboard YOUR_LEADERBOARD_ID"));
        }
    }

    [Fact]
    public void RateUsReplyIsCachedAndNotFetchedOnceRated()
    {
        // The reply is a temp JSON file fetched through RATEUS_URL. finally clears the variable
        // and deletes the file, and File.Delete does not throw if the file is already gone.
        string reply = Path.Combine(Path.GetTempPath(), "flailtests", Guid.NewGuid().ToString("N") + ".json");
        Directory.CreateDirectory(Path.GetDirectoryName(reply));
        File.WriteAllText(reply, "{\"write_review_status\": true, \"reply\": \"first\"}");
        Environment.SetEnvironmentVariable("RATEUS_URL", "file://" + reply);
        try
        {
            using (var game = new Game())
            {
                // Goes to the fighter selector and steps to fighter 1, which is locked on a fresh
                // start.
                Func<string> lockedFighter = () => game.Do("click UI/MainMenu/endless_button", "wait 1", "click " + F + "right_button", "wait 0.5").Screen();
                Assert.Contains("button FighterSelector/review_button", lockedFighter());

                // With the file gone, the button still shows after a restart, so the first reply
                // was kept.
                File.Delete(reply);
                game.Restart();
                Assert.Contains("button FighterSelector/review_button", lockedFighter());
                game.Do("click " + F + "review_button", "wait 1.5");

                File.WriteAllText(reply, "{\"write_review_status\": true, \"reply\": \"second\"}");
                // After the review click the new reply is not fetched: PlayerPrefs still holds the
                // first one, and the locked fighter offers the video instead.
                game.Restart();
                Assert.Contains("first", PlayerPrefs.GetString("rateus_rest_data"));
                string screen = lockedFighter();
                Assert.DoesNotContain("review_button", screen);
                Assert.Contains("button FighterSelector/video_button", screen);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("RATEUS_URL", null);
            File.Delete(reply);
        }
    }

    [Fact]
    public void LanguageWithoutTableShowsEnglishFromTheTable()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // The culture is restored in finally so that later tests on this thread do not run in
        // French.
        CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
        try
        {
            using (var game = new Game())
            {
                // French is chosen, yet English texts show and no missing-key line is logged.
                Assert.Equal("fr", SmartLoc.currentLang.name);
                Assert.Contains("MainMenu/endless_button/title: \"ENDLESS\"", game.Screen());
                game.Do("click UI/MainMenu/endless_button", "wait 1");
                string screen = game.Screen();
                Assert.Contains("FighterSelector/title: \"CHOOSE YOUR FIGHTER\"", screen);
                Assert.Contains("FighterSelector/Fight_Button/txt: \"FIGHT\"", screen);
                Assert.False(game.Logged("no text for key"));
            }
        }
        finally { CultureInfo.CurrentUICulture = culture; }
    }
}
