using UnityEngine;

/// <summary>
/// Base of the scripts that run a scene.
/// </summary>
public class SceneBase : MonoBehaviour
{
    protected virtual void Awake()
    {
    }
}
