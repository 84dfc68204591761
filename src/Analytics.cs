/*
 * Keeps one persistent analytics object that owns a GoogleAnalyticsV3 tracker, and exposes static
 * helpers that forward screen views and events to it.
 */
using UnityEngine;

public class Analytics : MonoBehaviour
{

    public GoogleAnalyticsV3 googleAnalytics;
	public static Analytics analytics;

    // Use this for initialization
    void Awake()
    {
		if (analytics == null) {
			analytics = this;
			// Keeps the tracker alive across scene loads.
			DontDestroyOnLoad (analytics);
		} else if (analytics != this) {
			Destroy (gameObject);
		}
    }
    void Start()
    {
    }

    void OnDestroy()
    {
        // A destroyed duplicate leaves the kept instance and its tracker alone.
        if (analytics != this) return;
        googleAnalytics.Dispose();
		analytics = null;
    }

	public static void LogScreen(string screen)
    {
		// The static helpers use analytics directly, which is null before the first Awake and
		// after the kept instance is destroyed.
		analytics.googleAnalytics.LogScreen(screen);
    }

	public static void LogEvent (string category, string action, string label)
    {
		// Sends a single event hit built from category, action and label.
		analytics.googleAnalytics.LogEvent(
            new EventHitBuilder()
            .SetEventCategory(category)
            .SetEventAction(action)
            .SetEventLabel(label)
        );
    }
}
