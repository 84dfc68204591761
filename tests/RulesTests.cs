/*
 * Game-level xUnit tests that start the whole game through Game, drive it with scripted click and
 * wait steps, and then read GameManager.Instance to check tournament lineups and lives, the
 * rebuild of saved unlock arrays, the spread of enemy difficulty draws, the rate-us server reply,
 * and receipt-checked purchases. Where a test changes shared switches such as
 * StoreStandIn.answerPaid or the bundle identifier, it restores them in finally.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Xunit;

// The rules and branches the jobs rest on.
public class RulesTests
{
    /// <summary>
    /// Counts the active bar objects, which is the number of lives on screen.
    /// </summary>
    static int Shown(PlayScreen.LifeBar bar) { return bar.bars.Count(b => b.gameObject.activeSelf); }

    [Fact]
    public void TournamentLineupLivesStagesAndKeptLineup()
    {
        using (var game = new Game())
        {
            game.Do("click UI/MainMenu/tournament_button", "wait 1", "click UI/FighterSelector/next_button", "wait 1");
            var gm = GameManager.Instance;
            Tournament t = gm.currentTournament;
            // Twenty lineups for the same player: each holds five distinct opponents and never the
            // player itself.
            for (int i = 0; i < 20; i++, t = new Tournament(t.player, null))
            {
                Assert.Equal(5, t.opponents.Distinct().Count());
                Assert.DoesNotContain(t.player, t.opponents);
            }
            t = gm.currentTournament;

            PlayScreen screen = gm.UI.playScreen;
            // After two enemy wins and SetUI, the player bars must read hidden, shown, shown.
            t.EnemyWin();
            t.EnemyWin();
            t.SetUI();
            Assert.Equal(new[] { false, true, true }, screen.playerLifes.bars.Select(b => b.gameObject.activeSelf));
            // Four wins against an opponent with 3 lives leave the count at 0, not −1.
            for (int i = 0; i < 4; i++) t.PlayerWin();
            t.SetUI();
            Assert.Equal(0, t.currentOpponentLifes);
            Assert.Equal(3, Shown(screen.enemyLifes));
            // The next stage is stage 1, with lives back at 3 and opponents[1] as the opponent.
            t.MoveToNextStage();
            t.SetUI();
            Assert.Equal((1, 3, 0), (t.currentStage, t.currentOpponentLifes, Shown(screen.enemyLifes)));
            Assert.Same(t.opponents[1], t.currentOpponent);

            // Back and on again with the same fighter: the same five, a fresh start.
            game.Do("click UI/TournamentMenu/back_button", "wait 1", "click UI/FighterSelector/next_button", "wait 1");
            // Starting again with the same fighter reuses the same opponents array but resets
            // stage and both life counts.
            Tournament retry = gm.currentTournament;
            Assert.NotSame(t, retry);
            Assert.Same(t.opponents, retry.opponents);
            Assert.Equal((0, 3, 3), (retry.currentStage, retry.playerLifes, retry.currentOpponentLifes));

            // Another fighter (one of the five) gets a lineup of its own.
            int other = System.Array.IndexOf(gm.fighterPool, t.opponents[0]);
            // The pool index of the first opponent is unlocked, and the selector steps right that
            // many times to reach it.
            gm.UnlockFighter(gm.fighterPool[other]);
            game.Do("click UI/TournamentMenu/back_button", "wait 1");
            for (int i = 0; i < other; i++) game.Do("click UI/FighterSelector/right_button", "wait 0.3");
            game.Do("click UI/FighterSelector/next_button", "wait 1");
            Tournament fresh = gm.currentTournament;
            Assert.Same(gm.fighterPool[other], fresh.player);
            Assert.Equal(5, fresh.opponents.Distinct().Count());
            Assert.DoesNotContain(fresh.player, fresh.opponents);
            game.NoExceptions();
        }
    }

    [Fact]
    public void UnlockArraysAreRebuiltWhenTheSavedLengthDiffers()
    {
        using (var game = new Game())
        {
            var gm = GameManager.Instance;
            // The saved arrays, 4 fighters and 14 weapons with all entries at 1, do not match the
            // pool sizes.
            gm.data.fighters = new[] { 1, 1, 1, 1 };
            gm.data.weapons = Enumerable.Repeat(1, 14).ToArray();
            gm.SaveGame();
            game.Restart();

            // After the restart the fighter array is rebuilt to 12 entries, and the saved ones are
            // dropped: only index 0 is unlocked, and weapon 13 is locked too.
            gm = GameManager.Instance;
            Assert.True(gm.IsFighterUnlocked(0));
            Assert.False(gm.IsFighterUnlocked(2));
            Assert.Equal(12, gm.data.fighters.Length);
            Assert.True(gm.IsWeaponUnlocked(0));
            Assert.False(gm.IsWeaponUnlocked(5));
            Assert.False(gm.IsWeaponUnlocked(13));

            // Unlocks made after the rebuild do survive the next restart.
            gm.UnlockFighter(gm.fighterPool[3]);
            gm.UnlockWeapon(gm.playerWeaponPool[4]);
            game.Restart();
            gm = GameManager.Instance;
            Assert.True(gm.IsFighterUnlocked(3) && gm.IsWeaponUnlocked(4));
            Assert.False(gm.IsFighterUnlocked(2) || gm.IsWeaponUnlocked(5));
        }
    }

    [Fact]
    public void EnemyDifficultyRisesWithTheLevel()
    {
        using (var game = new Game())
        {
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click UI/FighterSelector/Fight_Button", "wait 1.5");
            Fighter enemy = GameManager.Instance.enemy;
            var profiles = GameManager.Instance.database.enemyBehaviours;
            Assert.Contains(enemy.enemyBehaviour, profiles); // rerolled each second
            Assert.Same(enemy, enemy.enemyBehaviour.fighter);
            // Out-of-range levels clamp: 7 gives the last profile (index 3) and −1 the first.
            enemy.SetDifficulty(7);
            Assert.Same(profiles[3], enemy.enemyBehaviour);
            enemy.SetDifficulty(-1);
            Assert.Same(profiles[0], enemy.enemyBehaviour);

            // The private GetDifficulty is called through reflection, and each call returns a
            // profile index from 0 to 3.
            MethodInfo get = typeof(Fighter).GetMethod("GetDifficulty", BindingFlags.Instance | BindingFlags.NonPublic);
            System.Func<int, int[]> draw = level =>
            {
                var counts = new int[4];
                // 4000 draws per level. 60% would be 2400, so the 2200–2600 range allows about
                // ±200 of sampling noise.
                for (int i = 0; i < 4000; i++) counts[(int)get.Invoke(enemy, new object[] { level })]++;
                return counts;
            };
            int[] easiest = draw(0), hardest = draw(12);
            Assert.InRange(easiest[0], 2200, 2600); // 60% the easiest profile
            Assert.InRange(easiest[3], 250, 550);
            Assert.InRange(hardest[3], 3000, 3400); // 80% the hardest
            // From level 5 up index 0 is never drawn, while level 4 still draws it.
            for (int level = 5; level <= 12; level++) Assert.Equal(0, draw(level)[0]);
            Assert.True(draw(4)[0] > 0);
        }
    }

    [Fact]
    public void RateUsReplyDecidesTheReviewOffers()
    {
        using (var game = new Game())
        {
            RateUsRestController rate = RateUsRestController.SharedInstance();
            // Before any reply both offers are allowed and disable_ads reads false.
            Assert.True(rate.CanShowReviewButton());
            Assert.True(rate.CanShowAutoPopup());
            Assert.False(rate.GetNagData()["disable_ads"].AsBool);

            // The string "true" counts as true, while a missing write_review_auto_popup key means
            // no auto popup.
            rate.SaveData("{\"write_review_status\": \"true\", \"disable_ads\": true, \"nag\": {\"title\": \"x\"}}");
            Assert.True(rate.CanShowReviewButton());
            Assert.False(rate.CanShowAutoPopup()); // key missing
            Assert.True(rate.GetNagData()["disable_ads"].AsBool);
            Assert.Equal("x", rate.GetNagData()["nag"]["title"].Value);

            rate.SaveData("{\"write_review_status\": false, \"write_review_auto_popup\": true}");
            Assert.False(rate.CanShowReviewButton());
            Assert.True(rate.CanShowAutoPopup());
            // The auto popup also needs the network and no is_app_rated flag.
            PlayerLoop.networkReachable = false;
            Assert.False(rate.CanShowAutoPopup());
            PlayerLoop.networkReachable = true;
            PlayerPrefs.SetInt("is_app_rated", 1);
            Assert.False(rate.CanShowAutoPopup());

            // An empty reply makes GetNagData null and turns both offers off.
            rate.SaveData("");
            Assert.Null(rate.GetNagData());
            Assert.False(rate.CanShowAutoPopup() || rate.CanShowReviewButton());
        }
    }

    [Fact]
    public void PurchaseUnlocksOnlyWhenPaidWithAValidReceipt()
    {
        using (var game = new Game())
        {
            var gm = GameManager.Instance;
            string id = gm.purchaser.products.Find(p => p.type == Purchaser.GameProduct.ProdType.Fighter && p.index == 1).id;
            game.Do("click UI/MainMenu/endless_button", "wait 1", "click UI/FighterSelector/right_button", "wait 0.5");

            string bundle = Application.bundleIdentifier;
            try
            {
                // The store answers paid, but the bundle id is switched only for the click, so the
                // receipt names another app and fails verification.
                StoreStandIn.answerPaid = true;
                Application.bundleIdentifier = "com.other.game"; // a receipt paid by another app
                game.Do("click UI/FighterSelector/buyForMoney_button");
                Application.bundleIdentifier = bundle;
                game.Do("wait 0.5");
                Assert.True(game.Logged("[dialog] Purchase Error: Signature Verification Failed"));
                Assert.False(gm.IsFighterUnlocked(1));
                // The second click runs with the real bundle id and passes.
                game.Do("click UI/FighterSelector/buyForMoney_button", "wait 0.5");
            }
            finally
            {
                // Restored even when an assertion fails, so later tests see the defaults.
                StoreStandIn.answerPaid = false;
                Application.bundleIdentifier = bundle;
            }
            Assert.True(game.Logged("ProcessPurchase: PASS. Product: '" + id + "'"));
            Assert.True(gm.IsFighterUnlocked(1));
            Assert.False(gm.IsFighterUnlocked(2));
            Product product = Purchaser.m_StoreController.products.WithID(id);
            // The receipt is kept before the restart to check it offline afterwards.
            string receipt = product.receipt;
            game.Restart();
            Assert.True(GameManager.Instance.IsFighterUnlocked(1));

            // The validator for this bundle accepts the receipt. Another bundle id, an edited
            // product or transaction id, or a non-receipt string all throw IAPSecurityException.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
            Assert.Equal(id, validator.Validate(receipt).Single().productID);
            var other = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), "com.other.game");
            Assert.Throws<IAPSecurityException>(() => other.Validate(receipt));
            Assert.Throws<IAPSecurityException>(() => validator.Validate(receipt.Replace("fighter1", "fighter2")));
            Assert.Throws<IAPSecurityException>(() => validator.Validate(receipt.Replace(product.transactionID, "0123456789abcdef")));
            Assert.Throws<IAPSecurityException>(() => validator.Validate("not a receipt"));
        }
    }
}
