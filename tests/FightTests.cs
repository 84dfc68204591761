/*
 * Checks the fight itself; each test starts from StartEndless, which clicks Endless and then
 * Fight. Buttons are pressed with down/up commands and blows are dealt with hit. Results are read
 * through the GameManager singleton, the screen text and the log. The tests cover movement,
 * swings, the wall pusher, the AI's approach, a scared AI, the game-over screen's continue, retry,
 * review and ad paths, a draw, and a miss.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class FightTests
{
    const string Play = "UI/PlayScreen/";

    static GameManager Gm { get { return GameManager.Instance; } }

    static Game StartEndless()
    {
        var game = new Game();
        game.Do("click UI/MainMenu/endless_button", "wait 1", "click UI/FighterSelector/Fight_Button", "wait 2");
        return game;
    }

    [Fact]
    public void ButtonsMoveAndSwingAiClosesInAndAttacksPusherAndSparks()
    {
        using (var game = StartEndless())
        {
            // The second AudioSource on the GameManager is taken as the effects source, so this
            // depends on component order. With the stub, isPlaying stays false until a clip is
            // started on it.
            AudioSource effects = Gm.GetComponents<AudioSource>()[1];
            Assert.False(effects.isPlaying);
            game.Do("down " + Play + "hit_button", "up " + Play + "hit_button");
            Assert.True(Gm.player.attacking);
            Assert.True(effects.isPlaying);

            game.Do("hit player Enviroment/ground 6");
            // The stub's particleCount counts what was emitted in the last 5 s. Exactly 6, the
            // number in the hit command, means that nothing else was emitted in that time.
            Assert.Equal(6, PlayerLoop.Find("GameManager/spark").GetComponent<ParticleSystem>().particleCount);

            float x = Gm.player.position.x, enemyX = Gm.enemy.position.x;
            game.Do("down " + Play + "right_button", "wait 1", "up " + Play + "right_button");
            // Holding right for 1 s must move the player between 0.5 and 0.7 units.
            Assert.InRange(Gm.player.position.x - x, 0.5f, 0.7f);

            // Held against the left wall, the pusher keeps shoving the fighter back.
            game.Do("down " + Play + "left_button", "wait 8");
            Assert.True(Gm.enviroment.pusherLeft.GetBool("push"));
            // After 8 s held left, the player must stay between 0.3 and 1 unit to the right of the
            // left wall.
            Assert.InRange(Gm.player.position.x, Gm.enviroment.wallLeft.position.x + 0.3f, Gm.enviroment.wallLeft.position.x + 1f);
            game.Do("up " + Play + "left_button");

            // Polls every 0.25 s, up to 60 times or 15 s in all, and stops as soon as the enemy
            // attacks. By then the enemy must be more than 5 units left of its start.
            bool attacked = false;
            for (int i = 0; i < 60 && !attacked; i++)
            {
                game.Do("wait 0.25");
                attacked = Gm.enemy.attacking;
            }
            Assert.True(attacked);
            Assert.True(Gm.enemy.position.x < enemyX - 5);
            game.NoExceptions();
        }
    }

    [Fact]
    public void ScaredAiHoldsWhileThePlayerStandsAndBacksOffAsHeComes()
    {
        using (var game = StartEndless())
        {
            // Every enemy behaviour in the database is set to Scared before the reference position
            // is taken 0.5 s later.
            foreach (EnemyBehaviour b in Gm.database.enemyBehaviours)
                b.mood = EnemyBehaviour.Mood.Scared;
            game.Do("wait 0.5");
            float x = Gm.enemy.body.position.x;
            game.Do("wait 1");
            Assert.InRange(Gm.enemy.body.position.x, x - 0.1f, x + 0.1f);
            // The right button is left held; Dispose resets the player loop afterwards.
            game.Do("down " + Play + "right_button", "wait 1");
            Assert.True(Gm.enemy.body.position.x > x + 0.2f);
            game.NoExceptions();
        }
    }

    [Fact]
    public void GameOverContinueByVideoRetryReviewMenuAndAds()
    {
        using (var game = StartEndless())
        {
            // The log accumulates for the whole Game, so this counts every interstitial since the
            // start.
            System.Func<int> interstitials = () => game.log.FindAll(l => l.Contains("[ads] interstitial shown")).Count;
            game.Do("hit player head 8", "wait 3", "hit enemy head 8", "wait 3");
            Assert.True(game.Logged("[social] score 1 reported"));
            string enemy = Gm.enemy.name;
            game.Do("click UI/WinScreen/video_button", "wait 0.5");
            Assert.True(game.Logged("[ads] rewarded video shown"));
            // After the rewarded video the count-down shows 3, 2, 1, and play then resumes with
            // score 1 kept and a new enemy.
            game.CountsDown();
            game.Do("wait 1.5");
            Assert.Contains("PlayScreen/score_text: \"SCORE : 1\"", game.Screen());
            Assert.NotEqual(enemy, Gm.enemy.name);

            game.Do("hit enemy head 8", "wait 3", "click UI/WinScreen/retry_button", "wait 1");
            Assert.Contains("PlayScreen/score_text: \"SCORE : 0\"", game.Screen());

            game.Do("hit enemy head 8", "wait 3");
            Assert.Contains("WinScreen/review_button/txt: \"WRITE A REVIEW\"", game.Screen());
            game.Do("click UI/WinScreen/review_button");
            Assert.True(game.Logged("[url] market://details?id="));

            // The order checked is none at this game over, one on going back to the menu, one at
            // the next run's game over, and none more on the menu after that.
            game.Do("click UI/WinScreen/retry_button", "wait 1", "hit enemy head 8", "wait 3");
            Assert.Equal(0, interstitials());
            game.Do("click UI/WinScreen/menu_button", "wait 2");
            Assert.Contains("[MainMenu]", game.Screen());
            Assert.Equal(1, interstitials());

            game.Do("click UI/MainMenu/endless_button", "wait 1", "click UI/FighterSelector/Fight_Button", "wait 2",
                "hit enemy head 8", "wait 3");
            Assert.Contains("[WinScreen]", game.Screen());
            Assert.Equal(2, interstitials());
            game.Do("click UI/WinScreen/menu_button", "wait 2");
            Assert.Contains("[MainMenu]", game.Screen());
            Assert.Equal(2, interstitials());
            game.NoExceptions();
        }
    }

    [Fact]
    public void BothFallingWithinConfirmTimeIsDrawAndRoundRestarts()
    {
        using (var game = StartEndless())
        {
            string enemy = Gm.enemy.name;
            // With missChance 0 and blows 0.3 s apart, the result is a DRAW with both fighters
            // dead. After 3 s the round restarts with the same enemy and score 0.
            Gm.enemy.missChance = 0;
            game.Do("hit player head 8", "wait 0.3", "hit enemy head 8", "wait 0.3");
            Assert.Contains("message_text: \"DRAW\"", game.Screen());
            Assert.True(Gm.player.dead && Gm.enemy.dead);
            game.Do("wait 3");
            Assert.DoesNotContain("DRAW", game.Screen());
            Assert.False(Gm.player.dead || Gm.enemy.dead);
            Assert.Equal(enemy, Gm.enemy.name);
            Assert.Equal(0, Gm.currentEndlessScore);
            game.NoExceptions();
        }
    }

    [Fact]
    public void DeadFightersFlailThatMissesMeetsNoOne()
    {
        using (var game = StartEndless())
        {
            // The same commands as in the draw test, but with missChance 1, give a win and leave
            // the player alive.
            Gm.enemy.missChance = 1;
            game.Do("hit player head 8", "wait 0.3", "hit enemy head 8", "wait 0.3");
            Assert.Contains("YOU WIN", game.Screen());
            Assert.False(Gm.player.dead);
            game.NoExceptions();
        }
    }
}
