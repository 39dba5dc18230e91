/*
 * A map element of type Terminal loaded from the Terminal resource folder; Serialize adds nothing
 * to the base behaviour.
 */
using UnityEngine;
using LitJson;

public class MapElementTerminal : MapElement
{
    public bool needLocalize = true;

    public override MapElementType type
    {
        get { return MapElementType.Terminal; }
    }

    public override string resPathPrefix
    {
        get { return "Entities/MapElement/Terminal/"; }
    }

    public override void Serialize(JsonData jsonData)
    {
        base.Serialize(jsonData);
    }

}
