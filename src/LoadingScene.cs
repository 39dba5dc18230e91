using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen: GotoScene opens it, and it opens the wanted scene on its first frame.
/// </summary>
public class LoadingScene : MonoBehaviour
{
    private static string sNextScene;

    public static void GotoScene(string scene, string loadingScene)
    {
        sNextScene = scene;
        SceneManager.LoadScene(loadingScene);
    }

    private void Start()
    {
        SceneManager.LoadScene(sNextScene);
    }
}
