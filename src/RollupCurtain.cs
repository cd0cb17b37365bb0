/*
 * Flattens its object vertically like a rolled-up curtain once an Immersv ad is ready. On enable
 * or resume it jumps straight to flat or full size, and it animates to flat over one second when
 * any event arrives on the Immersv channel.
 */
using UnityEngine;

public class RollupCurtain : MonoBehaviour
{
    void OnEnable()
    {
        transform.localScale = Immersv.ImmersvSDK.IsInit && Immersv.ImmersvSDK.Ads.IsAdReady ? new Vector3(1,0.001f,1) : Vector3.one;
         CustomEventStream.Instance.Subscribe(HandleEvent, "Immersv", true);
    }

    void OnDisable()
    {
        if (CustomEventStream.Exists)
        {
            CustomEventStream.Instance.Unsubscribe(HandleEvent, "Immersv");
        }
    }

    void OnApplicationPause(bool pauseState)
    {
        transform.localScale = Immersv.ImmersvSDK.IsInit && Immersv.ImmersvSDK.Ads.IsAdReady ? new Vector3(1, 0.001f, 1) : Vector3.one;
        
    }

    void HandleEvent(CustomEvent ce)
    {
        StartCoroutine(rollup());
    }

    System.Collections.IEnumerator rollup()
    {
        yield return null;
        Transform t = transform;
        Vector3 end = new Vector3(1, 0.001f, 1);
        Vector3 start = Vector3.one;
        float elapsed = 0;
        float max = 1f;
        // Lerp clamps the ratio at 1, so the last frame's overshoot still lands exactly on the
        // flat scale.
        while (elapsed <= max)
        {
            elapsed += Time.deltaTime;
            t.localScale = Vector3.Lerp(start, end, elapsed / max);
            yield return new WaitForEndOfFrame();
        }
    }
}
