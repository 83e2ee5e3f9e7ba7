// Stand-in for the Unity engine's scene loading: the scene is built again at the start of the next frame.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(int sceneBuildIndex) => Host._sceneToLoad = sceneBuildIndex;
}
