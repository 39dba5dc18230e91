using UnityEngine;

/// <summary>
/// The index of the car the player uses, saved with PlayerPrefs; car 1 at first.
/// </summary>
public class CarIndexHelper
{
    /// <summary>
    /// With withTrial, a trial car set on GameManager is given in place of the used one.
    /// </summary>
    public static int GetUsed(bool withTrial)
    {
        if (withTrial && GameManager.getInstance().TrialCarIndex > 0)
        {
            return GameManager.getInstance().TrialCarIndex;
        }
        return PlayerPrefs.GetInt("CarIndexUsed", 1);
    }

    public static void SetUsed(int index)
    {
        PlayerPrefs.SetInt("CarIndexUsed", index);
    }
}
