using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Boots the player at scene 0 with its own PlayerPrefs folder and drives it with the example's commands.
public class Game : IDisposable
{
    public readonly string dir = Path.Combine(Path.GetTempPath(), "flailtests", Guid.NewGuid().ToString("N"));
    public readonly List<string> log = new List<string>();

    public Game(bool net = true)
    {
        PlayerLoop.onLog += OnLog;
        Restart(net);
    }

    // A fresh launch of the app: the engine and the game's own statics start again.
    public void Restart(bool net = true)
    {
        GameManager.gameOverCount = GameManager.stageCount = 0;
        SetStatic(typeof(WinScreen), "continueByVideoCounter", 0);
        foreach (string name in new[] { "m_StoreController", "m_StoreExtensionProvider", "onProductPurchasedSucceed", "onProductPurchasedFailed" })
            SetStatic(typeof(Purchaser), name, null);
        Program.Start(dir, net);
        PlayerLoop.Run(2);
    }

    static void SetStatic(Type type, string name, object value)
    {
        type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);
    }

    void OnLog(string line, LogType type) { log.Add(line); }

    public Game Do(params string[] commands)
    {
        foreach (string c in commands) Program.Run(c);
        return this;
    }

    public string Screen() { return Program.Show(); }

    public bool Logged(string text) { return log.Exists(l => l.Contains(text)); }

    // The count-down shows 3, 2, 1 a second apart; the first is on screen now.
    public void CountsDown()
    {
        for (int i = 3; i > 0; i--)
        {
            Assert.Contains("countDown_text: \"" + i + "\"", Screen());
            if (i > 1) Do("wait 1");
        }
    }

    public void NoExceptions() { Assert.DoesNotContain(log, l => l.StartsWith("[exception]")); }

    public void Dispose()
    {
        PlayerLoop.onLog -= OnLog;
        PlayerLoop.Reset();
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }
}
