using System.Collections.Generic;

/// <summary>
/// A weapon of the store, in the list of its slot type (FR, LR or T).
/// </summary>
public class WInfo
{
    public StoreTemplate mStoreTemplate;
    public string mType;
}

/// <summary>
/// The store's weapons by slot: 0 is FR, 1 LR and 2 T, each list in Index order.
/// </summary>
public class ItemManager
{
    private static ItemManager sInstance;

    public List<WInfo> wfrInfos = new List<WInfo>();
    public List<WInfo> wlrInfos = new List<WInfo>();
    public List<WInfo> wtInfos = new List<WInfo>();

    public static ItemManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new ItemManager();
            }
            return sInstance;
        }
    }

    private ItemManager()
    {
        List<StoreTemplate> stores = StoreTemplate.Lis();
        stores.Sort((a, b) => a.Index.CompareTo(b.Index));
        foreach (StoreTemplate store in stores)
        {
            if (store.Slot == 0)
            {
                wfrInfos.Add(new WInfo { mStoreTemplate = store, mType = "FR" });
            }
            else if (store.Slot == 1)
            {
                wlrInfos.Add(new WInfo { mStoreTemplate = store, mType = "LR" });
            }
            else if (store.Slot == 2)
            {
                wtInfos.Add(new WInfo { mStoreTemplate = store, mType = "T" });
            }
        }
    }
}
