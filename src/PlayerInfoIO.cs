/*
 * Keeps the player's progress and settings as static properties backed by Unity PlayerPrefs keys.
 * Every property getter first calls Initialized, which runs Init once to seed missing keys with
 * defaults and load them into the cached fields. Lives and mana are not stored here; they are read
 * from and passed to TimeManager. Per-level attempts and results are read and written directly by
 * level ID. Waiting purchase transactions are kept as a counted list of numbered keys.
 */
using UnityEngine;
using System;

public class PlayerInfoIO
{
    #region Get/Set Default Values

    private static int _bonus = 0;
    /// <summary>
    /// Reads trigger the one-time load from PlayerPrefs, and writes update both the cached field
    /// and the "bonus" key, so the value survives restarts.
    /// </summary>
    public static int bonus
    {
        get
        {
            Initialized();
            return _bonus;
        }
        set
        {
            _bonus = value;
            PlayerPrefs.SetInt("bonus", _bonus);
        }
    }

    private static int _coins = 0;
    /// <summary>
    /// Stored under playerCoins, and Init seeds that key with 500 when it is absent, so a new
    /// player starts with 500 coins.
    /// </summary>
    public static int coins
    {
        get
        {
            Initialized();
            return _coins;
        }
        set
        {
            _coins = value;
            PlayerPrefs.SetInt("playerCoins", value);
        }
    }

    private static int _level = 0;
    /// <summary>
    /// Stored under playerLevel, which is seeded with 0 on first run.
    /// </summary>
    public static int level
    {
        get
        {
            Initialized();
            return _level;
        }
        set
        {
            _level = value;
            PlayerPrefs.SetInt("playerLevel", _level);
        }
    }

    private static int _avatarId;
    public static int avatarId
    {
        get
        {
            Initialized();
            return _avatarId;
        }
        set { _avatarId = value; }
    }

    private static int _scores = 0;
    /// <summary>
    /// Recomputed on every read rather than taken from the cache. It sums the levelPassed_ values
    /// for IDs 0, 1, 2 and onward, stopping at the first ID whose value is missing or not positive.
    /// For example, stored values 3, 2, 0, 3 for levels 0 to 3 give 5, because level 2 ends the
    /// scan.
    /// </summary>
    public static int scores
    {
        get
        {
            Initialized();

            int i = 0;
            // Reset before summing so that repeated reads don't add onto the previous total.
            _scores= 0;
            while (PlayerPrefs.GetInt("levelPassed_"+i, -1) > 0)
            {
                _scores += PlayerPrefs.GetInt("levelPassed_" + i);
                i ++;
            }

            return _scores;
        }
    }

    private static int _manaPotionsCount = 0;
    public static int manaPotionsCount
    {
        get
        {
            Initialized();
            return _manaPotionsCount;
        }
        set
        {
            _manaPotionsCount = value; 
        }
    }

    private static int _livesPotionsCount = 0;
    public static int livesPotionsCount
    {
        get
        {
            Initialized();
            return _livesPotionsCount;
        }
        set
        {
            _livesPotionsCount = value;
        }
    }

    /// <summary>
    /// Delegates to TimeManager, which tracks lives over time; reads return 0 while
    /// TimeManager.Instance is null.
    /// </summary>
    public static int lives
    {
        get
        {
            Initialized();
            if (TimeManager.Instance != null)
                return TimeManager.Instance.GetCurrentLives();
            return 0;
        }
        set
        {
            TimeManager.Instance.SetLivesTimeSpan(value);
        }
    }
    /// <summary>
    /// Same pattern as lives: values come from TimeManager, and the getter returns 0 when there is
    /// no TimeManager instance.
    /// </summary>
    public static int mana
    {
        get
        {
            Initialized();
            if (TimeManager.Instance != null)
                return TimeManager.Instance.getCurrentMana();
            return 0;
        }
        set
        {
            TimeManager.Instance.SetManaTimeSpan(value);
        }
    }

	private static int[] _boostCountList;
	/// <summary>
	/// Holds 21 boost counters indexed by boost ID, each persisted under playerBoostCount_ followed
	/// by the index. The setter keeps the given array and writes indices 0 to 20, so the array
	/// needs at least 21 elements.
	/// </summary>
	public static int[] boostCountList
    {
        get
        {
            Initialized();
            return _boostCountList;
        }
        set
        {
            _boostCountList = value;
            for (int i = 0; i < 21; i++)
            {
                PlayerPrefs.SetInt("playerBoostCount_" + i, _boostCountList[i]);
            }
        }
    }
    #region Settings
    private static bool _isSoundEnabled;
    public static bool isSoundEnabled
    {
        get
        {
            Initialized();
            return _isSoundEnabled;
        }
        set
        {
            // Concatenation stores the bool as "True" or "False". Init parses it back with
            // Convert.ToBoolean, which accepts either letter case, so the seeded "true" also reads
            // correctly.
            PlayerPrefs.SetString("soundEnabled", "" + value);
            _isSoundEnabled = value;
        }
    }

