/*
 * Drives an Immersv ad. Start either initialises the SDK or loads an ad, selection stays
 * disapproved until an ad is ready, and OnChoiceMade plays it. On completion it broadcasts a fade,
 * disapproves selection again and loads the next ad. AdReady broadcasts on the Immersv channel,
 * which RollupCurtain listens to.
 */
using Immersv;
using UnityEngine;

public class SelectVideo : MonoBehaviour
{
    private const string APP_ID = "YOUR_APP_ID";
	private const string PLACEMENT_ID = "YOUR_PLACEMENT_ID";

	private CursorSelectionDisapprover csd;

	private bool Playing;
	private bool AdLoading;

	private void ImmersvInitSuccess ()
	{
		Debug.Log("init success");

		// The handlers are attached here because OnEnable skipped them while the SDK was not yet
		// initialised.
		ImmersvSDK.Ads.OnAdReady += AdReady;
		ImmersvSDK.Ads.OnAdComplete += AdCompleted;
		ImmersvSDK.Ads.OnAdError += AdError;

		ImmersvSDK.Ads.LoadAd(PLACEMENT_ID);
	}

	void OnEnable ()
	{
		if (ImmersvSDK.IsInit)
		{
			ImmersvSDK.Ads.OnAdReady += AdReady;
			ImmersvSDK.Ads.OnAdComplete += AdCompleted;
			ImmersvSDK.Ads.OnAdError += AdError;
		}
	}

	void OnDisable ()
	{
		if (ImmersvSDK.IsInit)
		{
			ImmersvSDK.Ads.OnAdReady -= AdReady;
			ImmersvSDK.Ads.OnAdComplete -= AdCompleted;
			ImmersvSDK.Ads.OnAdError -= AdError;
		}
	}

	private void AdError (string error)
	{
		Debug.Log("Error Loading " + error);
		Playing = false;
		AdLoading = false;
	}

	void AdCompleted (AdViewResult result)
	{
		Debug.Log("Reward");
        AM.AnalysisManager.ReportDesign("ad_session_complete");
		csd.DisapproveSelection = true;
        CustomEvent e = new ActionEvent("FadeIn");
        e["Destination"] = string.Empty;
		CustomEventStream.Instance.Broadcast(e, "Fade");
		Playing = false;
		AdLoading = true;
		ImmersvSDK.Ads.LoadAd(PLACEMENT_ID);
	}

	void AdReady ()
	{
		Debug.Log("Ad ready");
		csd.DisapproveSelection = false;
		AdLoading = false;
		NotificationEvent ne = new NotificationEvent("AdReady");
		CustomEventStream.Instance.Broadcast(ne, "Immersv");
	}

	private void ImmersvInitFailure (string error)
	{
		Debug.Log("FAILED TO INIT: " + error);
	}

    void OnApplicationPause(bool pauseState)
    {
        if (ImmersvSDK.IsInit && ImmersvSDK.Ads.IsAdReady)
        {
            csd.DisapproveSelection = false;
        }
    }

    /// <summary>
    /// Removes the static init handlers so the SDK stops calling into this destroyed object.
    /// </summary>
    void OnDestroy()
    {
        ImmersvSDK.OnInitSuccess -= ImmersvInitSuccess;
        ImmersvSDK.OnInitFailure -= ImmersvInitFailure;
    }

    /// <summary>
    /// csd is fetched in Awake so it is set before Start and any ad callback use it.
    /// </summary>
    private void Awake()
    {
        csd = GetComponent<CursorSelectionDisapprover>();
    }

    void Start()
    {
        csd.DisapproveSelection = true;
        ImmersvSDK.OnInitSuccess += ImmersvInitSuccess;
		ImmersvSDK.OnInitFailure += ImmersvInitFailure;

		// If the SDK is already initialised, OnEnable has attached the ad handlers, so only ad
		// readiness matters here.
		if(ImmersvSDK.IsInit)
		{
			if (ImmersvSDK.Ads.IsAdReady)
			{
				csd.DisapproveSelection = false;
			}
			else
			{
				ImmersvSDK.Ads.LoadAd(PLACEMENT_ID);
			}
		}
		else if (!ImmersvSDK.IsInit)
		{
			Immersv.ImmersvSDK.Init(APP_ID);
		}
    }

	private void OnChoiceMade (string Choice)
	{
		// Playing blocks a second StartAd until AdCompleted or AdError clears it.
		if (ImmersvSDK.IsInit && ImmersvSDK.Ads.IsAdReady && !Playing)
		{
			Playing = true;
			Debug.Log("ad ready play ad");
			ImmersvSDK.Ads.StartAd();
		}
	}
}
