/*
 * Reveals a lamper when a RevealLamper event arrives. It strips the clone suffix from the name,
 * plays RevealSound, calls UnsubscribeAll, and records the reveal in PlayerData. It then
 * broadcasts CharUnlockMesh on Logic and a two-second RescuedLamper display notification on UI,
 * which LamperInLamp listens for.
 */
using UnityEngine;
// Attach to Lamper who unlocks
// plays the reveal sound and announces the reveal

public class LamperInRange : Norlanor.Framework.Base {

    #region Public Variables

    public GameObject replacement;
    public AudioClip RevealSound;

    #endregion

    protected override void OnStart()
	{
    }

    protected override void OnAwake()
    {
    }

    protected override System.Collections.Generic.IEnumerable<Norlanor.Framework.Base.Channel> Channels
	{
		get
		{
			Norlanor.Framework.Base.Channel RevealLamper = new Norlanor.Framework.Base.Channel("RevealLamper", new CustomEventHandler(RevealHandler));
			return new Norlanor.Framework.Base.Channel[] {RevealLamper};
		}
	}

	private void RevealHandler(CustomEvent ne)
	{
		string nameOfLamper = GetValidLamperName((string)ne["RevealLamper"]);
		if (nameOfLamper != string.Empty)
		{
			if (RevealSound != null)
			{
				GetComponent<AudioSource>().PlayOneShot(RevealSound);
			}
			// UnsubscribeAll runs before the reveal is recorded and announced.
			UnsubscribeAll();
			PlayerData.RevealLamper(nameOfLamper);
			BroadcastReveal(nameOfLamper);
		}
	}

    private string GetValidLamperName(string nameOfLamper)
    {
        string validLamperName = nameOfLamper;

        if (nameOfLamper.Contains("Clone"))
        {
            // Unity names instantiated copies with the seven-character suffix "(Clone)", so
            // "Fox(Clone)" becomes "Fox". The last seven characters are dropped wherever "Clone"
            // appears in the name.
            validLamperName = nameOfLamper.Substring(0, nameOfLamper.Length - 7);
        }

        return validLamperName;
    }

	private void BroadcastReveal(string name)
	{

		NotificationEvent enableCharacter = new NotificationEvent("CharUnlockMesh");
		enableCharacter["Character"] = name;
		CustomEventStream.Instance.Broadcast(enableCharacter, "Logic");

		NotificationEvent eve = new NotificationEvent("Notification");
		eve["Notification"] = "Display";
		// LamperInLamp frees its trapped lamper when it sees this Channel value.
		eve["Channel"] = "RescuedLamper";
		eve["Time"] = 2f; // how long to display for

		CustomEventStream.Instance.Broadcast(eve, "UI");
    }
}