    private static bool _isMusicEnabled;
    public static bool isMusicEnabled
    {
        get
        {
            Initialized();
            return _isMusicEnabled;
        }
        set
        {
            PlayerPrefs.SetString("musicEnabled", "" + value);
            _isMusicEnabled = value;
        }
    }

    private static string _language;
    /// <summary>
    /// Holds a language name such as english or russian, as chosen by Init on first run or set
    /// later.
    /// </summary>
    public static string language
    {
        get
        {
            Initialized();
            return _language;
        }
        set
        {
            _language = value;
            PlayerPrefs.SetString("language", value);
        }
    }
    #endregion
    #endregion
    

    /// <summary>
    /// Each key is probed with a sentinel default (-1 or "none") so that only missing keys are
    /// seeded and existing values are kept. After that, the cached fields are loaded from keys that
    /// now all exist.
    /// </summary>
    private static void Init()
    {
        if (PlayerPrefs.GetInt("bonus", -1) < 0)
        {
            PlayerPrefs.SetInt("bonus", 0);
        }
        _bonus = PlayerPrefs.GetInt("bonus");
        // On first run the language becomes english, then is switched to russian when the device
        // language is Russian, Ukrainian or Belarusian.
        if (PlayerPrefs.GetString("language", "none") == "none")
        {
            PlayerPrefs.SetString("language", "english");
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                    PlayerPrefs.SetString("language", "russian");
                    break;
                case SystemLanguage.Ukrainian:
                    PlayerPrefs.SetString("language", "russian");
                    break;
                case SystemLanguage.Belarusian:
                    PlayerPrefs.SetString("language", "russian");
                    break;
            }
        }
        if (PlayerPrefs.GetString("soundEnabled", "none") == "none")
        {
            PlayerPrefs.SetString("soundEnabled", "true");
        }
        if (PlayerPrefs.GetString("musicEnabled", "none") == "none")
        {
            PlayerPrefs.SetString("musicEnabled", "true");
        }

        if (PlayerPrefs.GetInt("playerCoins", -1) < 0)
        {
            PlayerPrefs.SetInt("playerCoins", 500);
        }
        
        if (PlayerPrefs.GetInt("playerLevel", -1) < 0)
        {
            PlayerPrefs.SetInt("playerLevel", 0);
        }
        if (PlayerPrefs.GetInt("playerScores", -1) < 0)
        {
            PlayerPrefs.SetInt("playerScores", 0);
        }

        // Seeds all 21 boost counters with 0 so that the load below never reads the -1 sentinel.
        for (int i = 0; i < 21; i++)
        {
            if (PlayerPrefs.GetInt("playerBoostCount_"+ i, -1) < 0)
            {
                PlayerPrefs.SetInt("playerBoostCount_" + i, 0);
            }
        }
        
        if (PlayerPrefs.GetInt("manaPotionsCount", -1) < 0)
        {
            PlayerPrefs.SetInt("manaPotionsCount", 0);
        }
        if (PlayerPrefs.GetInt("livesPotionsCount", -1) < 0)
        {
            PlayerPrefs.SetInt("livesPotionsCount", 0);
        }

        _coins = PlayerPrefs.GetInt("playerCoins", -1);
        _level = PlayerPrefs.GetInt("playerLevel", -1);
        _manaPotionsCount = PlayerPrefs.GetInt("manaPotionsCount", -1);
        _livesPotionsCount = PlayerPrefs.GetInt("livesPotionsCount", -1);

        _boostCountList = new int[21];
        for (int i = 0; i < 21; i++)
        {
            _boostCountList[i] = PlayerPrefs.GetInt("playerBoostCount_" + i, -1);
        }

        int p = 0;
        while (PlayerPrefs.GetInt("levelPassed_" + p, -1) > 0)
        {
            _scores += PlayerPrefs.GetInt("levelPassed_" + p);
            p ++;
        }

        _isMusicEnabled = Convert.ToBoolean(PlayerPrefs.GetString("musicEnabled"));
        _isSoundEnabled = Convert.ToBoolean(PlayerPrefs.GetString("soundEnabled"));
        _language = PlayerPrefs.GetString("language");

