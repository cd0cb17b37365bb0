// Stand-in for Google Play Games' Android.AndroidClient (outside package): there are no Play services here, so
// it signs in to nothing, like the dummy client.
namespace GooglePlayGames.Android
{
    public class AndroidClient : BasicApi.DummyClient
    {
    }
}
