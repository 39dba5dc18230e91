using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the 2D sound effects of SoundTemplate by key; a looping one plays until stopped.
/// </summary>
public class SampleSound2D
{
    private static List<string> sPlaying = new List<string>();

    public static void PlayEffect(string key)
    {
        SoundTemplate sound = SoundTemplate.Tem(key);
        if (sound == null)
        {
            return;
        }
        Debug.Log("Sound: " + key + " " + sound.ClipPath);
        if (sound.IsLoop && !sPlaying.Contains(key))
        {
            sPlaying.Add(key);
        }
    }

    public static void StopEffect(string key)
    {
        sPlaying.Remove(key);
    }

    public static bool IsEffectPlaying(string key)
    {
        return sPlaying.Contains(key);
    }
}
