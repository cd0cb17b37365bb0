// Stand-in for DOTween's Tween (outside package): only whether it plays; it animates nothing.
namespace DG.Tweening
{
    public class Tween
    {
        internal bool playing;
        public bool IsPlaying() { return playing; }
    }
}
