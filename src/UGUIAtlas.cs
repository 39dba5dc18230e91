using UnityEngine;

/// <summary>
/// Sprites of the UI atlases, loaded from Resources/UI/Atlas/&lt;atlas&gt;/&lt;name&gt;.
/// </summary>
public class UGUIAtlas
{
    public enum AtlasType
    {
        Game,
        Icons,
    }

    public static Sprite GetSprite(AtlasType type, string name)
    {
        return Resources.Load<Sprite>("UI/Atlas/" + type + "/" + name);
    }
}
