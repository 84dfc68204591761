/*
 * Starts the Heyzap SDK once, keeps a single instance across scene loads, and shows interstitial,
 * rewarded-video and banner ads. The show methods check whether an ad is available and store a
 * completion callback. They then either show the ad or fetch a new one. The SDK display listeners
 * registered in Awake clear the running flag and invoke the stored callback, and for rewarded
 * video they route the reward by rewardTag. When the app pauses, adsRunning is copied into
 * videoPlaying, so SubSequentBootup skips its interstitial once after an ad was up. Banners and
 * bootup interstitials are suppressed when the "removeads" pref is non-zero.
 */
using UnityEngine;
using SimpleJSON;
using System;
using Heyzap;

/**
 * AdsService : Used to play ad videos
 * */
public class AdsService : MonoBehaviour {
	/// <summary>
	/// The instance that first ran Awake. SharedInstance returns it, and it is null until some
	/// AdsService has awoken.
	/// </summary>
	private static AdsService adsController;
	private bool bootup;
	private bool adsRunning;
	private bool videoPlaying;
	private System.Action interstitialDelegate;
	private System.Action videoDelegate;

	public bool PauseGameForAds { get; set; }

	public static AdsService SharedInstance() {
		return adsController;
	}

	/// <summary>
	/// Only the first instance starts the SDK and registers listeners. Later copies destroy their
	/// GameObject and return early, so the listeners are never registered twice.
	/// </summary>
	void Awake() {
		//if AdsService doesnt exist, create it
		if(adsController==null){
			adsController=this;
			DontDestroyOnLoad (gameObject);

			HeyzapAds.Start ("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);

			HZInterstitialAd.AdDisplayListener interstitialListener = delegate(string state, string tag)
			{
				switch(state) {
					case "show":
						// Ad showed.
						break;
					// When an interstitial closes, this clears the running flag and runs the
					// callback stored by ShowInterstitialWithBackup. It then fetches the next ad,
					// so IsAvailable can be true on the next call.
					case "hide":
						SetAdsRunning(false);
						if (interstitialDelegate != null) {
							interstitialDelegate();
						}
						HZInterstitialAd.Fetch();
						break;
					case "failed":
						// Ad failed to show.
						break;
					case "available":
						// Ad finished loading.
						break;
					case "fetch_failed":
						// Ad failed to load.
						break;
					case "audio_starting":
						// Ad is audible. Pausing background audio.
						break;
					case "audio_finished":
						// Ad is no longer audible.
						break;
				}
			};
			//whenever we display the ad and its hidden, we get this
			HZIncentivizedAd.AdDisplayListener incentivizedListener = delegate(string state, string tag)
			{
				switch(state){
					// The reward goes by the rewardTag that PlayVideoWithBackup stored. Both
					// selectors are looked up on every completion, but only the one matching the
					// tag is called, and any other tag grants nothing here.
					case "incentivized_result_complete":
						SetAdsRunning(false);
						FighterSelector fightSelect = FindObjectOfType(typeof(FighterSelector)) as FighterSelector;
						WeaponSelector weaponSelect = FindObjectOfType(typeof(WeaponSelector)) as WeaponSelector;
						if(rewardTag == FIGHTER_REWARD) {
							fightSelect.OnVideoDone();
						}else if(rewardTag == WEAPON_REWARD) {
							weaponSelect.OnVideoDone();
						}else if(rewardTag == CONTINUE_ENDLESS) {
							GameManager.Instance.OnVideoEndlessContinue();
						}
						// The stored video callback runs after the tag-based reward, whatever the
						// tag was.
						if(videoDelegate != null) {
							videoDelegate();
						}
						break;
					// An unfinished video only clears the running flag. It grants no reward and
					// does not invoke the video callback.
					case "incentivized_result_incomplete":
						SetAdsRunning(false);
						break;
				}
			};

			HZInterstitialAd.SetDisplayListener(interstitialListener);
			HZIncentivizedAd.SetDisplayListener(incentivizedListener);

			// Both ad types are fetched at startup so the first show request can find an ad ready.
			HZInterstitialAd.Fetch();
			HZIncentivizedAd.Fetch();
		}else if (adsController != this) {
			Destroy(gameObject);
			return;
		}
		bootup = true;
	}

	// Use this for initialization
	void Start () {
		JSONNode jsonList=null;

		RateUsRestController api = RateUsRestController.SharedInstance();
		if (api) {
			api.onDownloadComplete += ReloadAdConfig;
			jsonList = api.GetNagData();
		}
		ShowAdmobBannerAtBottom ();


	}

	void OnEnable() {
	}

	void OnDisable() {
	}

	//play ad video asynchronosly

	public bool PlayVideoWithBackup(string location, bool incentivized, System.Action videoDelegate = null) {
		
		// Returns whether a rewarded video was shown. The callback is stored even when nothing is
		// shown, replacing any earlier one, while location becomes rewardTag only when the ad is
		// shown. When no ad is available, the user gets a dialog and a new fetch starts.
		bool hasShown = HZIncentivizedAd.IsAvailable ();
		this.videoDelegate = videoDelegate;
		if (hasShown) {
			rewardTag = location;
			HZIncentivizedAd.Show ();
		}
		else {
			DialogManager.Instance.SetLabel("Ok", "Ok", "Ok");
			DialogManager.Instance.ShowSubmitDialog ("Video is not available at this moment. Please try again later!", (r) => {});
			HZIncentivizedAd.Fetch();
		}

		// The running flag is true only while a shown ad has not yet reported hide or a result.
		SetAdsRunning(hasShown);

		return hasShown;
	}

	public bool ShowInterstitialWithBackup(string location, System.Action interstitialDelegate = null){

		// Unlike the video path, an unavailable interstitial gives no dialog and only triggers a
		// fetch.
		bool hasShown = HZInterstitialAd.IsAvailable ();
		this.interstitialDelegate = interstitialDelegate;
		if (hasShown) {
			HZInterstitialAd.Show ();
		}
		else {
			HZInterstitialAd.Fetch();
		}
		
		SetAdsRunning(hasShown);

		return hasShown;
	}

	public void ShowAdmobBannerAtTop(){
		// The pref defaults to 0 when unset, so banners show until "removeads" is stored as
		// non-zero.
		if (PlayerPrefs.GetInt ("removeads", 0) == 0) {
			HZBannerShowOptions options = new HZBannerShowOptions ();
			options.Position = "top";
			HZBannerAd.ShowWithOptions (options);
		}
	}

	public void ShowAdmobBannerAtBottom(){
		if (PlayerPrefs.GetInt ("removeads", 0) == 0) {
			HZBannerShowOptions options = new HZBannerShowOptions ();
			options.Position = "bottom";
			HZBannerAd.ShowWithOptions (options);
		}

	}

	public void DestroyBanner(){
		HZBannerAd.Destroy ();
	}

	public void HideBanner(){
		HZBannerAd.Hide ();
	}

	public void ShowBanner(){
		if (PlayerPrefs.GetInt ("removeads", 0) == 0) {
			HZBannerShowOptions options = new HZBannerShowOptions ();
			options.Position = "bottom";
			HZBannerAd.ShowWithOptions (options);
		}
	}

	private void UnlockOnAdComplete(string location){
		try{
		}catch(Exception e) {
			DialogManager.Instance.SetLabel("Ok", "Cancel", "Close");
			DialogManager.Instance.ShowSelectDialog ("Exception" + e.ToString (), (r) => {});
		}
	}

	/// <summary>
	/// On pause, videoPlaying records whether an ad was running at that moment. On resume it stays
	/// set until SubSequentBootup reads and clears it.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus){
		if (pauseStatus) {
			PauseAudio();
			videoPlaying = adsRunning;
		} else {
			ResumeAudio ();
		}
	}

