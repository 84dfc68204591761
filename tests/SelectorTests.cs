/*
 * Game-level xUnit tests of the fighter and weapon selector screens. Each test starts a Game,
 * moves through the menus with scripted clicks and waits on paths built from the F and W prefixes,
 * and checks through GameManager state the arrow wrap-around, the buttons listed in the screen
 * text, coin and video rewards, review unlocks and paid unlocks.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class SelectorTests
{
    /// <summary>
    /// Path prefixes of the two selector screens, joined to button names in the click steps.
    /// </summary>
    const string F = "UI/FighterSelector/", W = "UI/WeaponSelector/";

    /// <summary>
    /// Read on each use rather than cached.
    /// </summary>
    static GameManager Gm { get { return GameManager.Instance; } }

    [Fact]
    public void FighterArrowsWrapAndLockedFighterHidesFight()
    {
        using (var game = new Game())
        {
            // Left from fighter 0 wraps to 11, which is locked, so buy buttons show and Fight is
            // absent.
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click " + F + "left_button", "wait 0.5");
            Assert.Equal(11, Gm.data.selectedFighter);
            string screen = game.Screen();
            Assert.Contains("button FighterSelector/buyForCoins_button", screen);
            Assert.Contains("button FighterSelector/buyForMoney_button", screen);
            Assert.DoesNotContain("Fight_Button", screen);
            // Right from 11 wraps back to 0.
            game.Do("click " + F + "right_button", "wait 0.5");
            Assert.Equal(0, Gm.data.selectedFighter);
            Assert.Contains("button FighterSelector/Fight_Button", game.Screen());
            game.Do("click " + F + "back_button", "wait 1");
            Assert.Contains("[MainMenu]", game.Screen());
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click " + F + "weapon_button", "wait 1");
            Assert.Contains("[WeaponSelector]", game.Screen());
            game.NoExceptions();
        }
    }

    [Fact]
    public void BuyFighterForCoinsShakesWhenShortAndSpends500()
    {
        using (var game = new Game())
        {
            // Fighter 1 costs 500, one more than the 499 set here.
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click " + F + "right_button", "wait 0.5");
            Gm.coins = 499;
            Vector2 panel = Gm.UI.fighterSelector.coinPanel.anchoredPosition;
            // 0.05 s after a click without enough coins the panel is displaced. By 0.55 s it is
            // back, with coins unchanged.
            game.Do("click " + F + "buyForCoins_button", "wait 0.05");
            Assert.NotEqual(panel, Gm.UI.fighterSelector.coinPanel.anchoredPosition);
            game.Do("wait 0.5");
            Assert.Equal(panel, Gm.UI.fighterSelector.coinPanel.anchoredPosition);
            Assert.Equal(499, Gm.coins);
            Assert.False(Gm.IsFighterUnlocked(1));

            // 520 − 500 leaves 20, shown on all three screens' coin texts.
            Gm.coins = 520;
            game.Do("click " + F + "buyForCoins_button", "wait 0.5");
            Assert.True(Gm.IsFighterUnlocked(1));
            Assert.Contains("FighterSelector/coinPanel/coin_text: \"20\"", game.Screen());
            Assert.Equal("20", Gm.UI.mainMenu.coinText.text);
            Assert.Equal("20", Gm.UI.weaponSelector.coinText.text);
            Assert.Contains("button FighterSelector/Fight_Button", game.Screen());
        }
    }

    [Fact]
    public void ReviewUnlocksFighterOnceThenVideoEarns100()
    {
        using (var game = new Game())
        {
            // Fighter 11 offers a review, not a video.
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click " + F + "left_button", "wait 0.5");
            Assert.DoesNotContain("video_button", game.Screen());
            // The unlock comes after a delay: still locked at 0.5 s, unlocked by 1.2 s.
            game.Do("click " + F + "review_button", "wait 0.5");
            Assert.True(game.Logged("[url] market://details?id="));
            Assert.False(Gm.IsFighterUnlocked(11));
            game.Do("wait 0.7");
            Assert.True(Gm.IsFighterUnlocked(11));

            // From 11, two rights reach fighter 1 (11 → 0 → 1), which offers a video instead of a
            // review.
            game.Do("click " + F + "right_button", "wait 0.3", "click " + F + "right_button", "wait 0.5");
            string screen = game.Screen();
            Assert.DoesNotContain("review_button", screen);
            Assert.Contains("button FighterSelector/video_button", screen);
            // The first video pays 100. The second is refused and pays nothing.
            game.Do("click " + F + "video_button", "wait 1");
            Assert.True(game.Logged("[ads] rewarded video shown"));
            Assert.Equal(100, Gm.coins);
            game.Do("click " + F + "video_button", "wait 0.2");
            Assert.True(game.Logged("[dialog] Video is not available"));
            Assert.Equal(100, Gm.coins);
            game.NoExceptions();
        }
    }

    [Fact]
    public void StoreRefusesUnpaidFighterPurchase()
    {
        using (var game = new Game())
        {
            // Without answerPaid the store refuses, and fighter 1 stays locked.
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click " + F + "right_button", "wait 0.5",
                "click " + F + "buyForMoney_button", "wait 0.5");
            string id = Gm.purchaser.products.Find(p => p.type == Purchaser.GameProduct.ProdType.Fighter && p.index == 1).id;
            Assert.True(game.Logged("[store] purchase refused: " + id));
            Assert.False(Gm.IsFighterUnlocked(1));
            Assert.DoesNotContain("Fight_Button", game.Screen());
        }
    }

    [Fact]
    public void PaidFlailUnlocksOnlyThatFlail()
    {
        using (var game = new Game())
        {
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click " + F + "weapon_button", "wait 1");
            for (int i = 0; i < 3; i++)
                game.Do("click " + W + "right_button", "wait 0.3");
            // answerPaid is on only for this step, where the buy is followed at once by a move
            // right.
            StoreStandIn.answerPaid = true;
            try { game.Do("click " + W + "buyForMoney_button", "click " + W + "right_button", "wait 0.5"); }
            finally { StoreStandIn.answerPaid = false; }
            // The paid unlock touches only weapon 3, not the next weapon or the fighter with the
            // same index.
            Assert.True(Gm.IsWeaponUnlocked(3));
            Assert.False(Gm.IsWeaponUnlocked(4));
            Assert.False(Gm.IsFighterUnlocked(3));
            game.NoExceptions();
        }
    }

    [Fact]
    public void FlailBuyVideoNextAndBack()
    {
        using (var game = new Game())
        {
            // Left from weapon 0 wraps to 11.
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click " + F + "weapon_button", "wait 1",
                "click " + W + "left_button", "wait 0.5");
            Assert.Equal(11, Gm.data.selectedWeapon);
            // After the review unlock, two rights reach weapon 1, still locked, so next_button is
            // not offered.
            game.Do("click " + W + "review_button", "wait 1.5", "click " + W + "right_button", "wait 0.3",
                "click " + W + "right_button", "wait 0.5");
            Assert.True(game.Logged("[url] market://"));
            Assert.True(Gm.IsWeaponUnlocked(11));
            Assert.DoesNotContain("next_button", game.Screen());

            // A weapon video pays 50, short of the price. With 300 the buy succeeds and leaves 0,
            // so weapon 1 costs 300.
            game.Do("click " + W + "video_button", "wait 1");
            Assert.Equal(50, Gm.coins);
            game.Do("click " + W + "buyForCoins_button", "wait 0.5");
            Assert.False(Gm.IsWeaponUnlocked(1));
            Gm.coins = 300;
            game.Do("click " + W + "buyForCoins_button", "wait 0.5");
            Assert.True(Gm.IsWeaponUnlocked(1));
            Assert.Equal("0", Gm.UI.fighterSelector.coinText.text);

            // next_button makes weapon 1 the selection and shows its icon on the fighter screen.
            game.Do("click " + W + "next_button", "wait 1");
            Weapon flail = Gm.playerWeaponPool[1];
            Assert.Equal(flail, Gm.UI.weaponSelector.selectedWeapon);
            Assert.Equal(flail.icon, Gm.UI.fighterSelector.weaponImage.sprite);
            // Moving right and then pressing back does not change the selection, so the fight
            // shows the flail chosen with next.
            game.Do("click " + F + "weapon_button", "wait 1", "click " + W + "right_button", "wait 0.5",
                "click " + W + "back_button", "wait 1");
            Assert.Contains("[FighterSelector]", game.Screen());
            game.Do("click " + F + "Fight_Button", "wait 1");
            Assert.Contains("flail flail_01_", game.Screen());
            game.NoExceptions();
        }
    }
}
