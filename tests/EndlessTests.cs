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
            game.NoExceptions();
        }
    }
}
