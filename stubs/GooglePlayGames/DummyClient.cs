// Stand-in for Google Play Games' BasicApi.DummyClient (outside package): a client that signs in to nothing.
namespace GooglePlayGames.BasicApi
{
    public class DummyClient : IPlayGamesClient
    {
    }
}
