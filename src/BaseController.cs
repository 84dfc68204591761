/*
 * Base class for ad controllers. It declares the ad lifecycle events with protected raisers for
 * subclasses, and a virtual video API whose defaults show nothing. Callers can subscribe to the
 * events and call the API on any subclass, and each subclass overrides the methods it supports.
 */
using UnityEngine;

public class BaseController : MonoBehaviour {
	/// <summary>
	/// Ad placement name kept for subclasses.
	/// </summary>
	protected string location;

	/**
	 * video events
	 * */
	#region video events
	public event OnClearStaticQueueEvent OnClearStaticQueue;
	public event OnProcessStaticQueueEvent OnProcessStaticQueue;
	public event OnClearVideoQueueEvent OnClearVideoQueue;
	public event OnProcessVideoQueueEvent OnProcessVideoQueue;
	public event OnAdCompleteEvent OnAdComplete;
	public event OnAdOpeningEvent OnAdOpening;

	/**
	 * video event handler methods
	 * */
	protected void CallOnClearStaticQueue(string location){
		// Each raiser checks for subscribers first, so raising an event nobody listens to does
		// nothing.
		if (OnClearStaticQueue != null){
			OnClearStaticQueue(location);
		}
	}
		
	protected void CallOnProcessStaticQueue(string location){
		if (OnProcessStaticQueue != null){
			OnProcessStaticQueue(location);
		}
	}

	protected void CallOnClearVideoQueue(string location){
		if (OnClearVideoQueue != null){
			OnClearVideoQueue(location);
		}
	}
	
	/// <summary>
	/// Forwards the incentivized flag along with the location, unlike the other raisers.
	/// </summary>
	protected void CallOnProcessVideoQueue(string location, bool incentivized){
		if (OnProcessVideoQueue != null){
			OnProcessVideoQueue(location, incentivized);
		}
	}

	protected void CallOnAdComplete(string location){
		if (OnAdComplete != null){
			OnAdComplete(location);
		}
	}
	
	protected void CallOnAdOpening(string location){
		if (OnAdOpening != null){
			OnAdOpening(location);
		}
	}
	#endregion

	#region virtual video API
	public delegate void OnClearStaticQueueEvent(string location);
	public delegate void OnProcessStaticQueueEvent(string location);
	public delegate void OnClearVideoQueueEvent(string location);
	public delegate void OnProcessVideoQueueEvent(string location, bool incentivized);
	public delegate void OnAdCompleteEvent(string location);
	public delegate void OnAdOpeningEvent(string location);

	/// <summary>
	/// Returning false means nothing was shown. Subclasses override these to report a real result.
	/// </summary>
	public virtual bool PlayVideoWithBackup(string location, bool incentivized){
		return false;
	}
	public virtual bool ShowStaticInterstitialWithBackup(string location){
		return false;
	}
	public virtual bool PlayVideo(string location){
		return false;
	}
	public virtual bool ShowStaticInterstitial(string location){
		return false;
	}
	/// <summary>
	/// The caching defaults do nothing.
	/// </summary>
	public virtual void CacheVideo(string location){
	}
	public virtual void CacheStaticInterstitial(string location){
	}
	#endregion
}
