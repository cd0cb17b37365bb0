// Stand-in for UnityEngine.Light and RenderSettings (engine stand-in): they keep the values the scripts set; nothing is lit.
namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float intensity { get; set; } = 1f;
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
}
