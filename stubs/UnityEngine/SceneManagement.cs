// Stand-in for UnityEngine.SceneManagement.SceneManager (engine stand-in): the scripts import the namespace and call nothing in it.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
