/*
 * Shows the mean of per-frame FPS values over each updateInterval of unscaled time. The static fps
 * reports the last value of the most recently awakened instance.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FpsMeter : MonoBehaviour {
	
	
	public float updateInterval = 0.5f;
	
	private Text fpsText;
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private float _fps;

	private static FpsMeter _instance;
	
	void Awake ()
	{
		_instance = this;
		fpsText = GetComponent<Text>();
	}

	public static float fps { get { return (_instance == null) ? 0f : _instance._fps; } }
	
	void Update()
	{
		timeleft -= Time.unscaledDeltaTime;
		// Example: 25 frames of 0.02 s each sum to 1250, giving 50 FPS after a 0.5 s interval.
		accum += 1.0f/Time.unscaledDeltaTime;
		++frames;
		
		if( timeleft <= 0.0 )
		{
			 _fps = accum/frames;
			if (fpsText)
			{
				fpsText.text = _fps.ToString();
			}
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
