// Stand-in for Google Play Games' OurUtils.Logger (outside package): the scripts import its namespace and call nothing in it.
namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
    }
}
