using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One tournament: five opponents in a row, first to 3 wins each. Both sides start a stage with
/// 3 lives; a stage is won when the opponent has none left.
/// </summary>
public class Tournament
{
    public const int OPPONENT_COUNT = 5;
    public const int LIFES = 3;

    public Fighter player { get; private set; }
    public Fighter[] opponents { get; private set; }
    public int currentStage { get; private set; }
    public int playerLifes { get; set; }
    public int currentOpponentLifes { get; set; }

    /// <summary>
    /// Only valid while currentStage is below opponents.Length.
    /// </summary>
    public Fighter currentOpponent
    {
        get { return opponents[currentStage]; }
    }

    /// <summary>
    /// A previous tournament of the same player hands down its lineup, so a retry faces the same
    /// five; otherwise five different fighters other than the player are drawn from the pool.
    /// </summary>
    public Tournament(Fighter player, Tournament previous)
    {
        this.player = player;
        if (previous != null && previous.player == player)
        {
            opponents = previous.opponents;
        }
        else
        {
            opponents = PickOpponents(player, GameManager.Instance.fighterPool);
        }
        currentStage = 0;
        playerLifes = LIFES;
        currentOpponentLifes = LIFES;
    }

    static Fighter[] PickOpponents(Fighter player, Fighter[] pool)
    {
        List<Fighter> choices = new List<Fighter>(System.Array.FindAll(pool, f => f != player));
        Fighter[] picked = new Fighter[Mathf.Min(OPPONENT_COUNT, choices.Count)];
        for (int i = 0; i < picked.Length; i++)
        {
            int index = Random.Range(0, choices.Count);
            picked[i] = choices[index];
            choices.RemoveAt(index);
        }
        return picked;
    }

    public void PlayerWin()
    {
        currentOpponentLifes = Mathf.Max(0, currentOpponentLifes - 1);
    }

    public void EnemyWin()
    {
        playerLifes = Mathf.Max(0, playerLifes - 1);
    }

    /// <summary>
    /// After the last stage currentStage equals opponents.Length, which ends the tournament.
    /// </summary>
    public void MoveToNextStage()
    {
        currentStage++;
        currentOpponentLifes = LIFES;
    }

    public void SetUI()
    {
        PlayScreen playScreen = GameManager.Instance.UI.playScreen;
        playScreen.playerLifes.SetLifes(playerLifes);
        playScreen.enemyLifes.SetLifes(currentOpponentLifes);
    }
}
