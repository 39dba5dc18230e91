using UnityEngine;

/// <summary>
/// The game's one manager, kept between scenes.
/// </summary>
public class GameManager : MonoBehaviour
{
    private static GameManager sInstance;

    // The car a trial run drives in place of the used one; 0 for none.
    public int TrialCarIndex = 0;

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
}
