using UnityEngine;

/// <summary>
/// The weapon index equipped on each slot (FR, LR, T; the first weapon at first) and each weapon's
/// level (1 at first), saved with PlayerPrefs.
/// </summary>
public class CarStuffsHelper
{
    public static int GetUsedFR() { return PlayerPrefs.GetInt("CarStuffUsedFR", 1); }

    public static int GetUsedLR() { return PlayerPrefs.GetInt("CarStuffUsedLR", 1); }

    public static int GetUsedT() { return PlayerPrefs.GetInt("CarStuffUsedT", 1); }

    public static void SetUsedFR(int index) { PlayerPrefs.SetInt("CarStuffUsedFR", index); }

    public static void SetUsedLR(int index) { PlayerPrefs.SetInt("CarStuffUsedLR", index); }

    public static void SetUsedT(int index) { PlayerPrefs.SetInt("CarStuffUsedT", index); }

    public static int GetLevel(string weaponKey) { return PlayerPrefs.GetInt("WeaponLevel" + weaponKey, 1); }

    public static void SetLevel(string weaponKey, int level) { PlayerPrefs.SetInt("WeaponLevel" + weaponKey, level); }
}
