using UnityEngine;

/// <summary>
/// Whether each tutorial is done, saved with PlayerPrefs.
/// </summary>
public class TutorialHelper
{
    public static bool GetTrapState()
    {
        return PlayerPrefs.GetInt("TutorialTrap", 0) == 1;
    }

    public static void SetTrapState(bool done)
    {
        PlayerPrefs.SetInt("TutorialTrap", done ? 1 : 0);
    }
}
