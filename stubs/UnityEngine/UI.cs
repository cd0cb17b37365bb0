// Stand-in for UnityEngine.UI (engine stand-in): UI components keep the state the scripts set; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
}
