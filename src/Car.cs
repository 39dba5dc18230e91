using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A car of the world map, the player's or an enemy's, with the weapons mounted on it.
/// </summary>
public class Car : MonoBehaviour
{
    public bool IsHost = false;
    public bool die = false;
    public float HP;
    public float Power;
    public GameWorldMap mGameWorldMap;
    protected List<WeaponHelper> mWeapons = new List<WeaponHelper>();

    /// <summary>
    /// Lowers HP by ap; at 0 the car dies, is moved to diePos unless that is zero, shows the tip
    /// key when showTips is set, and its weapons stop. A dead car takes no more hits.
    /// </summary>
    public void BeAttacked(float ap, WeaponHelper from, Vector3 diePos, string tips, bool showTips)
    {
        if (die)
        {
            return;
        }
        HP -= ap;
        if (HP > 0)
        {
            return;
        }
        HP = 0;
        die = true;
        if (diePos != Vector3.zero)
        {
            transform.position = diePos;
        }
        if (showTips && tips != string.Empty)
        {
            Tips.Show(StringTemplate.Tem(tips).text);
        }
        foreach (WeaponHelper helper in mWeapons)
        {
            helper.DisabledHelper();
        }
    }

    /// <summary>
    /// Mounts the weapon a placement names at the given level; a missing placement or weapon
    /// mounts nothing and gives null.
    /// </summary>
    protected WeaponHelper Mount(CarStuffTemplate info, int level)
    {
        if (info == null || info.Weapon == null)
        {
            return null;
        }
        WeaponHelper helper = WeaponHelper.Create(this, info, level);
        mWeapons.Add(helper);
        return helper;
    }
}
