// Stand-in for Google Play Games' IPlayGamesClient (outside package): what a sign-in client offers.
using System;

namespace GooglePlayGames
{
    public interface IPlayGamesClient
    {
        void Authenticate(Action<bool> callback, bool silent);
        bool IsAuthenticated();
    }
}
