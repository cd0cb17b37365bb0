// Stand-in for UnityEngine.CanvasRenderer (engine stand-in): keeps the alpha a UI element is tinted with; draws nothing.
namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        Color tint = Color.white;

        public float GetAlpha() { return tint.a; }
        public void SetAlpha(float alpha) { tint.a = alpha; }
    }
}
