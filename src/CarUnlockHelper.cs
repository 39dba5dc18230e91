using UnityEngine;

/// <summary>
/// Which cars are open (their OpenLevel reached) and unlocked (car 0001 from the start), and the
/// ad credits earned toward unlocking, saved with PlayerPrefs.
/// </summary>
public class CarUnlockHelper
{
    public static bool GetIsOpen(CarTemplate car)
    {
        return GameManager.getInstance().GetLevel() >= car.OpenLevel;
    }

    public static bool GetIsUnlock(CarTemplate car)
    {
        return PlayerPrefs.GetInt("CarUnlock" + car.key, car.key == "0001" ? 1 : 0) == 1;
    }

    public static void SetIsUnlock(CarTemplate car)
    {
        PlayerPrefs.SetInt("CarUnlock" + car.key, 1);
    }

    public static int GetAdsCount()
    {
        return PlayerPrefs.GetInt("CarUnlockAds", 0);
    }

    public static void AddAdsCount()
    {
        SetAdsCount(GetAdsCount() + 1);
    }

    public static void SetAdsCount(int count)
    {
        PlayerPrefs.SetInt("CarUnlockAds", count);
    }
}