        // Set last, after the keys exist and the fields are loaded, so that later Initialized
        // calls skip Init.
        _isInitialized = true;
    }

    /// <summary>
    /// Reads the current count, which is 0 when nothing is stored, and writes it back plus one; a
    /// level with no key goes to 1.
    /// </summary>
    public static void IncrementAttemptsPerLevel(int levelID)
    {
        PlayerPrefs.SetInt("attemptsPerLevel_" + levelID, GetAttemptsPerLevel(levelID) + 1);
    }

    public static void SetAttemptsPerLevel(int levelID, int attempts)
    {
        PlayerPrefs.SetInt("attemptsPerLevel_" + levelID, attempts);
    }

    public static int GetAttemptsPerLevel(int levelID)
    {
        return PlayerPrefs.GetInt("attemptsPerLevel_" + levelID, 0);
    }

    /// <summary>
    /// The stored value is what GetPassedLevelStars returns and what scores adds up. A value of 0
    /// or below stops the scores scan at this level.
    /// </summary>
    public static void SetPassedLevel(int levelID, int scores)
    {
        PlayerPrefs.SetInt("levelPassed_" + levelID, scores);
    }

    /// <summary>
    /// Returns 0 for a level with no stored result, since GetInt without a default falls back to 0.
    /// </summary>
    public static int GetPassedLevelStars(int levelID)
    {
        return PlayerPrefs.GetInt("levelPassed_" + levelID);
    }

    /// <summary>
    /// Any stored value of 0 or more counts as passed, including 0, whereas the scores sum only
    /// continues past positive values.
    /// </summary>
    public static bool IsLevelPassed(int levelID)
    {
        Initialized();
        return PlayerPrefs.GetInt("levelPassed_" + levelID, -1) >= 0;
    }

    /// <summary>
    /// Changes the cached array in place, then assigns it back through the setter so that all 21
    /// counters are rewritten to PlayerPrefs. Expects the array to be loaded already, which happens
    /// on the first read of any property.
    /// </summary>
    public static void IncrementBoost(int boostID)
    {
        Debug.Log("IncrementBoost ID" + boostID);
        _boostCountList[boostID]++;
        boostCountList = _boostCountList;
    }

    public static void DecrementBoost(int boostID)
    {
        _boostCountList[boostID]--;
        boostCountList = _boostCountList;
    }
    
    private static bool _isInitialized;
    /// <summary>
    /// Lazy-load guard used by every getter and by IsLevelPassed.
    /// </summary>
    private static void Initialized()
    {
        if (!_isInitialized)
        {
            Init();
        }
    }

	/// <summary>
	/// Appended to a transaction key to form the key holding that transaction's crystal count, for
	/// example WaitingTransaction0crstl.
	/// </summary>
	static string CrystalPostfix = "crstl";
	
	/// <summary>
	/// Добавить ожидающую подтверждения транзакцию.
	/// </summary>
	/// <param name='request'>
	/// Строка запроса на сервер.
	/// </param>
	/// <param name='crystals'>
	/// Количество кристаллов, которые необходимо начислить.
	/// </param>
	public static void AddWaitingTransaction(string request, int crystals)
	{
		// WaitingTransactionCount holds N, and the entries use keys WaitingTransaction0 to
		// WaitingTransaction(N-1). With a count of 2, a new request goes to WaitingTransaction2
		// and the count becomes 3.
		if (PlayerPrefs.HasKey("WaitingTransactionCount")){
			int val = PlayerPrefs.GetInt("WaitingTransactionCount");
			++val;
			PlayerPrefs.SetInt("WaitingTransactionCount", val);
			string key = "WaitingTransaction" + (val - 1).ToString();
			PlayerPrefs.SetString(key, request);
			PlayerPrefs.SetInt(key + CrystalPostfix, crystals);
		}else{
			PlayerPrefs.SetInt("WaitingTransactionCount", 1);
			string key = "WaitingTransaction0";
			PlayerPrefs.SetString(key, request);
			PlayerPrefs.SetInt(key + CrystalPostfix, crystals);
		}
	}
	
	/// <summary>
	/// Returns the most recently added entry, the one at index count-1, together with its key for
	/// DeleteWaitingTransaction. Returns false when there is no count key, when the count is 0, or
	/// when that entry's key is gone; in each of these cases the outputs stay empty and 0.
	/// </summary>
	public static bool GetWaitingTransaction(out string requestString, out int crystalCount, out string key)
	{
		requestString = string.Empty;	
		crystalCount = 0;
		key = string.Empty;
		
		bool res = PlayerPrefs.HasKey("WaitingTransactionCount");
		if (res){
			int count = PlayerPrefs.GetInt("WaitingTransactionCount");
			
			if (count > 0){
				string key_current = "WaitingTransaction" + (count - 1).ToString();
				
				if ( PlayerPrefs.HasKey(key_current) ){
					string value = PlayerPrefs.GetString(key_current);
					int crystals = PlayerPrefs.GetInt(key_current + CrystalPostfix);
					
					requestString = value;
					crystalCount = crystals;
					key = key_current;
				}else
					return false;
			}else
				return false;
		}
		
		return res;
	}
	
	/// <summary>
	/// Paired with GetWaitingTransaction: passing the key it returned removes the request string of
	/// the last entry, and the lowered count makes the next lookup use the entry below it.
	/// </summary>
	public static void DeleteWaitingTransaction(string transationKey)
	{
		PlayerPrefs.DeleteKey(transationKey);
		if (PlayerPrefs.HasKey("WaitingTransactionCount")){
			 int count = PlayerPrefs.GetInt("WaitingTransactionCount");
			count--;
			PlayerPrefs.SetInt("WaitingTransactionCount", count);
		}
	}
}
