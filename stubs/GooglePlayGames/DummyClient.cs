// Stand-in for Google Play Games' BasicApi.DummyClient (outside package): a client that signs in to nothing.
using System;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi
{
    public class DummyClient : IPlayGamesClient
    {
        public void Authenticate(Action<bool> callback, bool silent)
        {
            Logger.d("DummyClient: sign-in is not available.");
            callback?.Invoke(false);
        }

        public bool IsAuthenticated() { return false; }
    }
}
