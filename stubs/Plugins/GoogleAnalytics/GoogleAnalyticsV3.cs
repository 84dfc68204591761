// Stands in for the Google Analytics plugin (GoogleAnalyticsV3 and its EventHitBuilder): each hit is logged, none is sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    private bool disposed;

    public void LogScreen(string title)
    {
        if (!disposed)
            Debug.Log("[analytics] screen " + title);
    }

    public void LogEvent(EventHitBuilder builder)
    {
        if (!disposed)
            Debug.Log("[analytics] event " + builder.category + " / " + builder.action + " / " + builder.label);
    }

    // Ends the session: later hits are dropped.
    public void Dispose()
    {
        disposed = true;
    }
}

public class EventHitBuilder
{
    internal string category, action, label;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
    public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
}
