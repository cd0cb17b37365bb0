using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Norlanor.Framework;

// This script will instatiate a general lamper as a selectable character or an unknown character
public class ChooseLamperOrJewel : Base
{

    // Use this for initialization
    void Start()
    {
        SpawnLamper();
    }

    // used to set need to spawn once the reveal event arrives
    void EventHandler(CustomEvent ce)
    {
        // The reveal event sets up a delayed respawn instead of spawning straight away.
        needToSpawn = true;
        delay = 0;
    }

    // stip off (Clone) to prevent from being against defnitions
    string GetValidLamperName(string nameOfLamper)
    {
        string validLamperName = nameOfLamper;
        if (nameOfLamper.Contains("Clone"))
        {
            validLamperName = nameOfLamper.Substring(0, nameOfLamper.Length - 7);
        }
        if (nameOfLamper.Contains("InLantern"))
        {
            validLamperName = validLamperName.Substring(0, validLamperName.Length - 9);
        }
        return validLamperName;
    }

    // spawn specified lamper
    void SpawnLamper()
    {
        if (spawned != null)
        {
            Destroy(spawned);
        }
        // A revealed lamper shows the other prefab lifted one unit up; otherwise the lamper prefab
        // itself is shown.
        if (PlayerData.isLamperRevealed(GetValidLamperName(lamper.name)))
        {
            spawned = Instantiate(other, Vector3.zero, Quaternion.identity);
            transform.localRotation = Quaternion.identity;
            spawned.transform.localPosition += Vector3.up;
        }
        else
        {
            spawned = Instantiate(lamper, Vector3.zero, Quaternion.identity);
        }
        // Passing false keeps local position, so the spawned object sits at this object's origin
        // plus any offset set above.
        spawned.transform.SetParent(transform, false);

        needToSpawn = false;
    }

    // waits 10 seconds until the result is revealed
    void Update()
    {
        if (needToSpawn)
        {
            // SpawnLamper clears needToSpawn, so the respawn happens once per reveal event, about
            // 10 seconds after it.
            if (delay >= 10.0f)
            {
                SpawnLamper();
            }

            delay += Time.deltaTime;
        }
    }

    protected override IEnumerable<Channel> Channels
    {
        get { return new[] { new Channel("RevealLamper", EventHandler) }; }
    }

    protected override void OnStart()
    {
    }

    protected override void OnAwake()
    {
    }

    public GameObject lamper;
    public GameObject other;

    private GameObject spawned;

    private bool needToSpawn = false;
    private float delay = 0.0f;
}
