using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A scrolling list: ExecuteUpdate creates a cell (with onCreateCellItem) for each item added, under
/// this object, and hands the cell its item (SetData on the cell's behaviours).
/// </summary>
public class ScrollRectSwapperGrid : MonoBehaviour
{
    public System.Func<GameObject> onCreateCellItem;
    private List<object> mItems = new List<object>();
    private int mCellCount = 0;

    /// <summary>
    /// Adds an item at the end of the list, or at its start when append is false.
    /// </summary>
    public void Add(object item, bool append)
    {
        if (append)
        {
            mItems.Add(item);
        }
        else
        {
            mItems.Insert(0, item);
        }
    }

    public void ExecuteUpdate()
    {
        for (; mCellCount < mItems.Count; mCellCount++)
        {
            GameObject cell = onCreateCellItem();
            cell.transform.SetParent(transform, false);
        }
        for (int i = 0; i < mItems.Count; i++)
        {
            transform.GetChild(i).gameObject.SendMessage("SetData", mItems[i]);
        }
    }
}
