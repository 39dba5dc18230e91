/*
 * A garage list cell for one weapon. Create loads the cell prefab under the scene's UI root, and
 * Awake wires the cell's own button and its EquipBtn and LevelUpBtn children. The list's
 * SendMessage("SetData") then stores the WInfo and redraws the cell. The three callbacks are
 * invoked without a null check, so the owner must set them. SetSelected only stores the flag;
 * nothing changes on screen until RefreshItem runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A cell of a weapon list in the garage: tapping it selects the weapon; while selected, its
/// buttons equip it on the slot or raise its level (saved), up to the weapon's last level.
/// </summary>
public class WeaponItem : MonoBehaviour
{
    public System.Action<WeaponItem, string> SelectCallback;
    public System.Action<WeaponItem, string> EquipCallback;
    public System.Action<WeaponItem, string> LevelUpCallback;
    public string mType;
    public int mIndex;
    private WInfo mInfo;
    private bool mSelected = false;

    public static WeaponItem Create(CarScene scene)
    {
        return YHUtils.Instantiate("UI/Prefabs/CarScene/WeaponItem", scene.GetUIRoot()).AddComponent<WeaponItem>();
    }

    private void Awake()
    {
        GetComponent<CustomButton>().onClick += OnTapped;
        YHUtils.FindComponent<CustomButton>(gameObject, "EquipBtn").onClick += OnEquipClicked;
        YHUtils.FindComponent<CustomButton>(gameObject, "LevelUpBtn").onClick += OnLevelUpClicked;
    }

    /// <summary>
    /// The list hands the cell its weapon.
    /// </summary>
    private void SetData(WInfo info)
    {
        mInfo = info;
        mType = info.mType;
        mIndex = info.mStoreTemplate.Index;
        RefreshItem();
    }

    public string IconName
    {
        get { return mInfo.mStoreTemplate.Weapon.Icon; }
    }

    public bool IsEquip
    {
        get
        {
            // "FR" and "LR" compare with those slots' used index, and any other type compares with
            // the T slot.
            if (mType == "FR") return CarStuffsHelper.GetUsedFR() == mIndex;
            if (mType == "LR") return CarStuffsHelper.GetUsedLR() == mIndex;
            return CarStuffsHelper.GetUsedT() == mIndex;
        }
    }

    private int Level
    {
        get { return CarStuffsHelper.GetLevel(mInfo.mStoreTemplate.Weapon.key); }
    }

    private int MaxLevel
    {
        // The last level is the number of entries in the AP column: "10,20,30" gives 3.
        get { return mInfo.mStoreTemplate.Weapon.AP.Split(',').Length; }
    }

    public void SetSelected(bool selected)
    {
        mSelected = selected;
    }

    public void RefreshItem()
    {
        YHUtils.FindComponent<Image>(gameObject, "Icon").sprite = UGUIAtlas.GetSprite(UGUIAtlas.AtlasType.Icons, IconName);
        YHUtils.FindGameObjectByName(gameObject, "Selected").SetActive(mSelected);
        YHUtils.FindGameObjectByName(gameObject, "Equiped").SetActive(IsEquip);
        YHUtils.FindComponent<Text>(gameObject, "LevelLabel").text = "Lv." + Level;
        YHUtils.FindGameObjectByName(gameObject, "EquipBtn").SetActive(mSelected && !IsEquip);
        // Both buttons show only while the cell is selected. Equip shows when the weapon isn't on
        // its slot yet, and Level up shows while Level is below MaxLevel; at Lv.3 of 3 it hides.
        YHUtils.FindGameObjectByName(gameObject, "LevelUpBtn").SetActive(mSelected && Level < MaxLevel);
    }

    public void SendButtonShow()
    {
        GameManager.getInstance().Track("UEvent_ButtonShow", new System.Collections.Generic.Dictionary<string, object> { { "weapon", mInfo.mStoreTemplate.Weapon.key } }, null);
    }

    private void OnTapped()
    {
        // Tapping an already selected cell does nothing, so SelectCallback fires only when the
        // selection changes.
        if (!mSelected)
        {
            SelectCallback(this, mType);
        }
    }

    private void OnEquipClicked()
    {
        EquipCallback(this, mType);
    }

    private void OnLevelUpClicked()
    {
        // The new level is stored before the callback so the owner can read it. RefreshItem then
        // hides the button once MaxLevel is reached.
        CarStuffsHelper.SetLevel(mInfo.mStoreTemplate.Weapon.key, Level + 1);
        LevelUpCallback(this, mType);
        RefreshItem();
    }
}
