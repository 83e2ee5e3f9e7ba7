// Stand-in for the Unity engine's scene loading, only what the game calls: the scene is built again at the next frame's start.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(int sceneBuildIndex) => Host._sceneToLoad = sceneBuildIndex;
}
