/*
 * Runs an endless scrolling game as one controller that persists across scene loads. Awake
 * restores settings and progress from PlayerPrefs and subscribes to the helper classes' events;
 * each load of the Main scene then triggers OnLevelWasLoaded, which spawns the current theme's
 * player and background and the pooled coins, specials and obstacles. Update adds up the distance
 * scrolled, and each time it passes spacing, AddObstacle drops an obstacle, adds score and raises
 * speed, while ShowCoin or FriendCoinCheck may spawn a pickup. The string field state moves
 * through preloading, title, demo, tutorial, playing and gameover, and most methods check it
 * first. UI objects read text through GetData and redraw when UpdateUI is broadcast.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GameControl : MonoBehaviour {
	[HideInInspector] public delegate void UpdateUIListener();
	[HideInInspector] public UpdateUIListener updateUIListener;
	[HideInInspector] public delegate void DashListener(bool dashing);
	[HideInInspector] public DashListener dashListener;
	public Font englishFont;
	public Font otherFont;
	
	public string version = "0.1";
	/// <summary>
	/// Drives the whole flow: preloading during InitGame, title once HideAndReady runs, demo three
	/// seconds later, tutorial or playing from GameStart, and gameover from GameOver. Update does
	/// nothing in preloading or title.
	/// </summary>
	[HideInInspector] public string state = "title";
	/// <summary>
	/// Scales how fast scrolled distance adds up in Update, so it sets how often obstacles arrive.
	/// Each run starts at startTimeMultiplier and TimeIncr raises it per obstacle; the tutorial
	/// sets it to 0 to freeze the world.
	/// </summary>
	[HideInInspector] public float timeMultiplier = 1;
	public string dashWord = "Dash";
	
	public Color buttonBackground = new Color(0.2f,0.2f,0.2f,1.0f);
	public Color buttonForeground = Color.white;
	
	public Color wipeColor = new Color(0.37f,0.62f,1.0f,1.0f);
	
	public AudioClip scoreSound;
	public AudioClip rewardSound;
	public AudioClip[] specialStartSounds;
	
	[HideInInspector] public int score = 0;
	[HideInInspector] public int bestScore = 0;
	public int showItem = 0;
	
	public AudioClip[] sound100;
	
	[HideInInspector] public string reward = string.Empty;
	[HideInInspector] public int rewardAmount = 0;
	[HideInInspector] public string message = string.Empty;
	/// <summary>
	/// Flipped between 1 and -1 in AddScore each time the score lands on a multiple of ten.
	/// </summary>
	[HideInInspector] public int direction = 1;
	/// <summary>
	/// Dash speed factor in Update: it grows by elapsed seconds while the button is held, within 1
	/// to 2.5, and drops back to 1 on release.
	/// </summary>
	[HideInInspector] public float accelerator = 1f;

	/// <summary>
	/// World units that must scroll between two obstacle drops; Update compares the absolute
	/// lastDropY against it.
	/// </summary>
	public float spacing = 6;
	public int startY = 15;
	/// <summary>
	/// Number of pooled coins, and the size of each half of the obstacle pool, so the obstacle
	/// array holds twice this many.
	/// </summary>
	int poolSize = 4;

	int obstacleCount = 0;

	public float startTimeMultiplier = .75f;
	
	int coins = 0;
	int keys = 0;
	/// <summary>
	/// Multiplier for the next point scored. AddScore raises it by one after each point, and
	/// releasing the dash resets it to 1, so a long dash is worth more per obstacle.
	/// </summary>
	int keyDownBonus = 1;
	/// <summary>
	/// Score at which the next coin appears. Update moves it to the next value ending in 8, so
	/// coins come at 8, 18, 28 and so on.
	/// </summary>
	int nextCoinScore = 8;

	[HideInInspector] public string feature = string.Empty;
	
	GameObject[] coinGOs;
	GameObject[] specialGOs;
	GameObject[] obstacles;
	GameObject[] obstacles2;
	/// <summary>
	/// Scroll velocity without dashing; scrollVector is this value or a dash multiple of it.
	/// </summary>
	Vector3 baseScrollVector;
	[HideInInspector] public Vector3 scrollVector;
	/// <summary>
	/// Distance scrolled since the last obstacle, negative while scrolling down; AddObstacle and
	/// GameStart reset it to 0.
	/// </summary>
	float lastDropY;
	[HideInInspector] public string title = string.Empty;
	bool soundOn = true;
	AudioSource music;
	[HideInInspector] public int themeID;
	public Theme[] themes;

	[HideInInspector] public string rewardTheme = string.Empty;
	
	bool quickStart = false;
	
	public Transform coinPrefab;
	public Transform[] specials;
	[HideInInspector] public Transform playerPrefab;
	[HideInInspector] public Transform obstaclePrefab;
	[HideInInspector] public Transform obstacle2Prefab;
	[HideInInspector] public Transform backgroundPrefab;

	AudioClip[] startSounds;
	AudioClip[] randomSounds;

	public bool tutorial = true;
	[HideInInspector] public bool adsOn = true;
	[HideInInspector] public bool cheatsOn = false;
	[HideInInspector] public bool dashing = false;

	/// <summary>
	/// One past the index of the last non-hidden theme, set in ThemeLoad; used as the exclusive
	/// upper bound for random theme picks.
	/// </summary>
	int maxRandom = 0;
	bool unlocked100 = false;
	[HideInInspector] public bool coinDoubler = false;
	Dictionary<string, int> allFriendScores;
	Dictionary<string, int> friendScores;
	List<int> keyDownBonusHistory;
	bool debug = false;
	bool batteryConserved = false;
	string restoreMessage = string.Empty;
	public int friendBonus = 50;
	string gameMenu = "Main";
	string collectMessage = string.Empty;

	/// <summary>
	/// Number of each special pickup collected, keyed by the special prefab's name, loaded from and
	/// saved to PlayerPrefs under "special" plus that name.
	/// </summary>
	Dictionary<string, int> specialCount;
	int startCoins = 0;
	/// <summary>
	/// Theme index waiting for a store purchase; ThemeBuy sets it and onStoreSuccess unlocks it,
	/// because the success callback only gets the product id.
	/// </summary>
	int buyID = 0;

	public int specialsRequired = 2;
	/// <summary>
	/// Cleared when a special is spawned and set again by SpecialReady after 30 seconds, so at most
	/// one special appears per half minute.
	/// </summary>
	bool specialReady = true;

	/// <summary>
	/// Tutorial only: lastPosX and lastObj remember the previous obstacle's side and object, so
	/// every second obstacle repeats them and obstacles arrive in matching pairs.
	/// </summary>
	int lastPosX = 0;
	int tutorialCount = 0;
	string tutorialHint = string.Empty;
	GameObject lastObj;
	public int upsellID;

	static Dictionary<string, int> nv;
	static Dictionary<string, int> nw;

	/// <summary>
	/// Counts one more collected special, shows a message such as "1/2" with the translated name
	/// (with the default specialsRequired of 2), notifies the UI and saves all counts at once.
	/// </summary>
	public void AddSpecial(string whichVar) {
		if (specialCount.ContainsKey(whichVar)) {
			specialCount[whichVar] = specialCount[whichVar] + 1;
		} else {
			specialCount[whichVar] = 1;
		}
		collectMessage = string.Empty + specialCount[whichVar] + "/" + specialsRequired + " " + eTranslate.Translate(whichVar);
		if (updateUIListener != null) {
			updateUIListener();
		}
		SetSpecialCount();
	}

	/// <summary>
	/// Rebuilds the counts from PlayerPrefs for every prefab in specials, so a special not yet
	/// collected starts at 0.
	/// </summary>
	void GetSpecialCount() {
		specialCount = new Dictionary<string, int>();
		foreach (Transform tX in specials) {
			specialCount[tX.name] = PlayerPrefs.GetInt("special" + tX.name, 0);
		}
	}

	/// <summary>
	/// Saves every special's count. specialCount must hold a key for each prefab in specials, which
	/// GetSpecialCount ensures.
	/// </summary>
	void SetSpecialCount() {
		foreach (Transform tX in specials) {
			PlayerPrefs.SetInt("special" + tX.name, specialCount[tX.name]);
		}
	}

	/// <summary>
	/// Called when the game-over menu is due. It looks for the first special whose count has
	/// reached specialsRequired and maps it to a theme; at present only "eggs" maps, to Bunny. On a
	/// match it zeroes that count and unlocks the theme. It returns true only when the unlock menu
	/// is shown, so GameOverMenu knows to skip its own menu.
	/// </summary>
	bool UnlockedSpecial() {
		string rewardVar = string.Empty;
		foreach (KeyValuePair<string,int> kpX in specialCount) {
			if (kpX.Value >= specialsRequired) {
				rewardVar = kpX.Key;
				break;
			}
		}
		if (rewardVar == string.Empty) {
			return false;
		}
		string themeName = string.Empty;
		if (rewardVar == "eggs") {
			themeName = "Bunny";
		}
		if (themeName == string.Empty) {
			return false;
		}
		// An index of 0 is treated as no usable theme here, since theme 0 is always unlocked.
		int newThemeID = ThemeGetOrder(themeName);

		if (newThemeID == 0) {
			return false;
		}
		specialCount[rewardVar] = 0;
		SetSpecialCount();
		// The menu shows when the stored play count is a multiple of 5, or when that count plus
		// one is above 1 and a multiple of 5. For example, 0 shows the menu, 1 to 3 do not, and 4
		// and 5 do.
		int plays = PlayerPrefs.GetInt("theme_" + themes[newThemeID].id, 0);
		bool showMenu = false;
		if (plays % 5 == 0)  {
			showMenu = true;
		}
		plays = plays + 1;
		if (plays > 1 && plays % 5 == 0)  {
			showMenu = true;
		}
		
		if (showMenu) {
			ThemeUnlock(newThemeID, true);
			return true;
		} else {
			ThemeUnlock(newThemeID, false);
			return false;
		}
	}

	/// <summary>
	/// Invokes the dash listener only on a change; Update and TutorialDash call this after
	/// comparing the new flag with the previous one.
	/// </summary>
	void DashingChanged() {
		if (dashListener != null) {
			dashListener(dashing);
		}
	}

	/// <summary>
	/// Turns ads off for good by saving the flag and hiding the banner; every purchase or restore
	/// calls this.
	/// </summary>
	void AdsDisable() {
		adsOn = false;
		PlayerPrefs.SetInt("adsOn", 0);
		eAds.BannerShow(false);
	}

	/// <summary>
	/// Runs once before the first scene. DontDestroyOnLoad keeps this object alive through the
	/// LoadLevel calls, so the fields and subscriptions made here last for the whole session.
	/// </summary>
	void Awake() {
		DontDestroyOnLoad(this);
		useGUILayout = false;
		bestScore = PlayerPrefs.GetInt("bestScore", 0);

		eNotifications.Initialize(new Color(0.5f, 0.5f, 0.8f), "Star");
		ImmersiveMode.AddCurrentActivity();
		
		coins = PlayerPrefs.GetInt("coins", 0);
		keys = PlayerPrefs.GetInt("keys", 0);
		// Saved booleans are stored as 1 or 0; the defaults here turn ads, sound and the tutorial
		// on for a first launch.
		adsOn = PlayerPrefs.GetInt("adsOn", 1) == 1 ? true : false;
		soundOn = PlayerPrefs.GetInt("soundOn", 1) == 1 ? true : false;
		coinDoubler = PlayerPrefs.GetInt("coinDoubler", 0) == 1 ? true : false;
		tutorial = PlayerPrefs.GetInt("tutorial", 1) == 1 ? true : false;
		batteryConserved = PlayerPrefs.GetInt("batteryConserved", 0) == 1 ? true : false;
		// Battery saving halves the target frame rate from 60 to 30; BatteryToggle repeats this
		// mapping.
		if (batteryConserved == true) {
			Application.targetFrameRate = 30;
		} else {
			Application.targetFrameRate = 60;
		}
		GetSpecialCount();
		
		// The added source plays looping music, while the existing AudioSource on this object
		// plays one-shot effects in SoundPlay.
		music = gameObject.AddComponent<AudioSource>();
		music.volume = (soundOn == true) ? 255 : 0;
		gameObject.GetComponent<AudioSource>().volume = (soundOn == true) ? 255 : 0;
		
		// ThemeLoad must run before OnLevelWasLoaded reads themes[themeID] and before the product
		// list below reads each theme's storeKitID.
		ThemeLoad();

		eTracker.Initialize();
		// Calls AnotherMinutePlayed every 60 seconds, starting one minute after launch.
		InvokeRepeating("AnotherMinutePlayed", 60, 60);
		eQuests.onClaimed += QuestClaimed;

		eReplay.Initialize();
		eReplay.onRecordingStartedEvent += this.RefreshUI;
		eTranslate.Initialize(englishFont, otherFont);
		eRating.Initialize(version, "https://play.google.com/store/apps/details?id=com.elvonia.Dive");
		eSocial.Initialize("diverdash", version);
		
		eAds.Initialize();
		eAds.onVideoSuccess += onVideoSuccess;
		eAds.onVideoFailed += onVideoFailed;
			
		// The store gets one product for the coin doubler plus one per theme, each built from the
		// same id prefix and the theme's storeKitID; ThemeBuy and FeatureShow build the same
		// strings.
		List<string> productIDs = new List<string>();
		productIDs.Add("com.elvonia.Dive.CoinDoubler");
		foreach(Theme themeX in themes) {
			productIDs.Add("com.elvonia.Dive." + themeX.storeKitID);
		}
		eIAP.Initialize(productIDs.ToArray());
		eIAP.onStoreSuccess += onStoreSuccess;
		eIAP.onStoreFailed += onStoreFailed;
		eIAP.onStoreRestore += onStoreRestore;
		eBonusTimer.Initialize();

		// Friend scores start empty here, so FriendCoinCheck finds nothing until entries are
		// added.
		allFriendScores = new Dictionary<string, int>();

		friendScores = new Dictionary<string, int>(allFriendScores);

		ePromo.Initialize("dive", "iphone");
	}

	/// <summary>
	/// Handles any completed purchase. An id containing "coindoubler", in any case, turns on the
	/// doubler; every other id unlocks the theme saved in buyID by ThemeBuy. Either way ads are
	/// switched off.
	/// </summary>
	void onStoreSuccess(string buyStoreID) {
    	if (debug) Debug.Log("GAMECONTROL: eIAP purchase success: " + buyStoreID);
		if (buyStoreID.ToLower().IndexOf("coindoubler") != -1) {
			coinDoubler = true;
			PlayerPrefs.SetInt("coinDoubler", 1);
			if (rewardSound) SoundPlay(rewardSound);
		} else {
			ThemeUnlock(buyID, true);
		}
		AdsDisable();
		RefreshUI();
	}

	void onStoreFailed(string buyStoreID) {
    	if (debug) Debug.Log("GAMECONTROL: eIAP purchase failed: " + buyStoreID);
	}

	/// <summary>
	/// Restore ids are matched on the text after the last dot, so "a.b.Theme" becomes "Theme". The
	/// doubler or the theme is granted, and restoreMessage set, only if not already owned; ads are
	/// switched off in every case.
	/// </summary>
	void onStoreRestore(string restoreID) {
    	if (debug) Debug.Log("GAMECONTROL: eIAP restore: " + restoreID);
		string[] idParts = restoreID.Split('.');
		string theName = idParts[idParts.Length - 1];
		if (theName.ToLower() == "coindoubler") {
			if (!coinDoubler) {
				coinDoubler = true;
				PlayerPrefs.SetInt("coinDoubler", 1);
				if (rewardSound) SoundPlay(rewardSound);
				restoreMessage = eTranslate.Translate("restored");
			}
		} else {
			// ThemeGetStoreOrder compares storeKitID without regard to case.
			int nextOrder = ThemeGetStoreOrder(theName);
			if (themes[nextOrder].status == "locked") {
				ThemeUnlock(nextOrder, false);
				restoreMessage = eTranslate.Translate("restored");
			}
		}
		AdsDisable();
		RefreshUI();
	}
	
	/// <summary>
	/// A finished rewarded video pays out through the "video" branch of Reward.
	/// </summary>
	void onVideoSuccess() {
		reward = "video";
		Reward();
	}

	void onVideoFailed() {
    	if (debug) Debug.Log("Video failed");
	}

	public void CheatToggle() {
		cheatsOn = !cheatsOn;
		RefreshUI();
	}

	public void StoreRestore() {
		eIAP.Restore();
	}

	/// <summary>
	/// With cheats on, the store is skipped and the purchase counts as successful at once.
	/// </summary>
	public void StoreBuy(string productID, bool consumable) {
		if (cheatsOn) {
			onStoreSuccess(productID);
		} else {
			eIAP.Buy(productID);
		}
	}

	public void BatteryToggle() {
		batteryConserved = !batteryConserved;
		PlayerPrefs.SetInt("batteryConserved", (batteryConserved == true) ? 1 : 0);
		if (batteryConserved == true) {
			Application.targetFrameRate = 30;
		} else {
			Application.targetFrameRate = 60;
		}
		RefreshUI();
	}
	
	public void TutorialToggle() {
		tutorial = !tutorial;
		PlayerPrefs.SetInt("tutorial", (tutorial == true) ? 1 : 0);
		RefreshUI();
	}

	public void SoundToggle() {
		soundOn = !soundOn;
		PlayerPrefs.SetInt("soundOn", (soundOn == true) ? 1 : 0);
		music.volume = (soundOn == true) ? 255 : 0;
		gameObject.GetComponent<AudioSource>().volume = (soundOn == true) ? 255 : 0;
		SoundPlay(scoreSound);
		RefreshUI();
	}

	/// <summary>
	/// Clears every saved key and resets the in-memory progress, leaving only theme 0 unlocked and
	/// selected.
	/// </summary>
	public void CheatClearAll() {
		PlayerPrefs.DeleteAll();
		for (int n = 0; n < themes.Length; n++) {
			themes[n].status = "locked";
			if (n == 0) {
				themes[n].status = "unlocked";
			}
		}
		themeID = 0;
		eBonusTimer.Initialize();
		coins = 0;	
		keys = 0;
		score = 0;
		bestScore = 0;
		coinDoubler = false;
		adsOn = true;
		RefreshUI();
	}
	
	/// <summary>
	/// Loading Main starts the first round; OnLevelWasLoaded on this object then builds it.
	/// </summary>
	void Start() {
		Application.LoadLevel("Main");
	}
	
	/// <summary>
	/// Prefers theme 1 while it is still locked. Otherwise it picks at random below maxRandom,
	/// skipping themes 0 and 1 until more than two freebies have been claimed. The pick may already
	/// be unlocked, and ThemeUnlock then just raises its play count.
	/// </summary>
	void ThemeUnlockRandom() {
		int nextID = 1;
		if (themes[nextID].status != "locked") {
			int minRandom = 2;
			int freebieCount = PlayerPrefs.GetInt("freebieCount", 0);
			if (freebieCount > 2) {
				minRandom = 0;
			}
			// The int overload of Random.Range excludes the maximum, so maxRandom itself is never
			// picked.
			nextID = UnityEngine.Random.Range(minRandom, maxRandom);
		}
		ThemeUnlock(nextID, true);
	}

	/// <summary>
	/// Marks a theme unlocked and uses its saved play count both as ownership and as a counter. The
	/// first unlock fires the characters-unlocked quest event. The count goes up unless it is
	/// already a nonzero multiple of 5, so 0 becomes 1 and 4 becomes 5, but 5 stays 5. With
	/// showMenu it also selects the theme and opens the inventory with reward sounds.
	/// </summary>
	void ThemeUnlock(int newThemeID, bool showMenu) {
		themes[newThemeID].status = "unlocked";
		int plays = PlayerPrefs.GetInt("theme_" + themes[newThemeID].id, 0);
		if (plays == 0) {
			eQuests.IncrementEvent("EVENT_CHARACTERS_UNLOCKED_ID", 1);
		}
		if (plays == 0 || plays % 5 != 0) {
			PlayerPrefs.SetInt("theme_" + themes[newThemeID].id, plays + 1);
		}
		if (showMenu) {
			ThemeSwitch(newThemeID, false);
			reward = "theme";
			rewardTheme = themes[newThemeID].id;
			gameObject.BroadcastMessage("DoAction", "Inventory", SendMessageOptions.DontRequireReceiver);
			gameObject.BroadcastMessage("UpdateBuyButton", SendMessageOptions.DontRequireReceiver);
			if (rewardSound) SoundPlay(rewardSound);
			if (themes[newThemeID].startSounds.Length > 0) {
				AudioClip nextSound = themes[newThemeID].startSounds[0];
				if (nextSound) SoundPlay(nextSound);
			}
		}
		UpdateThemeCount();
	}

	public void ThemeBuy(int newThemeID) {
		if (cheatsOn) {
			ThemeUnlock(newThemeID, true);
		} else {
			eIAP.Buy("com.elvonia.Dive." + themes[newThemeID].storeKitID);
			buyID = newThemeID;
		}
	}

	void ThemeLoad() {
		// Reads the saved theme id, falling back to the first theme's id.
		String nextThemeID = PlayerPrefs.GetString("themeID", themes[0].id);
		themeID = ThemeGetOrder(nextThemeID);
		
		string consoleMessage = string.Empty;
		for(int n = 0; n < themes.Length; n++) {
			// A nonzero play count means unlocked; otherwise the saved status string is used,
			// defaulting to locked.
			int plays = PlayerPrefs.GetInt("theme_" + themes[n].id, 0);
			if (plays == 0) {
				themes[n].status = PlayerPrefs.GetString("theme_" + themes[n].id, "locked");
			} else {
				themes[n].status = "unlocked";
			}
			if (!themes[n].hidden) {
				maxRandom = n + 1;
			}
			// Theme 0 is always unlocked and gets a play count of 1, so later checks treat it as
			// owned.
			if (n == 0) {
				themes[n].status = "unlocked";
				if (plays == 0) {
					PlayerPrefs.SetInt("theme_" + themes[n].id, 1);
				}
			}
			consoleMessage = consoleMessage + "\n" + themes[n].storeKitID;
		}

		Debug.Log(consoleMessage);
	}
	
	/// <summary>
	/// Returns the index of the theme whose id matches exactly. If none matches, the loop runs to
	/// the end and the result equals themes.Length.
	/// </summary>
	public int ThemeGetOrder(string themeName) {
		int nextOrder = 0;
		foreach(Theme themeX in themes) {
			if (themeName == themeX.id) {
				break;
			}
			nextOrder++;
		}
		return nextOrder;
	}

	/// <summary>
	/// Same search as ThemeGetOrder, but on storeKitID and without regard to case.
	/// </summary>
	int ThemeGetStoreOrder(string themeName) {
		int nextOrder = 0;
		foreach(Theme themeX in themes) {
			if (themeName.ToLower() == themeX.storeKitID.ToLower()) {
				break;
			}
			nextOrder++;
		}
		return nextOrder;
	}
	
	/// <summary>
	/// Returns the matching Theme or null when no id matches.
	/// </summary>
	public Theme ThemeGetTheme(string themeName) {
		Theme newTheme = null;
		foreach(Theme themeX in themes) {
			if (themeName == themeX.id) {
				newTheme = themeX;
				break;
			}
		}
		return newTheme;
	}

	/// <summary>
	/// Saves the choice at once, so ThemeLoad picks it next launch. The new theme's prefabs appear
	/// only once the level reloads, which the Restart broadcast asks for.
	/// </summary>
	public void ThemeSwitch(int newThemeID, bool restart) {
		themeID = newThemeID;
		PlayerPrefs.SetString("themeID", themes[themeID].id);
		if (restart) {
			gameObject.BroadcastMessage("DoAction", "Restart", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Runs after every load of a scene, including GameReload and GameQuickStart. It copies the
	/// current theme's prefabs, colours and sounds into fields, then calls InitGame to build the
	/// pools.
	/// </summary>
	void OnLevelWasLoaded(int level)	{
		Theme nextTheme = themes[themeID];
		playerPrefab = nextTheme.player;
		Transform nextPrefab = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
		nextPrefab.position = Vector3.zero;
		
		backgroundPrefab = nextTheme.background;
		nextPrefab = Instantiate(backgroundPrefab, Vector3.zero, Quaternion.identity);
		nextPrefab.position = Vector3.zero;
		
		// Random.Range(0, 2) gives 0 or 1, so the two obstacle types swap pool halves about half
		// the time.
		if (UnityEngine.Random.Range(0, 2) == 1) {
			obstaclePrefab = nextTheme.obstacle;
			obstacle2Prefab = nextTheme.obstacle2;
		} else {
			obstaclePrefab = nextTheme.obstacle2;
			obstacle2Prefab = nextTheme.obstacle;
		}
		
		buttonBackground = nextTheme.buttonBackground;
		buttonForeground = nextTheme.buttonForeground;
		wipeColor = nextTheme.wipeColor;
		startSounds = nextTheme.startSounds;
		randomSounds = nextTheme.randomSounds;
		
		InitGame();
	}

	/// <summary>
	/// Speeds up play after each obstacle, except in the tutorial. The step is 0.5 divided by
	/// (obstacleCount + 1), clamped to 0.001 to 0.01. It stays at 0.01 until about the 49th
	/// obstacle, is 0.005 at 99, and bottoms out at 0.001 from 499 on.
	/// </summary>
	void TimeIncr() {
		if (state != "playing") return;
		if (tutorial) return;
		float relaxRate = Mathf.Clamp(.5f / (obstacleCount + 1), .001f, .01f);
		timeMultiplier = timeMultiplier + relaxRate;
	}

	/// <summary>
	/// Resets the run and creates fresh pools each time a level loads. Objects appear at a y of 8
	/// or 10 and stay visible until HideAndReady deactivates them 0.1 seconds later, moves to the
	/// title state and starts the scroll.
	/// </summary>
	void InitGame() {
		state = "preloading";
		scrollVector = new Vector3(0, 0, 0);
		baseScrollVector = scrollVector;
		direction = 1;
		nextCoinScore = 8;
		
		timeMultiplier = startTimeMultiplier;	
		unlocked100 = false;
		rewardTheme = string.Empty;
		restoreMessage = string.Empty;
		
		score = 0;
		AddScore(0);
		
		obstacleCount = 0;
		keyDownBonus = 1;

		coinGOs = new GameObject[poolSize];
		for(int n = 0;n < coinGOs.Length;n++){
			Transform instance = Instantiate(coinPrefab, new Vector3(0,8, 0), Quaternion.identity);
			if (instance) {
				instance.name = "Coin" + n;
				coinGOs[n] = instance.gameObject;
			}
		}

		specialGOs = new GameObject[specials.Length];
		for(int n = 0;n < specialGOs.Length;n++){
			Transform instance = Instantiate(specials[n], new Vector3(0,8, 0), Quaternion.identity);
			if (instance) {
				instance.name = specials[n].name;
				specialGOs[n] = instance.gameObject;
			}
		}

		// The first poolSize slots hold obstaclePrefab and the rest hold obstacle2Prefab;
		// AddObstacle picks a half by the sign of the side it rolls.
		obstacles = new GameObject[poolSize * 2];
		for(int q = 0;q < obstacles.Length;q++){
			Transform instance;
			if (q < poolSize) {
				instance = Instantiate(obstaclePrefab, new Vector3(0,10, 0), Quaternion.identity);
			} else {
				instance = Instantiate(obstacle2Prefab, new Vector3(0,10, 0), Quaternion.identity);
			}
			if (instance) {
				instance.name = "OBJ" + q;
				obstacles[q] = instance.gameObject;
			}
		}

		Invoke("HideAndReady", 0.1f);
		RefreshUI();

		if (specialStartSounds.Length > 0) {
			SoundPlay(specialStartSounds[UnityEngine.Random.Range(0, specialStartSounds.Length)]);
		}
	}
	
	void HideAndReady() {
		// Scrolling starts here at -4 units per second on y, so the scene moves even on the title
		// screen. Update skips the title state, though, so obstacles start only in demo and later.
		scrollVector = new Vector3(0, -4, 0);
		baseScrollVector = scrollVector;
		for(int n = 0;n < coinGOs.Length;n++) {
			coinGOs[n].SetActive(false);
		}
		for(int n = 0;n < specialGOs.Length;n++) {
			specialGOs[n].SetActive(false);
		}
		for(int n = 0;n < obstacles.Length;n++) {
			obstacles[n].SetActive(false);
		}
		state = "title";
		// Set by GameQuickStart, so a reload goes straight into a new game without waiting on the
		// title.
		if (quickStart == true) {
			gameObject.BroadcastMessage("DoAction", "Start", SendMessageOptions.DontRequireReceiver);
		}

		// Three seconds after the title appears, the attract demo starts unless a game has begun;
		// GameStart cancels this Invoke.
		Invoke("StartDemo", 3f);
	}

	void StartDemo() {
		if (state != "playing") {
			state = "demo";
		}
	}

	/// <summary>
	/// Adds howMuch times the current chain bonus, then raises the bonus. With the bonus at 1,
	/// three points in a row add 1, 2 and 3, giving 6. The sound check and pitch use the raised
	/// bonus: the sound plays once the product exceeds 2, and the pitch is 1 + (bonus - 3) × 0.5,
	/// clamped to 1 to 3. A bonus of 5 gives pitch 2.
	/// </summary>
	public void AddScore(int howMuch) {
		if (state != "playing") return;  //only in state playing
		score = score + (howMuch * keyDownBonus);
		keyDownBonus++;

		// An increase of 0 on a multiple of ten flips the direction again as well.
		if (score % 10 == 0) {
			direction = direction * -1;
		}

		if (scoreSound && (howMuch * keyDownBonus) > 2) {
			SoundPlay(scoreSound);
			float nextPitch = Mathf.Clamp(1 + (keyDownBonus - 3) * 0.5f, 1, 3);
			gameObject.GetComponent<AudioSource>().pitch = nextPitch;
		}

		// The first time a run reaches 100 sets unlocked100, which GameOverMenu uses to award the
		// Centurion theme.
		if (score >= 100 && unlocked100 == false) {
			unlocked100 = true;
			if (sound100 != null) {
				SoundPlay(sound100[UnityEngine.Random.Range(0, sound100.Length)]);
			}
			collectMessage = eTranslate.Translate("centurion") + "!";
		}

		if (updateUIListener != null) {
			updateUIListener();
		}
	}

	/// <summary>
	/// Spawns a coin from the pool or, sometimes, one special in its place, at x = ±3 above the
	/// next obstacle row. Random.Range(-1, 1) gives -1 or 0, and Mathf.Sign returns 1 for 0, so the
	/// side is -3 or 3.
	/// </summary>
	void ShowCoin(string theName) {
		float startX = Mathf.Sign(UnityEngine.Random.Range(-1, 1)) * 3;

		bool showCoin = true;
		int newSpecial = UnityEngine.Random.Range(0, specialGOs.Length);
		if (specialReady == true) {
			string newSpecialLabel = specialGOs[newSpecial].name;
			if (specialCount.ContainsKey(newSpecialLabel) && score > 15) {
				int specialHowMany = specialCount[newSpecialLabel];
				// A special needs a score above 15, a count still below specialsRequired, and a
				// roll of 0 in a range of (count + 1) × 2 clamped to 3 to 17. So 0 collected gives
				// a 1 in 3 chance and 1 collected gives 1 in 4.
				if (specialHowMany < specialsRequired && UnityEngine.Random.Range(0, Mathf.Clamp((specialHowMany + 1) * 2, 3, 17)) == 0) {
					showCoin = false;
					specialReady = false;
					Invoke("SpecialReady", 30f);
				}
			}
		}

		if (showCoin == true) {
			// Uses the first inactive pooled coin; if all are active, no coin appears.
			for(int n = 0;n < poolSize;n++){
				if(!coinGOs[n].activeSelf){
					coinGOs[n].SetActive(true);
					coinGOs[n].SendMessage("Init", new Vector3(startX, startY + (spacing * .5f), -0.45f), SendMessageOptions.DontRequireReceiver);
					coinGOs[n].SendMessage("Rename", theName, SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
		} else {
			// A special already on screen is not restarted, so that call spawns nothing.
			if (!specialGOs[newSpecial].activeSelf) {
				specialGOs[newSpecial].SetActive(true);
				specialGOs[newSpecial].SendMessage("Init", new Vector3(startX, startY + (spacing * .5f), -0.45f), SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void SpecialReady() {
		specialReady = true;
	}

	/// <summary>
	/// Gives the first friend whose score is at most the current score plus 2 a named coin, then
	/// removes the friend so each one appears once per list. GameStart refills the list only in the
	/// editor.
	/// </summary>
	void FriendCoinCheck() {
		if (friendScores.Count == 0) return;
		
		string friendName = string.Empty;
		foreach (KeyValuePair<string,int> kpX in friendScores) {
			if (kpX.Value <= (score + 2)) {
				friendName = kpX.Key;
				break;
			}
		}
		if (friendName != string.Empty) {
			ShowCoin(friendName);
			friendScores.Remove(friendName);
		}
	}

	/// <summary>
	/// Drops the next obstacle, resets the scroll counter, counts it while playing and adds a point
	/// from the third counted obstacle on. Random.Range(-2, 2) gives -2 to 1. A negative side uses
	/// the second pool half and otherwise the first. If that half has no inactive object, nothing
	/// appears, but the counter, score and speed still change.
	/// </summary>
	void AddObstacle() {
		int randSide = UnityEngine.Random.Range(-2, 2);
		float lastX = 0;
		if (tutorial == true) {
			tutorialCount++;
			// Every second tutorial obstacle reuses the previous side, and its x is copied from
			// the previous object after Init places it.
			if (tutorialCount % 2 == 0) {
				if (lastObj != null) {
					lastX = lastObj.transform.position.x;
				}
				randSide = lastPosX;
			}
			lastPosX = randSide;
		}
		int startRange = 0;
		int finalRange = poolSize;
		if (randSide < 0) {
			startRange = poolSize;
			finalRange = poolSize * 2;
		}
		for (int n = startRange;n < finalRange;n++) {
			if(!obstacles[n].activeSelf){
				obstacles[n].SetActive(true);

				obstacles[n].SendMessage("Init", new Vector3(randSide, startY, -0.5f), SendMessageOptions.DontRequireReceiver);
				// An x of exactly 0 counts as nothing to copy, so the position set by Init stays.
				if (lastX != 0) {
					obstacles[n].transform.position = new Vector3(lastX, obstacles[n].transform.position.y, obstacles[n].transform.position.z);
				}
				lastObj = obstacles[n];
				break;
			}
		}

		lastDropY = 0;
		
		if (state == "playing") {
			obstacleCount++;
		}
		// obstacleCount only grows while playing, so no points are added here in the demo or
		// tutorial, and AddScore ignores those states anyway.
		if (obstacleCount > 2) {
			AddScore(1);
		}
		TimeIncr();
	}


	/// <summary>
	/// Saves the coin total at once, so coins survive a crash or quit. Negative amounts spend coins
	/// and are not checked against the balance.
	/// </summary>
	public void AddCoin(int howMany) {
		coins = coins + howMany;
		PlayerPrefs.SetInt("coins", coins);
		if (updateUIListener != null) {
			updateUIListener();
		}
	}

	public void AddKey(int howMany) {
		keys = keys + howMany;
		PlayerPrefs.SetInt("keys", keys);
		if (updateUIListener != null) {
			updateUIListener();
		}
	}
	
	public void RewardCharacters() {
		reward = "freebieCharacter";
		gameObject.BroadcastMessage("DoAction", "UnlockCoins", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Pays out whatever reward the field reward names. Callers set reward first: the store video
	/// handler, ClaimReward, FeatureShow or RewardCharacters. Coin rewards are doubled when
	/// coinDoubler is on and broadcast RewardCoins. A theme reward only plays the sound and
	/// broadcasts RewardTheme.
	/// </summary>
	public void Reward() {
		string callBack = "RewardTheme";
		if (reward == "freebieCharacter") {
			rewardAmount = (UnityEngine.Random.Range(10, 16)) * 10; // 100 to 150
			if (UnityEngine.Random.Range(0, 10) == 0) {
				rewardAmount = (UnityEngine.Random.Range(15, 23)) * 10; // 150 to 220
			}
			if (coinDoubler == true) rewardAmount = rewardAmount * 2;
			AddCoin(rewardAmount);
			callBack = "RewardCoins";
			if (rewardSound) SoundPlay(rewardSound);
			gameObject.BroadcastMessage("DoAction", callBack, SendMessageOptions.DontRequireReceiver);
			feature = string.Empty;
		} else if (reward == "theme") {
			if (rewardSound) SoundPlay(rewardSound);
			gameObject.BroadcastMessage("DoAction", callBack, SendMessageOptions.DontRequireReceiver);
		} else if (reward == "video") {
			rewardAmount = 20;
			if (coinDoubler == true) rewardAmount = rewardAmount * 2;
			AddCoin(rewardAmount);
			callBack = "RewardCoins";
			if (rewardSound) SoundPlay(rewardSound);
			gameObject.BroadcastMessage("DoAction", callBack, SendMessageOptions.DontRequireReceiver);
		} else if (reward == "quest") {
			// The quest amount comes in through ClaimReward, which sets rewardAmount before
			// calling here.
			if (coinDoubler == true) rewardAmount = rewardAmount * 2;
			AddCoin(rewardAmount);
			callBack = "RewardCoins";
			if (rewardSound) SoundPlay(rewardSound);
			gameObject.BroadcastMessage("DoAction", callBack, SendMessageOptions.DontRequireReceiver);
		} else if (reward == "freebie") {
			// The first two freebies pay more, and the stored count also lets ThemeUnlockRandom
			// choose from every theme after more than two.
			int freebieCount = PlayerPrefs.GetInt("freebieCount", 0);
			if (freebieCount < 2) {
				rewardAmount = (UnityEngine.Random.Range(10, 13)) * 10;  // 100 to 120
			} else {
				rewardAmount = (UnityEngine.Random.Range(6, 11)) * 10;  // 60 to 100
				if (UnityEngine.Random.Range(0, 10) == 0) {
					rewardAmount = (UnityEngine.Random.Range(10, 15)) * 10; //100 to 140
				}
			}
			PlayerPrefs.SetInt("freebieCount", freebieCount + 1);
			if (coinDoubler == true) rewardAmount = rewardAmount * 2;
			AddCoin(rewardAmount);
			callBack = "RewardCoins";
			if (rewardSound) SoundPlay(rewardSound);
			gameObject.BroadcastMessage("DoAction", callBack, SendMessageOptions.DontRequireReceiver);
		} else if (reward == "character") {
			ThemeUnlockRandom();
			feature = string.Empty;
		}
	}
	
	/// <summary>
	/// Opens the game-over menu once a coin reward screen is done.
	/// </summary>
	public void RewardCoinsMenuAfter() {
		gameObject.BroadcastMessage("DoAction", "GameOver", SendMessageOptions.DontRequireReceiver);
	}

	public void FeatureVideoCheck() {
		if (feature == "EarnStarsActive") {
			FeatureChoose();
		}
	}

	/// <summary>
	/// Picks the next promoted feature shown after a game and never repeats the previous one. The
	/// fixed checks run in order, so a later match wins: a free smash when the bonus timer reads
	/// "0:00" beats a paid smash with 100 or more coins, which beats the one-in-three video offer.
	/// Only when none match does it choose a promo or a random entry from a list.
	/// </summary>
	public void FeatureChoose() {
		string prevFeature = feature;
		string nextFeature = string.Empty;

		if (eAds.VideoIsReady() && prevFeature != "EarnStarsActive" && !eReplay.isPrimed && UnityEngine.Random.Range(0, 3) == 0) {
			nextFeature = "EarnStarsActive";
		}
		
		if (coins >= 100 && prevFeature != "SmashBuyActive") {
			nextFeature = "SmashBuyActive";
		}
		
		if (eBonusTimer.MinutesToGo() == "0:00" && prevFeature != "SmashFreeActive") {
			nextFeature = "SmashFreeActive";
		}
		
		// Chosen before the branch, so upsellID also feeds GetData("upsell_price") when another
		// feature wins.
		upsellID = RandomLockedID();
		
		if (nextFeature == string.Empty) {
			
			if (ePromo.fresh == true) {
				nextFeature = "PromoActive";
			} else {
					List<string> nextWeightedList = new List<string>();
					if (prevFeature != "MoreGamesActive") {
						nextWeightedList.Add("MoreGamesActive");
					}
					if (prevFeature != "InventoryActive") {
						nextWeightedList.Add("InventoryActive");
					}
					if (eSocial.LoggedIn() && prevFeature != "LeaderboardActive") {
						nextWeightedList.Add("LeaderboardActive");
					}
					if (!eRating.IsRated() && score > 20 && prevFeature != "RateUsActive") {
						nextWeightedList.Add("RateUsActive");
					}
					if (ePromo.ready && !ePromo.clicked && prevFeature != "PromoActive") {
						nextWeightedList.Add("PromoActive");
					}
					if (coins >= 50 && coins < 100 && prevFeature != "SmashStars") {
						nextWeightedList.Add("SmashStars");
					}
					if (coinDoubler == false && eIAP.ready && prevFeature != "CoinDoublerActive") {
						nextWeightedList.Add("CoinDoublerActive");
					}
					if (eBonusTimer.MinutesToGo() != "0:00" && prevFeature != "SmashTime") {
						nextWeightedList.Add("SmashTime");
					}
					// Added twice to double its weight. With three other entries, the upsell is
					// picked 2 times in 5.
					if (upsellID != 0) {
						nextWeightedList.Add("UpsellActive");
						nextWeightedList.Add("UpsellActive");
					}
				
				nextFeature = nextWeightedList[UnityEngine.Random.Range(0, nextWeightedList.Count)];
			}
		}
		feature = nextFeature;
		if (feature == "UpsellActive") {
			gameObject.BroadcastMessage("UpdateUpsellIcon", SendMessageOptions.DontRequireReceiver);
		}
		if (feature == "InviteRewardActive") {
			UpdateCharacterRewardIcon();
		}
	}

	public void UpdateCharacterRewardIcon() {
		gameObject.BroadcastMessage("UpdateFriendRewardIcon", "Monkey", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Returns a random locked, non-hidden theme index from 1 up, or 0 when none is locked. Since
	/// theme 0 is always unlocked, 0 serves as "none" for callers.
	/// </summary>
	int RandomLockedID() {
		List<int> lockedIDs = new List<int>();
		int nextID = 0;
		for(int n = 1; n < maxRandom; n++) {
			if (themes[n].status == "locked") {
				lockedIDs.Add(n);
			}
		}
		if (lockedIDs.Count > 0) { 
			nextID = lockedIDs[UnityEngine.Random.Range(0, lockedIDs.Count)];
		}
		return nextID;
	}

	public void MoreGames() {
		eAds.MoreGames();
	}

	/// <summary>
	/// Acts on the feature shown by FeatureChoose. Smash features set reward before the unlock
	/// screen opens, so Reward later pays the matching kind.
	/// </summary>
	public void FeatureShow() {
		if (feature == "InviteRewardActive" || feature == "InviteFriendsActive") {
			gameObject.BroadcastMessage("DoAction", "FriendInvite", SendMessageOptions.DontRequireReceiver);
		} else if (feature == "UpsellActive") {
			ThemeBuy(upsellID);
		} else if (feature == "PromoActive") {
			ePromo.Download();
		} else if (feature == "CoinDoublerActive") {
			StoreBuy("com.elvonia.Dive.CoinDoubler", false);
		} else if (feature == "InventoryActive") {
			gameObject.BroadcastMessage("DoAction", "Inventory", SendMessageOptions.DontRequireReceiver);
		} else if (feature == "MoreGamesActive") {
			MoreGames();
		} else if (feature == "ShareActive") {
			gameObject.BroadcastMessage("DoAction", "Share", SendMessageOptions.DontRequireReceiver);
		} else if (feature == "LeaderboardActive") {
			eSocial.ShowUI();
		} else if (feature == "RateUsActive") {
			eRating.Show();
		} else if (feature == "EarnStarsActive") {
			eAds.VideoShow();
		} else if (feature == "SmashBuyActive") {
			reward = "character";
			gameObject.BroadcastMessage("DoAction", "Unlock", SendMessageOptions.DontRequireReceiver);
		} else if (feature == "SmashFreeActive") {
			reward = "freebie";
			eBonusTimer.Reset();
			gameObject.BroadcastMessage("DoAction", "UnlockCoins", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void CheatFreebieIncr(int howMuch) {
		int freebieCount = PlayerPrefs.GetInt("freebieCount", 0);
		PlayerPrefs.SetInt("freebieCount", freebieCount + howMuch);
		RefreshUI();
	}

	/// <summary>
	/// Returns display text for a key asked for by UI objects. Most flags come back as "on" or
	/// "off", and any key not listed is passed to the translator as a string key.
	/// </summary>
	public string GetData(string whichVar) {
		string returnString = string.Empty;
		switch (whichVar)  {
			case "collectmessage":
				returnString = collectMessage;
			break;
			case "eggs":
			case "boots":
				if (specialCount.ContainsKey(whichVar)) {
					returnString = string.Empty + specialCount[whichVar];
				} else {
					returnString = "0";
				}
			break;
			case "freegame":
				returnString = string.Empty + (ePromo.FreeGame() ? "on" : "off");
				Debug.Log("LoggedIN: " + returnString);
			break;
			case "logged_in":
				returnString = string.Empty + (eSocial.LoggedIn() ? "on" : "off");
				Debug.Log("LoggedIN: " + returnString);
			break;
			case "friend_desc1":
				// The translated text is a format string whose {0} receives friendBonus.
				returnString = string.Format(eTranslate.Translate("friend_desc1"), friendBonus);
			break;
			case "invite_desc1":
				returnString = string.Format(eTranslate.Translate("invite_desc1"), friendBonus);
			break;
			case "replay_available":
				returnString = string.Empty + (eReplay.Available() ? "on" : "off");
			break;
			case "recording":
				returnString = string.Empty + (eReplay.isPrimed ? "on" : "off");
			break;
			case "replay_button":
				if (eReplay.isPrimed) {
					returnString = eTranslate.Translate("stop_recording");
				} else {
					returnString = eTranslate.Translate("start_recording");
				}
			break;
			case "remove_ads":
				if (adsOn) {
					returnString = eTranslate.Translate("remove_ads");
				} else {
					returnString = string.Empty;
				}
			break;
			case "upsell_price":
				returnString = string.Empty + (eIAP.GetPrice("com.elvonia.Dive." + themes[upsellID].storeKitID));
			break;	
			case "press_to_dash":
				returnString = eTranslate.Translate("press_to_dash");
			break;	
			case "restoreMessage":
				returnString = restoreMessage;
			break;
			case "battery":
				returnString = string.Empty + (batteryConserved == true ? "on" : "off");
			break;
			case "tutorial":
				returnString = string.Empty + (tutorial == true ? "on" : "off");
			break;
			case "sound":
				returnString = string.Empty + (soundOn == true ? "on" : "off");
			break;
			case "coinDoubler":
				returnString = string.Empty + (coinDoubler == true ? "on" : "off");
			break;
			case "tutorialHint":
				returnString = tutorialHint;
			break;
			case "promoOffer":
				returnString = ePromo.offer;
			break;
			case "friendCoins":
				if (UnityEngine.Random.Range(0, 2) == 1) {
					returnString = "Friend Coins";
				} else {
					returnString = "Invite Friends";
				}
			break;
			case "cheats":
				returnString = "Cheats " + (cheatsOn == true ? "ON" : "OFF");
			break;
			case "freebieCount":
				returnString = "Freebies: " + PlayerPrefs.GetInt("freebieCount", 0);
			break;
			case "themeName":
				returnString = themes[themeID].id;
			break;
			case "rewardAmount":
				returnString = string.Empty + rewardAmount;
			break;
			case "timeLeft":
				returnString = eBonusTimer.MinutesToGo();
			break;
			case "coinsNeeded":
				returnString = string.Empty + coins + "/100";
			break;
			case "feature":
				returnString = feature;
			break;
			case "score":
				returnString = string.Empty + score;
			break;
			case "coins":
				returnString = string.Empty + coins;
			break;
			case "scoreFinal":
				returnString = eTranslate.Translate("score") + ": " + score + "\n" + eTranslate.Translate("best") + ": " + bestScore;
			break;
			case "top":
				returnString = "top " + bestScore;
			break;
			case "title":
				returnString = title; 
			break;
			case "version":
				returnString = "v." + version; 
			break;
			case "bonus":
				// keyDownBonus is one ahead of the multiplier just used, so a bonus of 3 shows
				// "x2", and 2 or less shows nothing.
				if (keyDownBonus <= 2) {
					returnString = string.Empty;
				} else {
					returnString = "x" + (keyDownBonus - 1);
				}
			break;		
			case "ad_ready":
				returnString = eAds.VideoIsReady() ? "on" : "off";
				break;	
			case "ios":
				returnString = "off";
			break;
			default:
				returnString = eTranslate.Translate(whichVar);
			break;
		}
		return returnString;
	}
	
	/// <summary>
	/// Dash control used in demo and tutorial, where Update leaves input alone. Dashing is granted
	/// only in those two states. accelerator is read before it is set to 1.1, so the first dash
	/// runs at twice the base speed and later ones at 2.2 times.
	/// </summary>
	public void TutorialDash(bool dashIt) {
		bool prevDashing = dashing;
		if (dashIt && (state == "demo" || state == "tutorial")) {
			dashing = true;
			scrollVector = baseScrollVector * 2f * accelerator;
			accelerator = 1.1f;
		} else {
			dashing = false;
			scrollVector = baseScrollVector;
			accelerator = 1;
		}
		
		// In the tutorial the world freezes (timeMultiplier 0) while the held button disagrees
		// with the dash state, and runs at start speed once it matches, so the player learns by
		// holding or releasing.
		if (state == "tutorial") {
			if (dashing == true) {
				tutorialHint = eTranslate.Translate("tute_hint1");
				if (Input.GetMouseButton(0) == true) {
					timeMultiplier = startTimeMultiplier;
				} else {
					timeMultiplier = 0;
				}
			} else {
				tutorialHint = eTranslate.Translate("tute_hint2");
				if (Input.GetMouseButton(0) == false) {
					timeMultiplier = startTimeMultiplier;
				} else {
					timeMultiplier = 0;
				}
			}
			if (updateUIListener != null) {
				updateUIListener();
			}
		}
		
		keyDownBonus = 1;
		if (prevDashing != dashing) {
			DashingChanged();
		}
	}

	/// <summary>
	/// Each frame it handles dash input while playing, adds up the distance scrolled and spawns the
	/// next obstacle and pickup. With the base speed of -4 and the start multiplier of 0.75, the
	/// distance grows 3 units a second, so a spacing of 6 drops an obstacle every 2 seconds until
	/// dashing or TimeIncr speeds it up.
	/// </summary>
	void Update()	{
		if (state == "preloading") return;
		if (state == "title") return;
		bool prevDashing = dashing;
		
		if (state != "demo" && state != "tutorial") {
			if (Input.GetMouseButton(0) == true && state == "playing") {
				dashing = true;
				// Dash speed uses the factor from before this frame's increase; at the 2.5 limit
				// the scroll is 5 times the base, -20 units a second.
				scrollVector = baseScrollVector * 2f * accelerator;
				accelerator = Mathf.Clamp(accelerator + Time.deltaTime, 1f, 2.5f);
			} else {
				dashing = false;
				scrollVector = baseScrollVector;
				accelerator = 1;
				// Letting go ends the chain, so the next point scores at 1 again.
				keyDownBonus = 1;
			}
		}
		lastDropY = lastDropY + (scrollVector.y * Time.deltaTime * timeMultiplier);
		if (Mathf.Abs(lastDropY) >= spacing) {
			AddObstacle();
			if (score >= nextCoinScore) {
				if (nextCoinScore == 98) {
					ShowCoin("Centurion");
				} else {
					ShowCoin(string.Empty);
				}
				// Moves the target to the next score ending in 8. For example, 8 gives
				// (10/10)*10+8 = 18, 17 gives floor(1.9)*10+8 = 18, and 98 gives 108, so the coin
				// at 98 is the Centurion one.
				nextCoinScore = Mathf.FloorToInt((score + 2) / 10f) * 10 + 8;
			} else {
				FriendCoinCheck();
			}
		}

		if (prevDashing != dashing) {
			DashingChanged();
		}
	}
	
	void ResetObstacles() {
		foreach(GameObject objX in obstacles){
			objX.SetActive(false);
		}
	}
	
	/// <summary>
	/// Starts a round from title, demo or tutorial and does nothing in any other state. With the
	/// tutorial on, the first call only enters the tutorial state and asks the question; a second
	/// call from there drops the first obstacle. The matching menu is broadcast after one second.
	/// </summary>
	public void GameStart() {
		if (!(state == "title" || state == "demo" || state == "tutorial")) return;
		
		CancelInvoke("StartDemo");

		timeMultiplier = startTimeMultiplier;	
		lastDropY = 0;
		keyDownBonusHistory = new List<int>();
		startCoins = coins;
		
		if (Application.isEditor) {
			friendScores = new Dictionary<string, int>(allFriendScores);
		}
		
		ResetObstacles();
		if (startSounds.Length > 0) {
			SoundPlay(startSounds[UnityEngine.Random.Range(0, startSounds.Length)]);
		}
		
		CancelInvoke("RandomSound");
		if (randomSounds.Length > 0) {
			// The first ambient sound comes 5 to 9 seconds in; RandomSound then repeats itself
			// every 10 to 19 seconds while playing.
			Invoke("RandomSound", 5 + UnityEngine.Random.Range(0, 5));
		}
		
		if (tutorial == true && state != "tutorial") {
			gameMenu = "TutorialQuestion";
			state = "tutorial";
		} else if (tutorial == true) {
			gameMenu = "Tutorial";
			state = "tutorial";
			AddObstacle();
		} else {
			gameMenu = "Main";
			state = "playing";
			AddObstacle();
		}
		
		Invoke("ShowGameMenu", 1f);
	}

	int lowScoreCounter = 0;
	/// <summary>
	/// Turns the tutorial off and saves that. It sets state to demo because GameStart accepts only
	/// title, demo or tutorial, and from there it starts a normal playing round.
	/// </summary>
	public void TutorialDone() {
		TutorialToggle();
		lowScoreCounter = 0;
		state = "demo";
		GameStart();
	}

	void ShowGameMenu() {
		gameObject.BroadcastMessage("DoAction", gameMenu, SendMessageOptions.DontRequireReceiver);
	}

	void RandomSound() {
		if (state != "playing") return;
		if (randomSounds.Length > 0) {
			SoundPlay(randomSounds[UnityEngine.Random.Range(0, randomSounds.Length)]);
		}
		Invoke("RandomSound", 10 + UnityEngine.Random.Range(0, 10));
	}
	
	public void GameQuickStart() {
		quickStart = true;
		Application.LoadLevel("Main");
	}

	public void GameReload() {
		Application.LoadLevel("Main");
	}

	public void UpdateTitle(string newTitle) {
		// A "\nCrash" title is kept when asked to clear it; any other new title replaces it.
		if (title == "\nCrash" && newTitle == string.Empty) return;
		title = newTitle;
		gameObject.BroadcastMessage("UpdateUI", SendMessageOptions.DontRequireReceiver);
	}

	public void RefreshUI() {
		gameObject.BroadcastMessage("UpdateUI", SendMessageOptions.DontRequireReceiver);
	}

	void AnotherMinutePlayed() {
		eTracker.IncrInt("minutes_played", 1, true);
		eQuests.IncrementEvent("EVENT_MINUTES_PLAYED_ID", 1);
	}

	/// <summary>
	/// Counts unlocked themes and reports progress toward the 10, 20 and 30 character achievements
	/// as a clamped percent. For example, 5 unlocked gives 50, 25 and about 16.7.
	/// </summary>
	void UpdateThemeCount() {
		int count = 0;
		foreach(Theme themeX in themes) {
			if (themeX.status == "unlocked") count++;
		}
		eTracker.SetInt("characters_unlocked", count, true);
			eSocial.ReportProgress("ACHIEVEMENT_CHARACTERS_10_ID", Mathf.Clamp(eTracker.GetInt("characters_unlocked", 0) * 100f / 10f, 0f, 100f));
			eSocial.ReportProgress("ACHIEVEMENT_CHARACTERS_20_ID", Mathf.Clamp(eTracker.GetInt("characters_unlocked", 0) * 100f / 20f, 0f, 100f));
			eSocial.ReportProgress("ACHIEVEMENT_CHARACTERS_30_ID", Mathf.Clamp(eTracker.GetInt("characters_unlocked", 0) * 100f / 30f, 0f, 100f));
	}

	/// <summary>
	/// Runs only from the playing state, so repeated calls do nothing. It records stats, saves a
	/// best score, reports achievements and quest events, then opens the end menus after two
	/// seconds.
	/// </summary>
	public void GameOver() {
		if (state != "playing") return;
		state = "gameover";
		MusicStop();
		// lowScoreCounter counts scoreless games in a row; on the sixth the in-memory tutorial
		// flag is set, without saving it to PlayerPrefs.
		if (score < 1) {
			lowScoreCounter++;
			if (lowScoreCounter > 5) {
				tutorial = true;
			}
		} else {
			lowScoreCounter = 0;
		}
		eTracker.IncrInt("games_played", 1, false);
		eTracker.IncrInt("points_scored", score, false);
		eTracker.IncrInt("coins_collected", coins - startCoins, false);
		if (score >= bestScore) {
			bestScore = score;
			PlayerPrefs.SetInt("bestScore", bestScore);
		}

		// Each achievement gets score over its target as a percent, clamped to 100; a score of 50
		// reports 50, 25 and 10.
		eSocial.ReportProgress("ACHIEVEMENT_SCORE_100_ID", Mathf.Clamp(score * 100f / 100f, 0f, 100f));
		eSocial.ReportProgress("ACHIEVEMENT_SCORE_200_ID", Mathf.Clamp(score * 100f / 200f, 0f, 100f));
		eSocial.ReportProgress("ACHIEVEMENT_SCORE_500_ID", Mathf.Clamp(score * 100f / 500f, 0f, 100f));
		eSocial.ReportProgress("ACHIEVEMENT_GAMES_100_ID", Mathf.Clamp(eTracker.GetInt("games_played", 0) * 100f / 100f, 0f, 100f));
		eSocial.ReportProgress("ACHIEVEMENT_GAMES_500_ID", Mathf.Clamp(eTracker.GetInt("games_played", 0) * 100f / 500f, 0f, 100f));
		eSocial.ReportProgress("ACHIEVEMENT_GAMES_1000_ID", Mathf.Clamp(eTracker.GetInt("games_played", 0) * 100f / 1000f, 0f, 100f));
		eSocial.ReportScore(score, "LEADERBOARD_ID");

		eQuests.UpdateQuests();
		eQuests.IncrementEvent("EVENT_GAMES_PLAYED_ID", 1);
		eQuests.IncrementEvent("EVENT_POINTS_SCORED_ID", (uint) score);
		// Coins earned this game are the total minus the amount saved in startCoins at GameStart.
		eQuests.IncrementEvent("EVENT_COINS_COLLECTED_ID", (uint) (coins - startCoins));
		
		RefreshUI();
		Invoke("GameOverMenu", 2f);
	}

	void CaptureImage() {
		eShare.CaptureImage();
	}

	/// <summary>
	/// The quest event passes the coin amount as text; Int32.Parse throws if the text is not a
	/// whole number.
	/// </summary>
	void QuestClaimed(string howManyCoins) {
		ClaimReward(Int32.Parse(howManyCoins));
	}

	public void ClaimReward(int rewardCoins) {
		reward = "quest";
		rewardAmount = rewardCoins;
		Reward();
	}
	
	/// <summary>
	/// Shows one end screen: the special-theme unlock if UnlockedSpecial showed one, otherwise the
	/// Centurion unlock after reaching 100, otherwise the plain game-over menu. The same play-count
	/// rule as UnlockedSpecial decides whether the Centurion menu appears. An interstitial follows
	/// when ads are on.
	/// </summary>
	void GameOverMenu() {
      	if (!UnlockedSpecial()) {
			if (unlocked100 == true) {
				int nextThemeID = ThemeGetOrder("Centurion");
				int plays = PlayerPrefs.GetInt("theme_" + themes[nextThemeID].id, 0);
				bool showMenu = false;
				if (plays % 5 == 0)  {
					showMenu = true;
				}
				plays = plays + 1;
				if (plays > 1 && plays % 5 == 0)  {
					showMenu = true;
				}
				
				if (showMenu) {
					ThemeUnlock(nextThemeID, true);
				} else {
					ThemeUnlock(nextThemeID, false);
					gameObject.BroadcastMessage("DoAction", "GameOver", SendMessageOptions.DontRequireReceiver);
				}
			} else {
				gameObject.BroadcastMessage("DoAction", "GameOver", SendMessageOptions.DontRequireReceiver);
			}
		}

		if (adsOn == true) {
				eAds.InterShow();
		}
	}

	/// <summary>
	/// Resets the effects pitch to 1 before each one-shot; AddScore sets its own pitch right after
	/// calling this.
	/// </summary>
	public void SoundPlay(AudioClip clip) {
		gameObject.GetComponent<AudioSource>().pitch = 1;
		gameObject.GetComponent<AudioSource>().PlayOneShot(clip);
	}
	
	public void MusicPlay(AudioClip clip) {
		music.clip = clip;
		music.loop = true;
		music.Play();
	}
	public void MusicStop() {
		music.Stop();
	}

	/// <summary>
	/// Pausing mutes all audio and schedules reminders through LeaveGame. Resuming restores volume
	/// only if sound is on, and clears pending notifications.
	/// </summary>
	void OnApplicationPause(bool isPaused) {
        if (isPaused) {
            AudioListener.volume = 0.0f;
			LeaveGame();
		} else {
            if (soundOn == true) AudioListener.volume = 1.0f;
			eNotifications.Clear();
		}
	}
	
	public void LeaveGame() {
		eBonusTimer.AddNotification(eTranslate.Translate("timer_title"), eTranslate.Translate("timer_message"));
		// The delays are in seconds: 172800 is two days and 604800 is seven days.
		eNotifications.Schedule(172800, eTranslate.Translate("twoday_title"), eTranslate.Translate("twoday_message"));
		eNotifications.Schedule(604800, eTranslate.Translate("week_title"), eTranslate.Translate("week_message"));
	}
	
	public void QuitGame() {
		LeaveGame();
		Application.Quit();
	}

	/// <summary>
	/// Pays howMuch times friendBonus coins, so 2 with the default of 50 gives 100. Unlike Reward,
	/// the coin doubler is not applied here.
	/// </summary>
	public void RewardBonus(int howMuch) {
		rewardAmount = howMuch * friendBonus;
		AddCoin(rewardAmount);
		if (rewardSound) SoundPlay(rewardSound);
		gameObject.BroadcastMessage("DoAction", "RewardCoins", SendMessageOptions.DontRequireReceiver);
		Debug.Log("GAMECONTROL: Reward - " + rewardAmount);
	}
}
