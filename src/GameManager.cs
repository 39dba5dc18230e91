using UnityEngine;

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

    private GameScene mGameScene;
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
}
