// Stand-in for Simple Waypoint System's splineMove (outside package): starts, pauses and resumes its tween; moves nothing.
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Tween tween;

        public void StartMove()
        {
            tween = new Tween { playing = true };
        }

        // A positive time resumes by itself after that many seconds.
        public void Pause(float seconds = 0f)
        {
            if (tween == null) return;
            tween.playing = false;
            if (seconds > 0f) StartCoroutine(ResumeAfter(seconds));
        }

        public void Resume()
        {
            if (tween != null) tween.playing = true;
        }

        IEnumerator ResumeAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            Resume();
        }
    }
}
