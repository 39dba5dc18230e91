using UnityEngine;

/// <summary>
/// Lookups in an object tree and the loading of prefabs from Resources.
/// </summary>
public class YHUtils
{
    /// <summary>
    /// The direct child of root with that name, or null.
    /// </summary>
    public static GameObject FindGameObjectByName(GameObject root, string name)
    {
        foreach (Transform child in root.transform)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// The first object with that name below root, at any depth, or null.
    /// </summary>
    public static GameObject FindGameObjectByNameInAllChildren(GameObject root, string name)
    {
        foreach (Transform child in root.transform)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
            GameObject found = FindGameObjectByNameInAllChildren(child.gameObject, name);
            if (found)
            {
                return found;
            }
        }
        return null;
    }

    public static T FindComponent<T>(GameObject root, string name) where T : Component
    {
        GameObject obj = FindGameObjectByNameInAllChildren(root, name);
        return obj ? obj.GetComponent<T>() : null;
    }

    /// <summary>
    /// A copy of the prefab at path under parent, keeping the prefab's name.
    /// </summary>
    public static GameObject Instantiate(string path, Transform parent)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        GameObject obj = Object.Instantiate(prefab, parent);
        obj.name = prefab.name;
        return obj;
    }
}
