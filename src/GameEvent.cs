/*
 * Wraps a parameterless event whose listeners are added, removed and invoked in subscription
 * order. Raising it with no listeners does nothing.
 */
using UnityEngine;

public sealed class GameEvent {

    event System.Action _event;

    public void AddListener(System.Action action)
    {
        this._event += action;
    }

    public void RemoveListener(System.Action action)
    {
        this._event -= action;
    }

    public void RemoveAllListeners(System.Action action)
    {
        this._event = null;
    }

    public void RaiseEvent()
    {
        if (this._event != null)
        {
            this._event();
        }
    }
}
