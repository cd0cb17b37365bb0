/*
 * Picks the Play Games client for the running platform: a dummy client inside the Unity editor and
 * the Android client everywhere else. Also holds the plugin's version constants.
 */
namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.OurUtils;
    using UnityEngine;

    internal class PlayGamesClientFactory
    {
        
        // Figures out what type of IPlayGamesClient to instantiate
        internal static IPlayGamesClient GetPlatformPlayGamesClient()
        {
            // Application.isEditor is true only inside the Unity editor.
            if (Application.isEditor)
            {
                return new GooglePlayGames.BasicApi.DummyClient();
            }
            return new GooglePlayGames.Android.AndroidClient();
        }
        
    }

    public class PluginVersion
    {
        public const int VersionInt = 2306;
        public const string VersionString = "0.9.02";
        public const long MinGmsCoreVersionCode = 4452000;
    }
}
