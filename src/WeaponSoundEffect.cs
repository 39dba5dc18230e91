using UnityEngine;

/// <summary>
/// The sounds of a weapon model: HitEffect is the SoundTemplate key played while it hits.
/// </summary>
public class WeaponSoundEffect : MonoBehaviour
{
    public string HitEffect = string.Empty;
}
