/*
 * Holds the game's shared settings and the player's saved progress in one singleton that survives
 * scene loads. Awake runs setup in a fixed order: skin sprites from Resources, skin configs from
 * JSON text, snake name lists, a config check, then name, coins, skin, skill and unlock state from
 * PlayerPrefs. Skin and skill unlocks are PlayerPrefs integers keyed by the config name, and
 * buying goes through UseCoins before unlocking and selecting. The game mode has no field of its
 * own: it is read back from baseCannonCount and the sprite on the food prefab. It also plays
 * sounds, switches scenes behind a fade and counts game overs for interstitials.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using System.Text;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so other scripts reach the settings
    /// through this field.
    /// </summary>
    public static GameManager instance;

    public bool debugAI;
    public bool playerOnly;
    public bool debugAds;
    public bool useNativeShare;
    /// <summary>
    /// When on inside the Windows or macOS editor, LoadConfigs writes the inspector skin configs
    /// out to a text file instead of reading skinConfigsText.
    /// </summary>
    public bool saveSkinConfigs;

    public AudioClip[] audioClips;

    public GameObject snakePrefab;
    public GameObject headPrefab;
    public GameObject bodyPrefab;
    public GameObject foodPrefab;
    public GameObject bulletPrefab;
    public GameObject loadingPanelPrefab;
    public GameObject toastPrefab;
    public GameObject coinHintPrefab;
    public GameObject killsHintPrefab;
    public GameObject comboHintPrefab;

    public SkillConfig[] skillConfigs;
    public SkinConfig[] skinConfigs;
    public TextAsset skinConfigsText;
    public TextAsset snakeNamesTextEN;
    public TextAsset snakeNamesTextCN;
    public Color[] foodColors;

    public string playerName;

    /// <summary>
    /// Skin name meaning a fresh pick from the unlocked skins on each read; LoadPlayerData removes
    /// it from unlockedSkins so it is never picked as a real skin.
    /// </summary>
    public const string RANDOM_SKIN = "random";
    public int playerSkillId = 0;
    public int playerCoins = 0;

    /// <summary>
    /// Names of owned skins, rebuilt from PlayerPrefs in LoadPlayerData; random skin picks draw
    /// from it.
    /// </summary>
    public List<string> unlockedSkins;

    /// <summary>
    /// Keyed by skin name and filled from skinConfigs in LoadConfigs; a repeated name there makes
    /// Add throw.
    /// </summary>
    public Dictionary<string, Skin> skins = new Dictionary<string, Skin>();
    /// <summary>
    /// Sprites from every sheet, keyed by sprite name; Add throws if two sheets share a sprite
    /// name.
    /// </summary>
    public Dictionary<string, Sprite> skinSprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// Number of sheets to load, named Skins/skin1 up to Skins/skinN under Resources.
    /// </summary>
    public int skinSpriteSheets = 1;
    public string[] snakeNames { get; set; }
    public string playerSkinName = RANDOM_SKIN;
    public float skillConsumeInterval = 0.5f;
    public float skillItemWidth = 220;
    public float skinItemWidth = 220;
    public float skinItemHeight = 150;
    public int numSkinColumns = 3;
    public int initUnlockSkins = 9;

    public float comboInterval = 10;

    public Sprite lockedSprite;
    public Sprite selectedSprite;
    public Sprite foodSprite;
    public Sprite coinSprite;

    public Vector3 shadowOffset = new Vector3(0, -0.1f, 0);

    /// <summary>
    /// PlayerPrefs keys for the saved player fields; skin and skill unlock flags use the config
    /// names as keys instead.
    /// </summary>
    private const string PLAYER_NAME = "PlayerName";
    private const string PLAYER_SKIN = "PlayerSkin";
    private const string PLAYER_SKILL = "PlayerSkill";
    private const string PLAYER_COINS = "PlayerCoins";

    public bool soundOn = true;

    /// <summary>
    /// Per-match counts of AI snake kinds before skill bonuses; the max...Count properties below
    /// add one per relevant unlocked skill.
    /// </summary>
    public int baseSneakCount = 1;
    public int baseCannonCount = 0;
    public int baseSmartCount = 2;

    public float worldRadius = 16;
    public float worldPadding = 1;

    public int maxSnakes = 9;

    public int initLength = 5;
    public int maxLength = 105;

    public float moveSpeed = 4;
    public float suckSpeed = 6;
    public float rushScale = 2;
    public float maxTurnAngle = 10;
    public float minTurnAngle = 5;

    public float initScale = 1;
    public float maxScale = 2;

    public float growSpeed = 0.01f;
    public float slowSpeed = 0.03f;
    public float shrinkSpeed = 0.1f;
    public float chargeScale = 1.1f;
    public float bodyWeight = 5;

    public float probeDistance = 1;
    public float probeDistanceScale = 0.5f;
    public float probeScale = 2;
    public float radarScale = 6;
    public float safeDistance = 0.3f;
    public float bornDistance = 5;

    public float initTrackInterval = 0.08f;
    public float maxTrackInterval = 0.12f;
    public float scanInterval = 0.5f;

    public int maxFoodCount = 200;
    public float minFoodScale = 0.8f;
    public float maxFoodScale = 2.4f;
    
    public float corpseScale = 2.5f;
    public float scoreScale = 5;

    public float bulletLifeTime = 10;

    public float evadeTriesLimit = 3;
    public float evadeTimeLimit = 2;
    public float defendTimeLimit = 3;
    public float defendFireInterval = 0.3f;

    public float killsGainCoinsRatio = 1.0f;
    public float scoreGainCoinsRatio = 0.01f;

    public Color sneakColor = new Color(1, 1, 1, 0.5f);
    
    /// <summary>
    /// With the default of 3 an interstitial shows on every third game over, counted by
    /// gameOverCount, which is not saved and starts from 0 each launch.
    /// </summary>
    public int interstitialShowThreshold = 3;
    public int gameOverCount = 0;
    
    /// <summary>
    /// With RANDOM_SKIN selected, each read may return a different unlocked skin.
    /// </summary>
    public Skin playerSkin
    {
        get { return skins[playerSkinName == RANDOM_SKIN ? randomPlayerSkinName : playerSkinName]; }
    }
    
    /// <summary>
    /// Random.Range with ints excludes the upper bound, so indexes run 0 to Count - 1; an empty
    /// list makes the indexer throw.
    /// </summary>
    public string randomPlayerSkinName
    {
        get { return unlockedSkins[Random.Range(0, unlockedSkins.Count)]; }
    }
    
    public SkillConfig playerSkill
    {
        get { return skillConfigs[playerSkillId]; }
    }
    
    public SkillConfig randomSkill
    {
        get { return skillConfigs[Random.Range(0, skillConfigs.Length)]; }
    }
    
    /// <summary>
    /// Picks only index 0 or 1, as the int upper bound is exclusive.
    /// </summary>
    public SkillConfig randomSkill2
    {
        get { return skillConfigs[Random.Range(0, 2)]; }
    }

    public int maxSneakCount
    {
        get
        {
            var count = baseSneakCount;
            if (IsSkillUnlocked(2))
            {
                count += 1;
            }
            return count;
        }
    }

    public int maxCannonCount
    {
        get
        {
            var count = baseCannonCount;
            if (IsSkillUnlocked(1))
            {
                count += 1;
            }
            return count;
        }
    }

    /// <summary>
    /// Defaults give 2, rising to 3 or 4 as skills 1 and 2 are unlocked; skill 1 also adds a cannon
    /// snake and skill 2 a sneak snake in the properties above.
    /// </summary>
    public int maxSmartCount
    {
        get
        {
            var count = baseSmartCount;
            if (IsSkillUnlocked(1))
            {
                count += 1;
            }
            if (IsSkillUnlocked(2))
            {
                count += 1;
            }
            return count;
        }
    }

    AudioSource audioSource;

    /// <summary>
    /// The first instance initializes and persists; a copy arriving with a reloaded scene destroys
    /// itself. The order matters: LoadConfigs fills skinConfigs and calls SetNormalMode before
    /// ValidateConfig checks them, and LoadPlayerData needs both config arrays to rebuild unlocks.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            Localization.Init();
            DontDestroyOnLoad(gameObject);
            instance = this;
            LoadSkins();
            LoadConfigs();
            ValidateConfig();
            LoadPlayerData();
            Application.targetFrameRate = 60;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        // Fetched here rather than in Awake, so PlaySound and OnToggleSound need Start to have
        // run.
        audioSource = GetComponent<AudioSource>();
    }

    [System.Serializable]
    public class SkillConfig
    {
        public string name;
        public int cost;
        public Sprite icon;
    }

    [System.Serializable]
    public class SkinConfig
    {
        public string name = RANDOM_SKIN;
        public int type;
        public int cost;
        public int bodySpriteCount = 1;
        public int bodySpriteType = 0;
        public string hexColor = "FFFFFF";
    }

    /// <summary>
    /// Loads sheets 1 to skinSpriteSheets; with the default of 1 only Skins/skin1 is read.
    /// </summary>
    void LoadSkins()
    {
        for (int i = 1; i <= skinSpriteSheets; i++)
        {
            var sprites = Resources.LoadAll<Sprite>("Skins/skin" + i);
            foreach (var sprite in sprites)
            {
                skinSprites.Add(sprite.name, sprite);
            }
        }
    }

    /// <summary>
    /// Wrapper so JsonUtility, which needs an object at the top level, can read and write the
    /// array.
    /// </summary>
    public class SkinConfigs
    {
        public SkinConfig[] skinConfigs;
    }

    /// <summary>
    /// In editor save mode the inspector array is the source and is dumped as indented JSON;
    /// otherwise the array is replaced by the one parsed from skinConfigsText. Either way each
    /// config becomes a Skin given its array index, and the name list follows the CN or other
    /// language. It ends by forcing normal mode, so every launch starts with no base cannon snakes
    /// and the food sprite.
    /// </summary>
    void LoadConfigs()
    {
        if (saveSkinConfigs && (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor))
        {
            var setting = new SkinConfigs();
            setting.skinConfigs = skinConfigs;
            var json = JsonUtility.ToJson(setting, true);
            File.WriteAllText(Application.dataPath + "/Resources/Texts/skinConfigs.txt", json, Encoding.UTF8);
        }
        else
        {
            var setting = JsonUtility.FromJson<SkinConfigs>(skinConfigsText.text);
            skinConfigs = setting.skinConfigs;
        }

        for (int i = 0; i < skinConfigs.Length; i++)
        {
            var skin = new Skin(i, skinConfigs[i]);
            skins.Add(skin.name, skin);
        }
        
        if(Localization.GetLanguage() == "CN"){
            snakeNames = snakeNamesTextCN.text.Split('\n');
        }else{
            snakeNames = snakeNamesTextEN.text.Split('\n');
        }
        SetNormalMode();
    }

    /// <summary>
    /// Saved values fall back to the current field values when absent, except coins, which start at
    /// 0. Each skin found unlocked joins unlockedSkins, and a locked skin with cost 0 is unlocked
    /// and saved on the spot. Skill 0 is made owned if it is not; UnlockSkill also selects it, so a
    /// first launch starts with skill 0 selected.
    /// </summary>
    void LoadPlayerData()
    {
        playerName = PlayerPrefs.GetString(PLAYER_NAME, playerName);
        playerCoins = PlayerPrefs.GetInt(PLAYER_COINS, 0);
        playerSkinName = PlayerPrefs.GetString(PLAYER_SKIN, playerSkinName);
        playerSkillId = PlayerPrefs.GetInt(PLAYER_SKILL, playerSkillId);
        foreach (var skinConfig in skinConfigs)
        {
            if (IsSkinUnlocked(skinConfig.name))
            {
                unlockedSkins.Add(skinConfig.name);
            }
            else if (skinConfig.cost == 0)
            {
                UnlockSkin(skinConfig.name);
            }
        }
        unlockedSkins.Remove(RANDOM_SKIN);

        if (!IsSkillUnlocked(0))
        {
            UnlockSkill(0);
        }
    }

    /// <summary>
    /// Only logs; missing prefabs or empty arrays do not stop startup.
    /// </summary>
    void ValidateConfig()
    {
        if (snakePrefab == null) Debug.LogError("Not assign a snake prefab");
        if (headPrefab == null) Debug.LogError("Not assign a head prefab");
        if (bodyPrefab == null) Debug.LogError("Not assign a body prefab");
        if (foodPrefab == null) Debug.LogError("Not assign a food prefab");
        if (skinConfigs.Length == 0) Debug.LogError("Not assign any skin config");
        if (skillConfigs.Length == 0) Debug.LogError("Not assign any skill config");
        if (foodColors.Length == 0) Debug.LogWarning("No food colors will tint all foods with white color");
    }

    public void OnToggleSound(bool on)
    {
        audioSource.mute = !on;
    }

    /// <summary>
    /// Gated by soundOn, which is separate from the mute set by OnToggleSound; index has to be
    /// valid in audioClips.
    /// </summary>
    public void PlaySound(int index, float volumeScale = 1)
    {
        if (soundOn)
        {
            audioSource.PlayOneShot(audioClips[index], volumeScale);
        }
    }

    public void UpdatePlayerName(string name)
    {
        playerName = name;
        PlayerPrefs.SetString(PLAYER_NAME, playerName);
    }

    public void UpdatePlayerCoins(int coins)
    {
        playerCoins = coins;
        PlayerPrefs.SetInt(PLAYER_COINS, playerCoins);
    }

    /// <summary>
    /// Returns the new balance; like the other coin changes it is written to PlayerPrefs at once.
    /// </summary>
    public int GainCoins(int coins)
    {
        playerCoins += coins;
        PlayerPrefs.SetInt(PLAYER_COINS, playerCoins);
        return playerCoins;
    }

    /// <summary>
    /// Returns -1 and changes nothing when the balance is short, else the new balance, which can be
    /// 0: with 100 coins and a cost of 100 it returns 0, which callers count as success.
    /// </summary>
    public int UseCoins(int coins)
    {
        if (playerCoins < coins)
        {
            return -1;
        }
        playerCoins -= coins;
        PlayerPrefs.SetInt(PLAYER_COINS, playerCoins);
        return playerCoins;
    }

    public bool IsSkinSelected(string name)
    {
        return playerSkinName == name;
    }

    public void SelectSkin(string name)
    {
        playerSkinName = name;
        PlayerPrefs.SetString(PLAYER_SKIN, playerSkinName);
    }

    /// <summary>
    /// A skin counts as owned when its PlayerPrefs counter is above 0; the key is the bare skin
    /// name.
    /// </summary>
    public bool IsSkinUnlocked(string name)
    {
        return PlayerPrefs.GetInt(name, 0) > 0;
    }

    /// <summary>
    /// Increments the counter rather than setting 1, so repeated unlocks raise it further; the name
    /// is added to unlockedSkins on each call.
    /// </summary>
    public void UnlockSkin(string name)
    {
        PlayerPrefs.SetInt(name, PlayerPrefs.GetInt(name, 0) + 1);
        unlockedSkins.Add(name);
    }

    /// <summary>
    /// Zeroes the counter and removes one entry from unlockedSkins.
    /// </summary>
    public void RelockSkin(string name)
    {
        PlayerPrefs.SetInt(name, 0);
        unlockedSkins.Remove(name);
    }

    /// <summary>
    /// Spends the cost, then unlocks and selects the skin; on a short balance nothing changes and
    /// it returns false. A name missing from skins throws in the lookup.
    /// </summary>
    public bool BuySkin(string name)
    {
        var skin = skins[name];
        if (UseCoins(skin.cost) >= 0) // success
        {
            GoogleAnalyticsV4.instance.LogEvent("Coin", "Cost", "BuySkin", skin.cost);
            UnlockSkin(name);
            SelectSkin(name);
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when any skin not yet owned costs no more than the current balance.
    /// </summary>
    public bool CanAffordToSkin()
    {
        foreach (var config in skinConfigs)
        {
            if (!IsSkinUnlocked(config.name) && playerCoins >= skins[config.name].cost)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsSkillSelected(int index)
    {
        return playerSkillId == index;
    }

    public void SelectSkill(int index)
    {
        playerSkillId = index;
        PlayerPrefs.SetInt(PLAYER_SKILL, playerSkillId);
    }

    /// <summary>
    /// Skill ownership uses the same PlayerPrefs counter scheme as skins, keyed by the skill's
    /// name.
    /// </summary>
    public bool IsSkillUnlocked(int index)
    {
        return PlayerPrefs.GetInt(skillConfigs[index].name, 0) > 0;
    }

    /// <summary>
    /// Unlocking also selects the skill, so buying one equips it.
    /// </summary>
    public void UnlockSkill(int index)
    {
        string key = skillConfigs[index].name;
        PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
        SelectSkill(index);
    }

    /// <summary>
    /// Clears only the flag; playerSkillId is left as it is.
    /// </summary>
    public void RelockSkill(int index)
    {
        PlayerPrefs.SetInt(skillConfigs[index].name, 0);
    }

    public bool BuySkill(int index)
    {
        var skill = skillConfigs[index];
        if (UseCoins(skill.cost) >= 0) // success
        {
            GoogleAnalyticsV4.instance.LogEvent("Coin", "Cost", "BuySkill", skill.cost);
            UnlockSkill(index);
            return true;
        }
        return false;
    }

    /// <summary>
    /// True if any locked skill is affordable; unlocked ones are skipped.
    /// </summary>
    public bool CanAffordToSkill()
    {
        for (int i = 0; i < skillConfigs.Length; i++)
        {
            if (!IsSkillUnlocked(i))
            {
                if (playerCoins >= skillConfigs[i].cost)
                {
                    return true;
                }
            }
            else
            {
                continue;
            }
        }
        return false;
    }

    /// <summary>
    /// Modes are recognised by state: normal needs both no base cannon snakes and the food sprite,
    /// brave needs baseCannonCount equal to maxSnakes, treasure needs the coin sprite on the food
    /// prefab.
    /// </summary>
    public bool IsNormalMode()
    {
        return baseCannonCount == 0 && foodPrefab.GetComponent<SpriteRenderer>().sprite == foodSprite;
    }

    public bool IsBraveMode()
    {
        return baseCannonCount == maxSnakes;
    }

    public bool IsTreasureMode()
    {
        return foodPrefab.GetComponent<SpriteRenderer>().sprite == coinSprite;
    }

    /// <summary>
    /// Each setter writes both values the checks read: normal sets 0 and the food sprite, brave
    /// sets maxSnakes and the food sprite, treasure sets 0 and the coin sprite. Changing the prefab
    /// affects food instantiated afterward.
    /// </summary>
    public void SetNormalMode()
    {
        baseCannonCount = 0;
        foodPrefab.GetComponent<SpriteRenderer>().sprite = foodSprite;
    }

    public void SetBraveMode()
    {
        baseCannonCount = maxSnakes;
        foodPrefab.GetComponent<SpriteRenderer>().sprite = foodSprite;
    }

    public void SetTreasureMode()
    {
        baseCannonCount = 0;
        foodPrefab.GetComponent<SpriteRenderer>().sprite = coinSprite;
    }

    /// <summary>
    /// Uniform point in a square, not a circle: each axis is drawn from -(worldRadius -
    /// worldPadding) to +(worldRadius - worldPadding), so -15 to 15 with defaults, and corners lie
    /// farther than worldRadius from the origin.
    /// </summary>
    public Vector2 RandomPosition()
    {
        var range = worldRadius - worldPadding;
        return new Vector2(Random.Range(-range, range), Random.Range(-range, range));
    }

    public float RandomFoodScale()
    {
        return Random.Range(minFoodScale, maxFoodScale);
    }

    /// <summary>
    /// Falls back to white when no colors are set, matching the warning in ValidateConfig.
    /// </summary>
    public Color RandomFoodColor()
    {
        if (foodColors.Length == 0)
        {
            return Color.white;
        }
        return foodColors[Random.Range(0, foodColors.Length)];
    }

    /// <summary>
    /// Stops a second load from starting while a fade is running.
    /// </summary>
    bool loadingScene = false;

    public void SwitchScene(string name)
    {
        if (!loadingScene)
        {
            loadingScene = true;
            StartCoroutine(LoadScene(name));
        }
    }

    /// <summary>
    /// Waits the seconds returned by the Fading component's Fade call, loads the scene, then clears
    /// the guard.
    /// </summary>
    private IEnumerator LoadScene(string name)
    {
        var seconds = GetComponent<Fading>().Fade(2.0f);
        yield return new WaitForSeconds(seconds);
        SceneManager.LoadScene(name);
        loadingScene = false;
    }
    
    /// <summary>
    /// Logs rank, score and kills, then pre-increments the counter, so with a threshold of 3 the
    /// interstitial shows on the 3rd, 6th, 9th game over.
    /// </summary>
    public void OnGameOver(int rank, int score, int kills)
    {
        GoogleAnalyticsV4.instance.LogEvent("Rank", "GameOver", rank.ToString(), 0);
        GoogleAnalyticsV4.instance.LogEvent("Score", "GameOver", score.ToString(), 0);
        GoogleAnalyticsV4.instance.LogEvent("Kills", "GameOver", kills.ToString(), 0);
        if(++gameOverCount % interstitialShowThreshold == 0){
            TaoLu.ShowInterstitial();
        }
    }

    /// <summary>
    /// Both reward callbacks add coins, play clip 1 and log the gain; they differ only in the
    /// analytics label.
    /// </summary>
    public void OnRewardedFromTaoLu(int coins)
    {
        GainCoins(coins);
        PlaySound(1, 1.0f);
        GoogleAnalyticsV4.instance.LogEvent("Coin", "Gain", "FromTask", coins);
    }
    
    public void OnGainedFromTaoLu(int coins)
    {
        GainCoins(coins);
        PlaySound(1, 1.0f);
        GoogleAnalyticsV4.instance.LogEvent("Coin", "Gain", "FromShare", coins);
    }

    public void Share(string subject, string text, string url, string title)
    {
        StartCoroutine(DoShare(subject, text, url, title));
    }

    /// <summary>
    /// Waits for the end of the frame so rendering is complete when ShareScreenShotWithText runs.
    /// </summary>
    private IEnumerator DoShare(string subject, string text, string url, string title)
    {
        yield return new WaitForEndOfFrame();
        NativeShare.ShareScreenShotWithText(subject, text, url, title, 0.25f);
    }
}
