/*
 * Singleton that downloads review-prompt settings as JSON from url, caches the response in
 * PlayerPrefs, and answers whether a rating popup or review button should show.
 * FetchDataFromServer runs on Awake and whenever the app is paused. Each check parses the cached
 * JSON again. Pressing the rate button sets the is_app_rated flag and opens the store page, and
 * once that flag is set the checks return false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
/// <summary>
/// RATE US REST API INTEGRATION
/// -> Set Service Path
/// -> Re-Initialize On Android on App ReStart
/// -> Show Nag if Appropriate
/// -> Rate Us Button Handler
/// </summary>
public class RateUsRestController : MonoBehaviour
{
    public string url;
    public static RateUsRestController rateUsRestController;

    public string appBundleId;

    /// <summary>
    /// Raised after a successful download; the sender argument carries the boxed disable_ads value,
    /// not this controller.
    /// </summary>
    [HideInInspector]
    public event System.EventHandler onDownloadComplete;

    // Use this for initialization
    void Awake ()
    {
        // The first instance survives scene loads; any later one destroys its own GameObject and
        // returns before fetching.
        if (rateUsRestController == null) {
            rateUsRestController = this;
            DontDestroyOnLoad (gameObject);
        } else if (rateUsRestController != this) {
            Destroy (gameObject);
            return;
        }

        FetchDataFromServer ();
    }

    public static RateUsRestController SharedInstance ()
    {
        return rateUsRestController;
    }

    void Start ()
    {
    }


    /// <summary>
    /// To Show Nag Window set as auto popup
    /// </summary>
    public bool CanShowAutoPopup ()
    {
        if (IsConnectedToInternet () == false) {
            return false;
        }


        JSONNode rateUsNagData = GetNagData ();

        if (rateUsNagData != null) {
            // The popup uses write_review_auto_popup, while CanShowReviewButton reads
            // write_review_status.
            bool shouldDisplayAutoPopup = rateUsNagData ["write_review_auto_popup"].AsBool;

            if (shouldDisplayAutoPopup && PlayerPrefs.GetInt ("is_app_rated", 0) == 0) {
                return true;
            }
        }

        return false;

    }

    public bool CanShowReviewButton ()
    {
        if (IsConnectedToInternet () == false) {
            return false;
        }

        JSONNode rateUsNagData = GetNagData ();

        if (rateUsNagData != null) {
            bool shouldDisplayAutoPopup = rateUsNagData ["write_review_status"].AsBool;

            if (shouldDisplayAutoPopup && PlayerPrefs.GetInt ("is_app_rated", 0) == 0) {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// Updates the Nag data by getting from the Server
    /// </summary>
    public void FetchDataFromServer ()
    {

        if (IsConnectedToInternet () == false) {
            return;
        }

        // No request is made after the user has rated.
        if (PlayerPrefs.GetInt ("is_app_rated", 0) == 1) {
            return;
        }

        WWW www = new WWW (url);
        StartCoroutine (SendRequest (www));
    }


    private IEnumerator SendRequest (WWW www)
    {
        yield return www;
        // check for errors
        if (www.error == null) {
            // Only a response without error replaces the cached data; on failure the previous
            // cache stays in use.
            SaveData (www.text);
            if (onDownloadComplete != null) {
                onDownloadComplete (GetNagData () ["disable_ads"].AsBool, new EventArgs ());
            }
        }
    }


    public void SaveData (string data)
    {
        PlayerPrefs.SetString ("rateus_rest_data", data);
        PlayerPrefs.Save ();
    }

    public JSONNode GetNagData ()
    {
        // Read and parsed again on every call, so each check sees the latest saved response.
        string json = PlayerPrefs.GetString ("rateus_rest_data");//e.g {"nag_response":{"title":"new data","message":"this is the new message from server"}}
        JSONNode jsonNode = null;
        if (json != null) {
            jsonNode = JSONNode.Parse (json);
        }

        return jsonNode;
    }

    public bool IsConnectedToInternet ()
    {
        bool connected = false;
        // Only carrier data or local area network reachability counts as connected.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
            connected = true;
        }
        return connected;

    }

    public void OnApplicationPause (bool flag)
    {
        if (flag) {
            // A true flag means the app is going to the background, so data is fetched again on
            // each pause.
            FetchDataFromServer ();//re Initilize in Android since runs in background just once by default
        }

    }

    public void OnRateButtonClick ()
    {
        // The flag is saved before the store opens, so from then on both checks return false and
        // no more fetches happen.
        PlayerPrefs.SetInt ("is_app_rated", 1);
        PlayerPrefs.Save ();
        Application.OpenURL ("market://details?id=" + appBundleId);
    }

    void OnDestroy ()
    {
        if (rateUsRestController == this)
            rateUsRestController = null;
    }


}
