using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's one manager, kept between scenes.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager sInstance;

    // The car a trial run drives in place of the used one; 0 for none.
    public int TrialCarIndex = 0;

    // The 3D root of the game scene.
    public Transform RootParent3D;

    // A car opened since the garage was last shown; the garage starts on it once.
    public int NewOpenCarIndex = 0;

    // A weapon offered for trial; the garage opens its page once.
    public StoreTemplate NewWeaponTrial = null;

    public enum eAdsTag
    {
        ad_reward_game_gotAdsCount,
    }

    private GameScene mGameScene;
    private CarScene mCarScene;
    private float mSlowTimeEnd = 0;

    public static GameManager getInstance()
    {
        if (!sInstance)
        {
            GameObject obj = new GameObject("GameManager");
            DontDestroyOnLoad(obj);
            sInstance = obj.AddComponent<GameManager>();
        }
        return sInstance;
    }

    /// <summary>
    /// Plays the effect prefab of that name under parent; it is gone after seconds, or kept for -1.
    /// </summary>
    public Transform PlayITOEffect(string name, Transform parent, float seconds)
    {
        GameObject effect = YHUtils.Instantiate("Entities/Effect/" + name, parent);
        if (seconds > 0)
        {
            Destroy(effect, seconds);
        }
        return effect.transform;
    }

    public GameScene GetGameScene()
    {
        return mGameScene;
    }

    public void SetGameScene(GameScene scene)
    {
        mGameScene = scene;
    }

    /// <summary>
    /// The level the player has reached, saved with PlayerPrefs; 1 at first.
    /// </summary>
    public int GetLevel()
    {
        return PlayerPrefs.GetInt("LevelReached", 1);
    }

    /// <summary>
    /// Runs time at scale for the given seconds of real time.
    /// </summary>
    public void SlowTime(float scale, float seconds)
    {
        Time.timeScale = scale;
        mSlowTimeEnd = Time.unscaledTime + seconds;
    }

    private void Update()
    {
        if (mSlowTimeEnd > 0 && Time.unscaledTime >= mSlowTimeEnd)
        {
            mSlowTimeEnd = 0;
            Time.timeScale = 1;
        }
    }

    public void SetCarScene(CarScene scene)
    {
        mCarScene = scene;
    }

    /// <summary>
    /// Cash, saved with PlayerPrefs; a new player starts with 12500.
    /// </summary>
    public int GetCashCount()
    {
        return PlayerPrefs.GetInt("Cash", 12500);
    }

    /// <summary>
    /// Diamonds, saved with PlayerPrefs; a new player starts with 50.
    /// </summary>
    public int GetDiamondCount()
    {
        return PlayerPrefs.GetInt("Diamond", 50);
    }

    public void AddDiamondCount(int count, string reason)
    {
        PlayerPrefs.SetInt("Diamond", GetDiamondCount() + count);
        Track("UEvent_Diamond", new Dictionary<string, object> { { "count", count }, { "reason", reason } }, null);
    }

    public bool GetCanRewardAds(eAdsTag tag)
    {
        return true;
    }

    public void TrackAdButtonClick(eAdsTag tag)
    {
        Track("UEvent_AdButtonClick", new Dictionary<string, object> { { "tag", tag } }, null);
    }

    public void TrackAdShow(eAdsTag tag)
    {
        Track("UEvent_AdShow", new Dictionary<string, object> { { "tag", tag } }, null);
    }

    public void TrackAdShowEnd(eAdsTag tag, string result)
    {
        Track("UEvent_AdShowEnd", new Dictionary<string, object> { { "tag", tag }, { "result", result } }, null);
    }

    public void TrackItemsUnlock(string way, string key, int cost)
    {
        Track("UEvent_ItemsUnlock", new Dictionary<string, object> { { "way", way }, { "key", key }, { "cost", cost } }, null);
    }

    /// <summary>
    /// Sends an analytics event; the analytics service is out of reach here, so it goes to the log.
    /// </summary>
    public void Track(string eventName, Dictionary<string, object> parameters, Dictionary<string, object> properties)
    {
        List<string> values = new List<string>();
        foreach (KeyValuePair<string, object> pair in parameters)
        {
            values.Add(pair.Key + "=" + pair.Value);
        }
        Debug.Log("Track: " + eventName + " " + string.Join(" ", values));
    }
}
