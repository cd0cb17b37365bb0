// Stand-in for Google Play Games' OurUtils.Logger (outside package): debug lines go to the engine log.
namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
        public static void d(string msg) { UnityEngine.Debug.Log(" *** [Play Games Plugin] " + msg); }
    }
}
