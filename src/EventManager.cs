/*
 * Holds three shared match-outcome events. Each is null until Init creates it, so Init must run
 * before any subscription or raise.
 */
using UnityEngine;

public static class EventManager
{
    public static GameEvent onPlayerKilled { get; private set; }
    public static GameEvent onEnemyKilled { get; private set; }
    public static GameEvent onDraw { get; private set; }

    public static void Init()
    {
        onPlayerKilled = new GameEvent();
        onEnemyKilled = new GameEvent();
        onDraw = new GameEvent();
    }

}
