/*
 * Holds the game's shared state in static members: the active mode and its per-mode scores, the
 * selected character, purchase and unlock flags, and per-round gameplay values. Purchase and
 * character flags are read from and written to PlayerPrefs on every access, and each setter saves
 * at once, so they persist across sessions. The all-in purchase flag feeds into BoughtSUVs and
 * IsUnlockedCharacter. When the component starts, it resets the mode and character and calls Init,
 * which clears the round counters and rolls random bomb and wind values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SimpleJSON;

public class GameInformation : MonoBehaviour {
	public static bool _GamePurchasing = false;
	// In-App purchase Product ID
	public const string InappUnlockAllEverythingID   		= "com.budythrow.allcharacters";
	public const string InappRemovedAds                     = "com.budythrow.removeads";
	public const string InappUnlockBombModeID        		= "com.budythrow.bombmode";
	public const string InappUnlockBounceModeID      		= "com.budythrow.bouncemode";
	public const string InappUnlockCharacter1               = "com.budythrow.character1";
	public const string InappUnlockCharacter2               = "com.budythrow.character2";
	public const string InappUnlockCharacter3               = "com.budythrow.character3";
	public const string InappUnlockCharacter4               = "com.budythrow.character4";
	public const string InappUnlockCharacter5               = "com.budythrow.character5";
	public const string InappUnlockCharacter6               = "com.budythrow.character6";
	public const string InappUnlockCharacter7               = "com.budythrow.character7";
	public const string InappUnlockCharacter8               = "com.budythrow.character8";
	public const string InappUnlockCharacter9               = "com.budythrow.character9";
	public const string InappUnlockCharacter10              = "com.budythrow.character10";
	public const string InappUnlockCharacter11              = "com.budythrow.character111";

	public const string AppID = "YOUR_APP_STORE_ID";
	public const string FlurryID = "YOUR_FLURRY_API_KEY";
	public const string VungleID = "YOUR_VUNGLE_APP_ID";
	public const string VungleAppID = "YOUR_VUNGLE_APP_ID";
	public const string VungleApiID = "YOUR_VUNGLE_APP_ID";

	// Leaderboard ID
	public const string LeaderboardTotalCoinsModeID = "com.buddythrow.topscoretotalcoinsleaderboard";
	public const string LeaderboardTopScoreModeID = "com.buddythrow.topscoretopscoreleaderboard";

	public const string AdmobIphoneID = "YOUR_ADMOB_AD_UNIT_ID";
	public const string AdmobIpadID = "YOUR_ADMOB_AD_UNIT_ID";
	public const string RateURL = "https://itunes.apple.com/us/app/great-epic-street-fight/idYOUR_APP_STORE_ID?ls=1&mt=8";

	#region GameMode Relate
	/// <summary>
	/// Scores for each mode; the Score property reads and writes only the one that matches
	/// GameMode.
	/// </summary>
	public static int g_nScoreWind = 0;
	public static int g_nScoreBomb = 0;
	public static int g_nScoreBounce = 0;
	public static int g_nTotalCoins = 0;
	public static int g_nTimesGameOver = 0;
	/// <summary>
	/// Init sets this back to 1 at the start of every round.
	/// </summary>
	public static int g_nRevivalTimes = 1;
    /// <summary>
    /// Only the values 0, 1 and 2 map to a score field in Score; other values are stored but have
    /// no score.
    /// </summary>
    static int _GameMode = 0;
    public static int GameMode 
    {
        get { return _GameMode; }
        set 
        {
            _GameMode = value;
        }
    }
    public static int Score
    {
        get 
        {
            // 0 maps to g_nScoreWind, 1 to g_nScoreBomb and 2 to g_nScoreBounce. Any other mode
            // returns -1 here, and the setter below ignores the write.
            if (GameMode == 0)
                return g_nScoreWind;
            else if (GameMode == 1)
                return g_nScoreBomb;
            else if (GameMode == 2)
                return g_nScoreBounce;
            return -1;
        }
        set 
        {
            if (GameMode == 0)
                g_nScoreWind = value;
            else if (GameMode == 1)
                g_nScoreBomb = value;
            else if (GameMode == 2)
                g_nScoreBounce = value;
        }
    }

	#endregion

	#region Bomb Mode
	public static int g_nBombInfor = 0;

	#endregion

	#region Character Selection
	static int _selectedCharacter = 0;
    public static int SelectedCharacter 
    {
        get
        {
            return _selectedCharacter;
        }
        set
        {

            // Out-of-range input wraps back into 0..11. For example, -1 becomes 12 - 1 = 11, and
            // 12 becomes 12 - 12 = 0.
            if( value  < 0 || value >= 12 )
            {
				value = 12 - Mathf.Abs(value);
            }

            _selectedCharacter = value;
        }
    }
	public const string STR_UNLOCKED_CHARACTER = "UnlockCharacter_XXX";

	#endregion

	#region JSON data
	/// <summary>
	/// Stores the raw string under the "jsondata" key and saves it immediately. LoadNagData reads
	/// the same key back.
	/// </summary>
	public static void SaveNagData(string data) {
		PlayerPrefs.SetString ("jsondata", data);
		PlayerPrefs.Save ();
	}
	public static JSONNode LoadNagData() {
		string data = PlayerPrefs.GetString ("jsondata");
		JSONNode storevalue = null;
		// The parse is skipped only when the stored string is null; otherwise SimpleJSON parses
		// whatever text is stored.
		if (data != null) {
			storevalue = JSONNode.Parse (data);
		}
		return storevalue;
	}
	public static Dictionary<string, object> nagdictionary = new Dictionary<string, object>{};
	#endregion

	#region IAP
	/// <summary>
	/// True if its own key holds a positive value; otherwise the getter falls through to
	/// BoughtEverything, so the all-in purchase also counts. Setting this to false does not clear
	/// BoughtEverything, so the getter can still return true.
	/// </summary>
	public static bool BoughtSUVs
	{
		get
		{
            int unlocked = PlayerPrefs.GetInt("BoughtSUVs");
            if (unlocked > 0) 
            {
                return true;
            }
            return BoughtEverything;
        }
        set 
        {
            if (value) 
            {
                PlayerPrefs.SetInt("BoughtSUVs", 1);
            }
            else
            {
                PlayerPrefs.SetInt("BoughtSUVs", 0);
            }
            PlayerPrefs.Save();
        }
	}

	/// <summary>
	/// A missing key reads as 0 through GetInt's default, so the value is false until it has been
	/// set.
	/// </summary>
	public static bool BoughtEverything
	{
		get
		{
            int unlocked = PlayerPrefs.GetInt("BoughtEverything");
            if (unlocked > 0) 
            {
                return true;
            }
            return false;
        }
        set 
        {
            if (value) 
            {
                PlayerPrefs.SetInt("BoughtEverything", 1);
            }
            else
            {
                PlayerPrefs.SetInt("BoughtEverything", 0);
            }
            PlayerPrefs.Save();
        }
	}

	/// <summary>
	/// Works like BoughtEverything, stored under its own key, with no fallback to the all-in
	/// purchase.
	/// </summary>
	public static bool BoughtBombMode
	{
		get
		{
            int unlocked = PlayerPrefs.GetInt("BoughtBombMode");
            if (unlocked > 0) 
            {
                return true;
            }
            return false;
        }
        set 
        {
            if (value) 
            {
                PlayerPrefs.SetInt("BoughtBombMode", 1);
            }
            else
            {
                PlayerPrefs.SetInt("BoughtBombMode", 0);
            }
            PlayerPrefs.Save();
        }
	}

	/// <summary>
	/// Same pattern as BoughtBombMode, stored under the "BoughtBounceMode" key.
	/// </summary>
	public static bool BoughtBounceMode
	{
		get
		{
            int unlocked = PlayerPrefs.GetInt("BoughtBounceMode");
            if (unlocked > 0) 
            {
                return true;
            }
            return false;
        }
        set 
        {
            if (value) 
            {
                PlayerPrefs.SetInt("BoughtBounceMode", 1);
            }
            else
            {
                PlayerPrefs.SetInt("BoughtBounceMode", 0);
            }
            PlayerPrefs.Save();
        }
	}
	#endregion

	#region Character Relate
    /// <summary>
    /// Wrappers for characters 1 to 11 that pass straight to IsBoughtCharacter and UnlockCharacter.
    /// Character 0 needs no wrapper because both checks return true for it.
    /// </summary>
    public static bool BoughtCharacter1
    {
        get { return IsBoughtCharacter(1); }
        set { UnlockCharacter(1, value); }
    }
    public static bool BoughtCharacter2
    {
        get { return IsBoughtCharacter(2); }
        set { UnlockCharacter(2, value); }
    }
    public static bool BoughtCharacter3
    {
        get { return IsBoughtCharacter(3); }
        set { UnlockCharacter(3, value); }
    }
    public static bool BoughtCharacter4
    {
        get { return IsBoughtCharacter(4); }
        set { UnlockCharacter(4, value); }
    }
    public static bool BoughtCharacter5
    {
        get { return IsBoughtCharacter(5); }
        set { UnlockCharacter(5, value); }
    }
    public static bool BoughtCharacter6
    {
        get { return IsBoughtCharacter(6); }
        set { UnlockCharacter(6, value); }
    }
    public static bool BoughtCharacter7
    {
        get { return IsBoughtCharacter(7); }
        set { UnlockCharacter(7, value); }
    }
    public static bool BoughtCharacter8
    {
        get { return IsBoughtCharacter(8); }
        set { UnlockCharacter(8, value); }
    }
    public static bool BoughtCharacter9
    {
        get { return IsBoughtCharacter(9); }
        set { UnlockCharacter(9, value); }
    }
    public static bool BoughtCharacter10
    {
        get { return IsBoughtCharacter(10); }
        set { UnlockCharacter(10, value); }
    }
    public static bool BoughtCharacter11
    {
        get { return IsBoughtCharacter(11); }
        set { UnlockCharacter(11, value); }
    }


	/// <summary>
	/// Reads the per-character key, for example cid 3 reads "UnlockedCharacter3". Unlike
	/// IsUnlockedCharacter, it ignores BoughtEverything, so it reports only individual unlocks.
	/// </summary>
	public static bool IsBoughtCharacter( int cid )
	{
        if (cid == 0)
            return true;

        // character id is in range ( 1 ~ 11 )
        if( cid < 0 || cid > 11 )
        {
            return false;
		}
		int iUnlockedKarts = PlayerPrefs.GetInt( "UnlockedCharacter" + cid, 0 );
        if (iUnlockedKarts == 0) 
        {
            return false;
        }
        return true;
	}

	/// <summary>
	/// Uses the same range rules and key as IsBoughtCharacter, but BoughtEverything unlocks every
	/// id from 1 to 11 before the key is checked.
	/// </summary>
	public static bool IsUnlockedCharacter(int cid)
	{
        if (cid == 0)
            return true;

        // character id is in range ( 1 ~ 11 )
        if (cid < 0 || cid > 11) 
        {
            return false;
        }
        if (BoughtEverything) 
        {
            return true;
        }
        int iUnlockedKarts = PlayerPrefs.GetInt("UnlockedCharacter" + cid, 0);
        if (iUnlockedKarts == 0) 
        {
            return false;
        }
        return true;
	}

	/// <summary>
	/// Writes 1 or 0 and saves right away. An id of 0 passes the range check and is written too,
	/// but both readers return true for 0 before they look at the key.
	/// </summary>
	public static void UnlockCharacter( int cid, bool bunlocked)
	{
        // character id is in range ( 1 ~ 11 )
        if (cid < 0 || cid > 11) 
        {
            return;
        }

        if (bunlocked) 
        {
            PlayerPrefs.SetInt("UnlockedCharacter" + cid, 1);
        }
        else 
        {
            PlayerPrefs.SetInt("UnlockedCharacter" + cid, 0);
        }
        PlayerPrefs.Save();
	}
	#endregion

	#region Setting
    public static bool SoundState = true;
	#endregion

	#region Gameplay Variables
	/// <summary>
	/// Init sets this to a new random value each round.
	/// </summary>
	public static int g_nWindSpeed = 0;
	public static bool IsPaused = false;
	public static bool VunglePlaying = false;
	#endregion

	/// <summary>
	/// Resets the mode and the selected character before Init clears the round state.
	/// </summary>
	void Start () {
		GameMode = 0;
		SelectedCharacter = 0;
		_selectedCharacter = 0;
		VunglePlaying = false;
		Init();
	}
	#region Saved Location
	public static void SaveInformation(){}
	public static void LoadInformation(){}
	#endregion

	#region Game Setup
	/// <summary>
	/// Resets the per-round counters and flags. Integer Random.Range excludes its maximum, so
	/// g_nBombInfor falls in 1..14 and g_nWindSpeed in -15..14. The "RevialShowed" preference is
	/// cleared to 0 and saved each time.
	/// </summary>
	public static void Init()
	{
		g_nTimesGameOver = 0;
		g_nRevivalTimes = 1;
        g_nBombInfor = UnityEngine.Random.Range(1, 15);
		g_nWindSpeed = UnityEngine.Random.Range(-15, 15);
		g_nScoreWind = 0;
		g_nScoreBomb = 0;
		g_nScoreBounce = 0;
		IsPaused = false;
		VunglePlaying = false;
		PlayerPrefs.SetInt ("RevialShowed", 0);
		PlayerPrefs.Save ();
	}
	#endregion
}
