/*
 * Keeps the saved progress and runs the whole match flow as one scene-wide controller. On Awake it
 * places the two spawn points from the camera viewport and loads the save from PlayerPrefs as
 * JSON, or creates and writes a default one. It then finds the other managers, builds an inactive
 * fighter for each database entry with a weapon chain hinged to its arm, and builds two inactive
 * copies of each weapon. Kill and draw events reach confirmation steps after short Invoke delays.
 * Those steps either count tournament lives or raise the endless score, and play resumes behind a
 * black-screen fade coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Container class for all progress data
/// </summary>
[System.Serializable]
public class SaveData
{
    /// <summary>
    /// Index into fighterPool, written by ChoosePlayer through FindIndex.
    /// </summary>
    public int selectedFighter;
    public int selectedWeapon;
    public int coins;
    public int bestScore;
    public bool mute;
    /// <summary>
    /// One entry per database item; a value above zero means unlocked.
    /// </summary>
    public int[] weapons;
    public int[] fighters;
    public bool reviewed;

    /// <summary>
    /// A new save unlocks only slot 0 of each list; IsFighterUnlocked and IsWeaponUnlocked replace
    /// these twelve-slot arrays whenever their length differs from the database count, which resets
    /// every unlock.
    /// </summary>
    public SaveData()
    {
        weapons = new int[12];
        fighters = new int[12];
        weapons[0] = 1;
        fighters[0] = 1;
        reviewed = false;
    }
}

public class GameManager : MonoBehaviour
{

    //Constants
    public const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";

    public const string STORE_LINK = "https://itunes.apple.com/us/app/epic-flail/id1067084549?mt=8";
    /// <summary>
    /// Assigned in FindComponents during Awake, so Instance is null for anything that runs earlier.
    /// </summary>
    private static GameManager _instance; //singleton
	
	public Fighter player { get; set; }
	
	public Purchaser purchaser {	get; set; }
	public Fighter enemy { get; set; }
	public SoundManager sound { get; set; }
	public UIManager UI {  get; private set; }
	public CameraMovement cam { get; private set; }
	public ParticleManager particleManager { get; private set; }
	public EnviromentManager enviroment { get; private set; }
	public Database database {  get; private set; }
	public Fighter[] fighterPool { get; private set; }
	public Weapon[] playerWeaponPool { get; private set; }
	public Weapon[] enemyWeaponPool { get; private set; }
	/// <summary>
	/// Both spot positions are overwritten in Init from the camera viewport.
	/// </summary>
	public Transform playerSpot;
	public Transform enemySpot;
	
	public static GameManager Instance {
		get { return _instance; }
	}
	
	public bool isPlaying { get; private set; }
	
	public SaveData data {  get; private set; }
	
	/// <summary>
	/// The setter refreshes every shop screen's coin label and saves at once, so it needs UI to be
	/// found first.
	/// </summary>
	public int coins
    {
        get { return data.coins; }
        set
        {
            data.coins = value;
            string valueSTR = value.ToString();

			//Update coins on every UI screen that has shop 
			UI.fighterSelector.coinText.text = valueSTR;
			UI.mainMenu.coinText.text = valueSTR;
			UI.weaponSelector.coinText.text = valueSTR;
			UI.tournamentMenu.coinText.text = valueSTR;
			UI.gameOverScreen.coinText.text = valueSTR;
            SaveGame();
        }
    }

   

	/// <summary>
	/// Counts endless wins: ContinueEndlessSession adds one, and ContinueEndless after a video
	/// keeps it unchanged.
	/// </summary>
	public int currentEndlessScore { get; private set; }
	
    public bool isTournament { get; set; }
	public Tournament currentTournament { get; set; }
	public bool immortal;
    /// <summary>
    /// Static, so it keeps counting across tournaments; every second finished tournament shows an
    /// interstitial.
    /// </summary>
    public static int stageCount;

	void Awake()
    {
        Init();
    }

    /// <summary>
    /// A missing or wrongly sized array is replaced with a fresh one where only fighter 0 is
    /// unlocked, then saved; for example, 14 database fighters against a 12-slot save gives a new
    /// 14-slot array. Any out-of-range index, including -1 from GetFighterIndex, reads as locked.
    /// </summary>
    public bool IsFighterUnlocked(int fIndex)
    {
        if(data.fighters == null || data.fighters.Length != database.fighters.Count)
        {
			data.fighters = new int[fighterPool.Length];
            data.fighters[0] = 1;
            SaveGame();
        }
        if(fIndex < 0 || fIndex >= data.fighters.Length)
        {
            return false;
        }
        return data.fighters[fIndex] > 0;
    }

    /// <summary>
    /// A fighter not in fighterPool gets index -1 and so reads as locked.
    /// </summary>
    public bool IsFighterUnlocked(Fighter f)
    {
        int index = GetFighterIndex(f);
        return IsFighterUnlocked(index);
    }

    public bool IsWeaponUnlocked(int weaponIndex)
    {
        if(data.weapons == null || data.weapons.Length != database.weapons.Count)
        {
            data.weapons = new int[database.weapons.Count];
            data.weapons[0] = 1;
            SaveGame();
        }
        if (weaponIndex < 0 || weaponIndex >= data.weapons.Length)
        {
            return false;
        }
        return data.weapons[weaponIndex] > 0;
    }

    /// <summary>
    /// The index comes from playerWeaponPool, so an enemy pool copy gives -1 and reads as locked.
    /// </summary>
    public bool IsWeaponUnlocked(Weapon w)
    {
        int index = GetWeaponIndex(w);
        return IsWeaponUnlocked(index);
    }

    /// <summary>
    /// Writes without the resize check, so the array must already match the database and w must be
    /// a player pool copy; otherwise the index is out of range and this throws.
    /// </summary>
    public void UnlockWeapon(Weapon w)
    {
        int index = GetWeaponIndex(w);
        data.weapons[index] = 1;
        SaveGame();
    }

    public void UnlockFighter(Fighter f)
    {
        int index = GetFighterIndex(f);
        data.fighters[index] = 1;
        SaveGame();
    }

    #region initialization

    /// <summary>
    /// The order matters: components must be found before the database loads, the pools need the
    /// loaded database, and coins is assigned last so its setter reaches the UI labels.
    /// </summary>
    void Init()
    {
		// Viewport x 0.25 and 0.75 put the fighters a quarter in from each side, 38% up the
		// screen.
		playerSpot.position = Camera.main.ViewportToWorldPoint(new Vector3(0.25f, 0.38f, 0));
		enemySpot.position = Camera.main.ViewportToWorldPoint(new Vector3(0.75f, 0.38f, 0));
		// The viewport conversion carries the camera's depth, so z is reset: 0 for the player and
		// 1 for the enemy.
		playerSpot.position = new Vector3(playerSpot.position.x, playerSpot.position.y, 0);
		enemySpot.position = new Vector3(enemySpot.position.x, enemySpot.position.y, 1);
        Application.targetFrameRate = 60;
		EventManager.Init(); //prepare event system
		LoadSave();
		FindComponents();
		database.LoadFromResources();
		CreateCharacterPool();
		CreateWeaponPool();
		InitializeComponents();
		AddEventListeners();
		coins = data.coins;
		UI.mainMenu.Show(true);
		InitGooglePlayGameServices();
	}


    /// <summary>
    /// Makes Play Games the Social platform and starts sign-in while ignoring the result;
    /// ConfirmPlayerDeath checks authentication before it reports a score.
    /// </summary>
    private void InitGooglePlayGameServices()
    {
        GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
        GooglePlayGames.PlayGamesPlatform.Activate();

        Social.localUser.Authenticate(success => { });
    }

	/// <summary>
	/// The environment stays hidden until OnGameStarted enables it.
	/// </summary>
	void InitializeComponents()
	{
		UI.Init();
		enviroment.Init();

		//turn off envoriment game object untill game starts
		enviroment.gameObject.SetActive(false);

		sound.Init();

     
        purchaser.Init();


    }
	
	/// <summary>
	/// The whole SaveData is stored as one JSON string under the key "save".
	/// </summary>
	void LoadSave()
	{
		if(PlayerPrefs.HasKey("save"))
		{
			data = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString("save"));
		}else
		{
			data = new SaveData();
            SaveGame();
		}

	}
	
	/// <summary>
	/// Pool index i matches database index i, which GetFighterIndex and the unlock arrays rely on.
	/// </summary>
	void CreateCharacterPool()
	{
		fighterPool = new Fighter[database.fighters.Count];
		
		for(int i = 0; i < fighterPool.Length; i++)
		{
			Fighter f = Instantiate(database.fighters[i]); //instatinate prefab
			
			GameObject weap = Instantiate(database.weaponChain);
			// Drops the "(Clone)" suffix that Instantiate adds.
			weap.name = database.weaponChain.name;
			weap.transform.parent = f.transform; //parent transforms in it
			weap.transform.position = f.transform.FindChild("lower_arm_r/weaponPos").position;
			
			//joint
			HingeJoint2D joint = weap.transform.FindChild("handle").GetComponent<HingeJoint2D>();
			joint.connectedBody = f.transform.FindChild("lower_arm_r").GetComponent<Rigidbody2D>();
			// The chain is positioned before its anchors are joined, so the hinge keeps the handle
			// at the weapon point of the lower arm.
			joint.JoinAnchors();
			
			//init and disable
			f.Init();
			f.gameObject.SetActive(false);
			
			fighterPool[i] = f;
		}
	}
	
	/// <summary>
	/// Two copies of each weapon let the player and the enemy hold the same weapon type at once;
	/// indices match the database.
	/// </summary>
	void CreateWeaponPool()
	{
		playerWeaponPool = new Weapon[database.weapons.Count];
		enemyWeaponPool = new Weapon[database.weapons.Count];
		for(int i = 0; i < database.weapons.Count; i++)
		{
			Weapon e = Instantiate(database.weapons[i]);
			enemyWeaponPool[i] = e;
			e.gameObject.SetActive(false);
			
			Weapon p = Instantiate(database.weapons[i]);
			playerWeaponPool[i] = p;
			p.gameObject.SetActive(false);
		}
	}
	
	void FindComponents()
	{
		// Purchaser, ParticleManager and SoundManager must sit on this GameObject; the other
		// managers are searched for in the scene.
		purchaser = GetComponent<Purchaser>();
		_instance = this;
		UI = UIManager.FindObjectOfType<UIManager>();
		particleManager = GetComponent<ParticleManager>();
		cam = CameraMovement.FindObjectOfType<CameraMovement>();
		database = Database.FindObjectOfType<Database>();
		sound = GetComponent<SoundManager>();
		enviroment = EnviromentManager.FindObjectOfType<EnviromentManager>();
	}
	
	void AddEventListeners()
	{
		EventManager.onDraw.AddListener(OnDraw);
		EventManager.onPlayerKilled.AddListener(OnPlayerKilled);
		EventManager.onEnemyKilled.AddListener(OnEnemyKilled);
	}

    #endregion

    /// <summary>
    /// Runs 0.5 scaled seconds after the last tournament life is lost.
    /// </summary>
    void EndTournament()
    {
        Instance.sound.StartMusic(SoundManager.ThemeMode.MENU, 1);
        UI.playScreen.Hide(true);
        UI.gameOverScreen.Show(OnActionFinishTournament, true, true);

        //Analytics for tournament mode ending event
        Analytics.LogEvent("Game Events", "Tournament Action", "Tournament Game Lost");
    }

    public static int gameOverCount = 0;
    /// <summary>
    /// Every fifth endless game over also shows an interstitial, for example at counts 5 and 10.
    /// </summary>
    private void OnActionFinishEndless()
    {
        gameOverCount++;
        AdsService instance = AdsService.SharedInstance();
        instance.ShowBanner();
        if (gameOverCount % 5 == 0)
        {
            instance.PauseGameForAds = false;
            instance.ShowInterstitialWithBackup("Game_Over");
        }

        //Analytics for endless mode ending event
        Analytics.LogEvent("Game Events", "Endless Mode Action", "Endless Game Lost");
    }

    private void OnActionFinishTournament()
    {

        stageCount++;
        AdsService instance = AdsService.SharedInstance();
        instance.PauseGameForAds = false;
        instance.ShowBanner();
        if (stageCount % 2 == 0)
        {
            instance.ShowInterstitialWithBackup("Game_Over");
        }
    }

    /// <summary>
    /// The stage advances before the check; once currentStage reaches opponents.Length no opponent
    /// is left. Otherwise the label shows the stage plus one, so stage index 1 displays as 2.
    /// </summary>
    void ProceedToTournamentNextRound()
    {
        Instance.sound.StartMusic(SoundManager.ThemeMode.MENU, 1);
        currentTournament.MoveToNextStage();
        if (currentTournament.currentStage >= currentTournament.opponents.Length)
        {
            WinTheTournament();

            //Analytics for tournament mode ending event oppenent complete
            Analytics.LogEvent("Game Events", "Tournament Action", "Tournament Completed");
            return;
        }

        string stageText = SmartLoc.GetLocalizedText("STAGE");

        UI.tournamentMenu.stageText.text = stageText+" " + (currentTournament.currentStage + 1);
        UI.tournamentMenu.Show(() => { UI.tournamentMenu.Continue(); }, true, true);
    }

    /// <summary>
    /// Reached after the black-screen fade; both fighters are reset in place without respawning.
    /// </summary>
    public void ContinueTournamentRound()
    {
        currentTournament.SetUI();

        player.Reset();
        enemy.Reset();

        UI.playScreen.HideMessage(true);

        SetTimeScale(1);
    }

    #region endless continue
    public void OnVideoEndlessContinue()
    {
        UI.winScreen.Hide(true);
        UI.StartCountDown(ContinueEndless, 3);
    }

    /// <summary>
    /// Keeps the score as it was, unlike ContinueEndlessSession, which adds one.
    /// </summary>
    void ContinueEndless()
    {
        SetScore(currentEndlessScore);
        SpawnEnemy(PickRandomEnemy());
        isPlaying = true;
        SetTimeScale(1);
        player.Reset();
        OnGameStarted();
        player.Prepare();
        player.Activate();
    }
    #endregion

    #region tournament sessions

    public void StartNewTournamentSession()
    {
        enviroment.SetRandomBackground();
        // Set first because both death confirmations branch on it.
        isTournament = true;

        //player have chosen a fighter
        if (player != currentTournament.player)
        {
            ChoosePlayer(currentTournament.player);
        }

        //player hasnt chooden a weapon
        if(player.weapon != UI.weaponSelector.selectedWeapon)
        {
            player.SetWeapon(UI.weaponSelector.selectedWeapon);
        }
        UI.playScreen.SetUpForTournament();
        SpawnEnemy(currentTournament.currentOpponent);

        player.Reset();
        player.Activate(); //it's also activate all weapon child objects and colliders
        isPlaying = true;
        SetTimeScale(1);
        OnGameStarted();
        player.Prepare();
        UI.playScreen.ShowMessage("FIRST TO 3 WINS", 2f);
        SaveGame();
    }
    /// <summary>
    /// Refills both sides to Tournament.LIFES and keeps the current fighter and weapon.
    /// </summary>
    public void ContinueTournamentSession()
    {
        enviroment.SetRandomBackground();
        isTournament = true;

        SpawnEnemy(currentTournament.currentOpponent);

        player.Reset();
        player.Activate();
        currentTournament.currentOpponentLifes = Tournament.LIFES;
        currentTournament.playerLifes = Tournament.LIFES;
        UI.playScreen.playerLifes.SetMaxLifes();
        UI.playScreen.enemyLifes.SetMaxLifes();
        isPlaying = true;
        SetTimeScale(1);
        OnGameStarted();
        player.Prepare();
        UI.playScreen.ShowMessage("FIRST TO 3 WINS", 2f);
    }

    public void WinTheTournament()
    {
        UI.tournamentCompletedMenu.Show(true);
        UI.playScreen.Hide(true);
    }

    #endregion

    #region logic

    /// <summary>
    /// Shows the environment and hides the ad banner for play.
    /// </summary>
    void OnGameStarted()
    {
        //turn on envoriment game object on game begin
        enviroment.gameObject.SetActive(true);

        UI.playScreen.HideMessage(true);
        if (UI.playScreen.hidden)
        {
            UI.playScreen.Show(true);
        }
        CancelInvoke("DisableFighters");
        AdsService instance = AdsService.SharedInstance();
        instance.HideBanner();

    }

    void OnDraw()
    {
        UI.playScreen.ShowMessage("DRAW", 3f);
        // Clears pending death confirmations and fades so that only the restart runs. Invoke uses
        // scaled time, so at the 0.4 slow motion the 1 s delay takes 2.5 real seconds.
        StopAllCoroutines();
        CancelInvoke();
        Invoke("FadeToRestartCurrentRound", 1f);
        OnKill();
    }

    void OnKill()
    {
        // Slow motion; SetTimeScale also sets the physics step to 0.008.
        SetTimeScale(0.4f);
    }

    public void OnEnemyKilled()
    {
        Instance.sound.Play(Instance.sound.win);
        UI.playScreen.ShowMessage("YOU WIN", 3f);
        // At 0.4 time scale this fires after 1.75 real seconds; the winner's weapon collider is
        // switched off first.
        Invoke("ConfirmEnemyDeath", 0.7f);
        player.weapon.SetCollider(false);
        OnKill();
    }

	void OnPlayerKilled()
	{
		Instance.sound.Play(Instance.sound.loose);
		UI.playScreen.ShowMessage("YOU LOSE", 3f);
		Invoke("ConfirmPlayerDeath", 0.7f);
		enemy.weapon.SetCollider(false);
		OnKill();
    }
    #region death confirmation

    /// <summary>
    /// In a tournament, the enemy's win is counted and the game ends at zero player lives,
    /// returning before the save. In endless mode, the end screen is shown, and a new best score is
    /// stored and sent to the leaderboard only when the user is signed in.
    /// </summary>
    void ConfirmPlayerDeath()
    {
        if (isTournament)
        {
            currentTournament.EnemyWin();
            //enemy earn player lifes
            if (currentTournament.playerLifes == 0)
            {
                currentTournament.SetUI();
                Invoke("EndTournament", 0.5f);
                UI.playScreen.ShowMessage("GAME OVER", 3f);

                Instance.sound.Play(Instance.sound.gameOver);
                return;
            }
            FadeToContinueTournament();
        }
        else //not tournament game
        {
            Instance.sound.StartMusic(SoundManager.ThemeMode.MENU, 1);
            UI.playScreen.Hide(true);
            UI.winScreen.Show(OnActionFinishEndless, true, true);
            if (currentEndlessScore > data.bestScore)
            {
                data.bestScore = currentEndlessScore;
                if (Social.localUser.authenticated)
                {
                    Social.ReportScore(currentEndlessScore, LEADERBOARD_ID, success => { });
                }
            }
        }

        SaveGame();
    }

    /// <summary>
    /// In a tournament, a knockout at zero enemy lives moves to the next stage after 1 scaled
    /// second; any other hit fades into the next round. In endless mode, each win fades into a new
    /// opponent.
    /// </summary>
    void ConfirmEnemyDeath()
    {
        if (isTournament)
        {
            //player earn enemy lifes
            currentTournament.PlayerWin();
            if (currentTournament.currentOpponentLifes == 0)
            {
                currentTournament.SetUI();
                Invoke("ProceedToTournamentNextRound", 1f);
                
                UI.playScreen.ShowMessage("KNOCKED OUT", 3f);

                Instance.sound.Play(Instance.sound.gameOver);
                return;
            }

            FadeToContinueTournament();
        }
        else
        {
            FadeToContinueEndlessSession();

            //Analytics for endless mode winning event
            Analytics.LogEvent("Game Events", "Endless Mode Action", "Endless Game Won");
        }
        SaveGame();
    }

    #endregion


    #endregion

    #region gameflow

    /// <summary>
    /// Resets and hides both fighters; the next session spawns them again.
    /// </summary>
    public void EndSession()
    {
        player.Reset();
        enemy.Reset();
        player.gameObject.SetActive(false);
        enemy.gameObject.SetActive(false);
    }

	/// <summary>
	/// In endless mode the screen flashes black for 0.3 s, and the realtime delay of the same
	/// length swaps the session while the screen is dark.
	/// </summary>
	public void RetryCurrentSession()
	{

        if (isTournament)
        {
            UI.tournamentMenu.StartNewTournament();
            UI.tournamentMenu.Show(true);
        }
        else //endless session
        {
            UI.FlashBlackScreen(0.3f);
            StartCoroutine(Delay(
            delegate 
            {
                EndSession();
                StartNewEndlessSession(this.UI.fighterSelector.selectedFighter);
            }, 0.3f)
            );
            
            
        }
    }

    /// <summary>
    /// Each endless win adds one to the score and brings a new random opponent.
    /// </summary>
    public void ContinueEndlessSession()
    {
        SetScore(currentEndlessScore + 1);
        SpawnEnemy(PickRandomEnemy());
        isPlaying = true;
        SetTimeScale(1);
        player.Reset();
        OnGameStarted();

        player.Prepare();
        player.Activate();

        
    }

    /// <summary>
    /// Used after a draw: the same opponent and score, with both fighters reset.
    /// </summary>
    void RestartCurrentRound()
    {
        enemy.Reset();
        player.Reset();
        OnGameStarted();
        SetTimeScale(1);
        player.Prepare();
        enemy.Prepare();
    }

    /// <summary>
    /// Starts the score at zero; the fighter is only re-chosen when it differs from the current
    /// player, and the weapon likewise.
    /// </summary>
    public void StartNewEndlessSession(Fighter _player)
    {
        enviroment.SetRandomBackground();
        isTournament = false;

        //player have chosen a fighter
        if (player != _player)
        {
            ChoosePlayer(_player);
        }

        //if player haven't chosen a wepon
        if(player.weapon != UI.weaponSelector.selectedWeapon)
        {
            player.SetWeapon(UI.weaponSelector.selectedWeapon);
        }

        SetScore(0); //reset score
        UI.playScreen.SetUpForEndless();
        SpawnEnemy(PickRandomEnemy());

        player.Activate(); //it's also activate all weapon child objects and colliders
        isPlaying = true;
        SetTimeScale(1);
   


        OnGameStarted();
        player.Prepare();
        SaveGame();
    }

	public void ShowRewardedVideo()
	{
		Debug.Log("ShowRewardedVideo");
	}
	
	public void Buy10Lifes()
	{
		Debug.Log("Buy10Lifes");
	}

    /// <summary>
    /// Unlike ChoosePlayer, this sets no player role, weapon or position and does not save.
    /// </summary>
    public void SetPlayer(Fighter newPlayer)
    {
        if (player != null)
        {
            player.gameObject.SetActive(false);
        }
        player = newPlayer;
    }

    /// <summary>
    /// Only sets the PlayerPrefs key; Unity writes prefs to disk on quit or on PlayerPrefs.Save.
    /// </summary>
    public void SaveGame()
    {
        PlayerPrefs.SetString("save", JsonUtility.ToJson(data, false));
    }

    #endregion

    #region random stuff

    /// <summary>
    /// Leaves out both the current player and the current enemy, so the opponent always changes;
    /// this needs at least three fighters, since an empty choice array makes Random index past its
    /// end.
    /// </summary>
    Fighter PickRandomEnemy()
    {
        Fighter[] choices = System.Array.FindAll(fighterPool, delegate (Fighter c) 
        { return c != player && c != enemy; } );//exclude player
        return choices.Random(); //using extension method
    }

    /// <summary>
    /// Returns -1 when the fighter is not in the pool.
    /// </summary>
    public int GetFighterIndex(Fighter fighter)
    {
        return System.Array.FindIndex(fighterPool, delegate (Fighter f) { return f == fighter; });
    }

    public int GetWeaponIndex(Weapon weapon)
    {
        return System.Array.FindIndex(playerWeaponPool, delegate (Weapon w) { return w == weapon; });
    }

	Weapon PickRandowmPlayerWeapon()
	{
		return playerWeaponPool.Random();
	} 
	
	Weapon PickRandowmEnemyWeapon()
	{
		return enemyWeaponPool.Random();
	}

    #endregion

    #region utility scripts

    public void SetScore(int score)
    {
        currentEndlessScore = score;
        UI.playScreen.SetScore(score, data.bestScore);
    }

    /// <summary>
    /// 0.02 is Unity's default physics step; scaling it keeps the same number of physics steps per
    /// scaled second, for example t 0.4 gives 0.008.
    /// </summary>
    public void SetTimeScale(float t)
    {
        Time.timeScale = t;
        Time.fixedDeltaTime = 0.02f * t;
    }

    #endregion

    #region some extra things

    /// <summary>
    /// Realtime waits keep fades at the same speed under slow motion. With fadeTime 0.3 and no
    /// action time or delay, the action runs 0.3 real seconds after the fade-in starts, while the
    /// screen is black.
    /// </summary>
    IEnumerator actionInBlackScreen(System.Action action, float fadeTime, float actionTime, float delay)
	{
        yield return new WaitForSecondsRealtime(delay);
        UI.ShowBlackScreen(fadeTime);
		yield return new WaitForSecondsRealtime(fadeTime + actionTime);
		action();
		UI.HideBlackScreen(fadeTime);
	}

    public void FadeToContinueEndlessSession()
    {
        StartCoroutine(actionInBlackScreen(ContinueEndlessSession, 0.3f, 0, 0));
    }
	
	public void FadeToContinueTournament()
    {
        StartCoroutine(actionInBlackScreen(ContinueTournamentRound, 0.3f, 0, 0));
    }
	
	void FadeToRestartCurrentRound()
	{
		StartCoroutine(actionInBlackScreen(RestartCurrentRound, 0.3f, 0, 0));
	}

    #endregion

    #region Buying logic

    /// <summary>
    /// The old player is reset and hidden before the new one takes the player role, the selected
    /// weapon and the left spot; the choice is saved as a pool index.
    /// </summary>
    public void ChoosePlayer(Fighter fighter)
	{

		if (player)
		{
			player.Reset();
			player.gameObject.SetActive(false);
		}
		
		player = fighter;
        player.MakeIntoPlayer();

        player.SetWeapon(UI.weaponSelector.selectedWeapon);

        player.transform.position = playerSpot.position;
		
		data.selectedFighter = System.Array.FindIndex(fighterPool, delegate (Fighter f) { return f == fighter; });
		
		SaveGame();
	}

	/// <summary>
	/// The index is not checked, so it must be within fighterPool.
	/// </summary>
	public void ChooseEnemy(int index)
	{
		enemy = fighterPool[index];
	}

    public void SetPlayerWeapon(Weapon weapon)
    {
        player.SetWeapon(weapon);
    }

    public void SetEnemyWeapon(Weapon weapon)
    {
        enemy.SetWeapon(weapon);
    }

    public void ResetCurrentFighters()
    {
        if (enemy != null)
        {
            enemy.Reset();
        }
        if (player != null)
        {
            player.Reset();
        }
    }
    #endregion

    public void ToggleAudioMute()
    {
        data.mute = !data.mute;
        sound.SetMute(data.mute);
        SaveGame();
    }

    /// <summary>
    /// True unmutes only when the saved setting is not muted; false mutes without touching
    /// data.mute, so the saved preference survives.
    /// </summary>
    public void SoundStatus(bool Flag)
    {
        if (Flag)
        {
            if (!data.mute)
            {
                data.mute = false;
                sound.SetMute(false);
            }

        }
        else
        {
            sound.SetMute(true);
        }
        SaveGame();
    }

    #region main menu

    public void GoToMainMenu(bool showAd = false)
	{
		// Cleared first so that DisableFighters, 0.5 real seconds later, actually hides the
		// fighters; if a session starts within that time, isPlaying is true again and they are
		// left alone.
		isPlaying = false;
		DelayRealtime(DisableFighters, 0.5f);
        if(showAd)
        {
            UI.mainMenu.Show(OnActionFinishForVideo, true, true);
        }
        else
        {
            UI.mainMenu.Show(OnActionFinish, true, true);
        }
		UI.playScreen.Hide(true);
		ZALTANO.ZALTANOPanel.ClearHistory();
		UI.ShowBlackScreen(0.3f);
        UI.tournamentMenu.inProgress = false;

        Instance.sound.StopAudience();
        Instance.sound.StartMusic(SoundManager.ThemeMode.MENU,1);
    }

    private void OnActionFinishForVideo()
    {
        OnActionFinish();

        AdsService instance = AdsService.SharedInstance();
        instance.ShowInterstitialWithBackup("Back_To_Home");
    }

    private void OnActionFinish()
    {
        AdsService instance = AdsService.SharedInstance();
        instance.ShowBanner();
    }
    public void DelayRealtime(System.Action action, float t)
	{
		StartCoroutine(Delay(action, t));
	}
	IEnumerator Delay(System.Action action, float t)
	{
		yield return new WaitForSecondsRealtime(t);
		action();
	}
	
	/// <summary>
	/// The isPlaying check makes this a no-op when play has resumed; CancelInvoke drops any pending
	/// death confirmation.
	/// </summary>
	void DisableFighters()
	{
		if(!isPlaying)
		{
			enviroment.gameObject.SetActive(false);
			CancelInvoke();
			SetTimeScale(1);
			ResetCurrentFighters();
			if (enemy != null)
			{
				enemy.gameObject.SetActive(false);
			}
			if (player != null)
			{
				player.gameObject.SetActive(false);
			}
		}
	}

    /// <summary>
    /// The previous enemy's weapon is unparented and hidden so it goes back to the enemy pool
    /// before the new enemy draws a random weapon.
    /// </summary>
    void SpawnEnemy(Fighter _enemy)
    {
        if (enemy)
		{
			enemy.Reset();
			enemy.gameObject.SetActive(false);
			
			if (enemy.weapon)
			{
				enemy.weapon.gameObject.SetActive(false);
				enemy.weapon.transform.parent = null;
			}
		}
		
		enemy = _enemy;

        enemy.transform.position = enemySpot.position;
		
		//set weapon
		enemy.MakeIntoEnemy();

        Weapon enemyWeapon = PickRandowmEnemyWeapon();
		
		enemy.SetWeapon(enemyWeapon);
		enemy.Reset();
        enemy.Activate();
        enemy.Prepare();
    }
    #endregion

    #region Menu navigation

    /// <summary>
    /// Only this path sets timeScale directly and leaves fixedDeltaTime alone; Resume brings back
    /// the time scale from before the pause, slow motion included.
    /// </summary>
    public void Pause()
    {
        // The guard stops a second call from saving a time scale of 0 as the one to restore.
        if (isPlaying) 
        {
            AdsService instance = AdsService.SharedInstance();
            timeScaleBeforePause = Time.timeScale;
            Time.timeScale = 0.0f;
            isPlaying = false;
            instance.PauseGameForAds = false;
            UI.pauseMenu.Show(instance.ShowBanner, true, true);
        }
    }

    /// <summary>
    /// Defaults to normal speed.
    /// </summary>
    float timeScaleBeforePause = 1.0f;

    /// <summary>
    /// Goes through SetTimeScale so the physics step is recalculated from the restored scale.
    /// </summary>
    public void Resume()
    {
        SetTimeScale(timeScaleBeforePause);
        isPlaying = true;
        UI.pauseMenu.Hide(true);
    }

    public void onResume()
    {
  
        UI.pauseMenu.Hide(true);
        // Play resumes only after the 3 count-down.
        UI.StartCountDown(Resume, 3);
    }

    #endregion
}
