// Stands in for the native dialog plugin (DialogManager): each dialog is logged for the person to read. Every
// caller's callback ignores the answer, so none is given (a dialog waits for its person).
using System;
using UnityEngine;

public class DialogManager
{
    private static DialogManager instance;
    private string decide = "Yes", cancel = "No", close = "Close";

    public static DialogManager Instance {
        get { return instance ?? (instance = new DialogManager()); }
    }

    public void SetLabel(string decide, string cancel, string close)
    {
        this.decide = decide;
        this.cancel = cancel;
        this.close = close;
    }

    public void ShowSubmitDialog(string message, Action<bool> callback)
    {
        Show(null, message, close);
    }

    public void ShowSubmitDialog(string title, string message, Action<bool> callback)
    {
        Show(title, message, close);
    }

    public void ShowSelectDialog(string message, Action<bool> callback)
    {
        Show(null, message, decide + " | " + cancel);
    }

    private static void Show(string title, string message, string buttons)
    {
        Debug.Log("[dialog] " + (string.IsNullOrEmpty(title) ? "" : title + ": ") + message + " [" + buttons + "]");
    }
}
