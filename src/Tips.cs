using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A short message shown to the player for two seconds.
/// </summary>
public class Tips
{
    public static void Show(string text)
    {
        GameObject obj = new GameObject("Tips");
        obj.AddComponent<Text>().text = text;
        Object.Destroy(obj, 2);
        Debug.Log("Tips: " + text);
    }
}
