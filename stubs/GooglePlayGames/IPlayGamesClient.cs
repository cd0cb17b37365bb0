// Stand-in for Google Play Games' IPlayGamesClient (outside package): the client type the factory returns; the scripts call none of it.
namespace GooglePlayGames
{
    public interface IPlayGamesClient
    {
    }
}
