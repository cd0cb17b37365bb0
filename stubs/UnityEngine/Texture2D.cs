// Stand-in for UnityEngine.Texture2D, Sprite and Font (engine stand-in): assets that keep their data; nothing is drawn.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
    }

    public class Font : Object
    {
    }
}
