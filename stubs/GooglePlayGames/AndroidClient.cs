// Stand-in for Google Play Games' Android.AndroidClient (outside package): there are no Play services here, so sign-in fails.
using System;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.Android
{
    public class AndroidClient : IPlayGamesClient
    {
        public void Authenticate(Action<bool> callback, bool silent)
        {
            Logger.d("AndroidClient: Play services are not available.");
            callback?.Invoke(false);
        }

        public bool IsAuthenticated() { return false; }
    }
}