	/// <summary>
	/// Shows a bootup interstitial unless "removeads" is set, the nag data has disable_ads true, or
	/// the last pause happened during an ad. Missing controller or nag data counts as ads allowed.
	/// videoPlaying is cleared either way, so only one bootup is skipped.
	/// </summary>
	public void SubSequentBootup(string msg){

		RateUsRestController api = RateUsRestController.SharedInstance ();

		JSONNode jsonList = api ? api.GetNagData () : null;
		if (PlayerPrefs.GetInt ("removeads", 0) == 0) {
			if (jsonList == null || !jsonList ["disable_ads"].AsBool) {
				if (!videoPlaying) {
					ShowInterstitialWithBackup ("SoftBootup", null);
				}
			}
		}
		videoPlaying = false;
	}

	private bool IsAdsRunning(){
		return adsRunning;
	}

	private void SetAdsRunning(bool adsRunning){
		this.adsRunning = adsRunning;
	}
		
	void OnDestroy(){
	}

	public void PauseAudio(){
	}
	
	public void ResumeAudio(){
	}

	public bool IsInternetConnected(){
		bool isInternetUp=false;
		// Only LAN or carrier reachability counts as connected. NotReachable gives false.
		if((Application.internetReachability==NetworkReachability.ReachableViaLocalAreaNetwork) ||
		   (Application.internetReachability==NetworkReachability.ReachableViaCarrierDataNetwork)){
			isInternetUp=true;
		}
		return isInternetUp;
	}

	public void ReloadAdConfig(object obj, EventArgs args){
		bool downloaded = false;
		// The sender doubles as the download result. Anything that is not a boxed bool counts as
		// not downloaded.
		if (obj is bool) {
			downloaded = (bool)obj;
		}
		if (downloaded) {
		}
	}

	/// <summary>
	/// Set only when a rewarded video is actually shown, and compared with the three constants
	/// below by string value.
	/// </summary>
	public string rewardTag;

	public static string WEAPON_REWARD = "WEAPON_REWARD";
	public static string FIGHTER_REWARD = "FIGHTER_REWARD";
	public static string CONTINUE_ENDLESS = "CONTINUE_ENDLESS";

}
