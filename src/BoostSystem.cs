/*
 * Runs the two boost modes of the object it sits on: fireball, a timed coroutine, and rainbow,
 * which BeginRainbows starts and StopRainbows ends. The mode flags are static, so every
 * BoostSystem shares them, and they are mirrored onto DefaultLamper's OnFire and Fabulous. Both
 * modes share one AudioSource, swap the life bar through BarSwitchScript, raise "Boosting" on
 * "Logic", spawn pooled boost lines and report design analytics. Ending a mode raises "Destroy" on
 * "DestroyListener" with the boost-line prefab's name. Start caches the components these methods
 * use, so it must have run before any of them is called.
 */
using System;
using System.Collections;
using AM;
using Norlanor.Framework;
using UnityEngine;

public class BoostSystem : LogicSpeaker
{

    /// <summary>
    /// Static, so every BoostSystem shares these; Boosting and IsBoostMode both read them.
    /// </summary>
    public static bool IsBallin = false;
    public static bool IsFabulous;
    /// <summary>
    /// Static copy of RainbowCoinMultiplier, set in Start, so other code can read it without a
    /// reference to this component.
    /// </summary>
    public static int rainbowCoinMultiplier;
    public int RainbowCoinMultiplier = 2;
    public float FireballTime;
    public float LifeAddedDuringBoost;
    public float MaxBoostHP;
    public AudioClip ShrinkSound;
    public AudioClip FireballActivate;
    public AudioClip BoostSound;
    public AudioClip FireballBurning;
    public AudioClip RainbowActivate;
    public AudioClip RainbowFabulousing;
    public AudioClip RainbowDeActivate;
    public GameObject BoostLinePrefab;
    public LifeBarHelper BarSwitchScript;
    public bool enableBoost;

    private DefaultLamper lamperObject;
    private LamperLifeHandler lifeHandler;
    private Animator animator;
    private Transform objectTransform;
    /// <summary>
    /// When the current rainbow began. It stays null until BeginRainbows first runs, and while it
    /// is null StopRainbows skips the duration report.
    /// </summary>
    private DateTime? started;


    public bool Boosting
    {
        get { return IsBallin || IsFabulous; }
    }

    public void PlayShrinkSound()
    {
        if (ShrinkSound != null)
        {
            GetComponent<AudioSource>().PlayOneShot(ShrinkSound);
        }
    }

    /// <summary>
    /// A duration of zero means "use FireballTime", so a literal zero-length fireball cannot be
    /// requested this way. A fireball still running, or still fading its sound, gives way to the
    /// new one.
    /// </summary>
    public void ActivateFireball(float TimeToBoost = 0)
    {
        // Stopping by name works because FireballMode is always started by its name string. A
        // coroutine stopped this way skips its end steps (analytics, flag clearing, destroy
        // notice), and the new one takes the flags over. The volume reset covers a fireball
        // stopped mid-fade, which would otherwise leave the source quiet.
        StopCoroutine("FireballMode");
        GetComponent<AudioSource>().volume = 1.0f;
        if (TimeToBoost == 0)
            StartCoroutine("FireballMode", FireballTime);
        else
            StartCoroutine("FireballMode", TimeToBoost);
    }

    /// <summary>
    /// Ends both modes at once, with no analytics or sound change. A running FireballMode sees
    /// IsBallin false on its next frame, leaves its loop and runs its end steps.
    /// </summary>
    public void StopBoosting()
    {
        IsBallin = false;
        IsFabulous = false;
        lamperObject.OnFire = false;
        lamperObject.Fabulous = false;
        BarSwitchScript.SetNormalBar();
    }

    public void BeginRainbows()
    {


        AM.AnalysisEvent analysisEvent = new AM.AnalysisEvent("rainbow_mode_start");
        analysisEvent.AddLayer("chunk");
        analysisEvent.AddLayer(LevelCreator.instance.CurrentChunk.name);
        AnalysisManager.ReportDesign(analysisEvent);

        analysisEvent = new AM.AnalysisEvent("rainbow_mode_start");
        analysisEvent.AddLayer("environment");
        analysisEvent.AddLayer(((Chunk)LevelCreator.instance.CurrentChunk).Environment.name);
        AnalysisManager.ReportDesign(analysisEvent);

        BarSwitchScript.SetRainbowBar();

        // Rainbow replaces fireball. Clearing IsBallin ends a running FireballMode loop on its
        // next frame, and that coroutine's fade loop stops once the rainbow clip owns the
        // AudioSource.
        IsBallin = false;
        IsFabulous = true;

        if (RainbowActivate != null)
        {
            GetComponent<AudioSource>().PlayOneShot(RainbowActivate);
        }
        lamperObject.OnFire = false;
        lamperObject.Fabulous = true;

        animator.SetTrigger("flourish");
        var ne = new NotificationEvent("Boosting");
        AsyncRaiseLogicEvent(ne, "Logic");

        //This is for Lamper Lines, remove if you dont need em
        if (BoostLinePrefab != null)
        {
            var boostLines = PoolDictionary.Instance.InstantiateFromPool(BoostLinePrefab.name);
            boostLines.transform.parent = transform;
            boostLines.transform.position = transform.position;
            boostLines.transform.rotation = transform.rotation;
        }

        // Stop comes before the clip swap, so any looping fireball sound ends here. loop is not
        // set, so it keeps whatever value the source already had.
        if (RainbowFabulousing != null)
        {
            AudioSource source = GetComponent<AudioSource>();
            source.Stop();
            source.clip = RainbowFabulousing;
            source.Play();
        }

        // Wall-clock time rather than game time, so a paused game still adds to the reported
        // duration.
        started = DateTime.Now;
    }

    public void StopRainbows()
    {
        if (started != null)
        {
            // Tick difference turned into seconds: a rainbow begun 12.5 s earlier reports Duration
            // 12.5.
            TimeSpan ts = new TimeSpan(DateTime.Now.Ticks);
            TimeSpan Difference = ts.Subtract(new TimeSpan(started.Value.Ticks));

            float Duration = (float)(new TimeSpan(Difference.Ticks).TotalSeconds);

            AM.AnalysisEvent analysisEvent = new AM.AnalysisEvent("rainbow_end");
            analysisEvent.AddLayer("rainbow_duration");
            analysisEvent.Value = Duration;
            AnalysisManager.ReportDesign(analysisEvent);
        }

        BarSwitchScript.SetNormalBar();

        IsFabulous = false;
        lamperObject.Fabulous = false;

        // Asks listeners on "DestroyListener" to remove boost lines named after the prefab.
        if (BoostLinePrefab != null)
        {
            var ns = new NotificationEvent("Destroy");
            ns["Destroy"] = BoostLinePrefab.name;
            AsyncRaiseLogicEvent(ns, "DestroyListener");
        }

        AudioSource source = GetComponent<AudioSource>();
        source.Stop();


        // Life is reset to MaxUnboostedHP whatever it was during the rainbow.
        lifeHandler.currentLife = lifeHandler.MaxUnboostedHP;
        if (RainbowDeActivate != null)
        {
            source.PlayOneShot(RainbowDeActivate);
        }

    }

    public bool IsBoostMode()
    {
        return IsBallin || IsFabulous;
    }


    /// <summary>
    /// Starts the fireball effects, counts the duration down one frame at a time while IsBallin
    /// holds, then reports, clears the flags, fades the burning loop and raises the destroy notice.
    /// For example, duration 5 at 60 fps runs about 300 frames, unless StopBoosting or
    /// BeginRainbows clears IsBallin first.
    /// </summary>
    public IEnumerator FireballMode(float duration)
    {
        AudioSource source = GetComponent<AudioSource>();
        if (FireballActivate != null)
        {
            source.PlayOneShot(FireballActivate);
        }

        lamperObject.OnFire = true;
        IsBallin = true;
        animator.SetTrigger("flourish");

        var ne = new NotificationEvent("Boosting");
        AsyncRaiseLogicEvent(ne, "Logic");

        //This is for Lamper Lines
        if (BoostLinePrefab != null)
        {
            GameObject boostLines = PoolDictionary.Instance.InstantiateFromPool(BoostLinePrefab.name);
            Transform boostTransform = boostLines.transform;
            boostTransform.parent = objectTransform;
            boostTransform.position = objectTransform.position;
            boostTransform.rotation = objectTransform.rotation;
        }

        // Actual seconds spent burning, which the analytics report. This is less than duration
        // when the mode is ended early.
        float lasted = 0;

        float fireballTimeRemaining = duration;

        if (FireballBurning != null)
        {
            source.clip = FireballBurning;
            source.loop = true;
            source.Play();
        }


        while (IsBallin && fireballTimeRemaining > 0)
        {
            fireballTimeRemaining -= Time.deltaTime;
            lasted += Time.deltaTime;
            yield return null;
        }

        AM.AnalysisEvent analysisEvent = new AM.AnalysisEvent("fireball_mode_end");
        analysisEvent.AddLayer("fireball_duration");
        analysisEvent.Value = lasted;
        AnalysisManager.ReportDesign(analysisEvent);

        analysisEvent = new AM.AnalysisEvent("fireball_mode_end");
        analysisEvent.AddLayer("chunk");
        analysisEvent.AddLayer(LevelCreator.instance.CurrentChunk.name);
        AnalysisManager.ReportDesign(analysisEvent);

        analysisEvent = new AM.AnalysisEvent("fireball_mode_end");
        analysisEvent.AddLayer("environment");
        analysisEvent.AddLayer(((Chunk)LevelCreator.instance.CurrentChunk).Environment.name);
        AnalysisManager.ReportDesign(analysisEvent);

        // The flags are cleared before the fade, so Boosting already reads false while the sound
        // dies away.
        lamperObject.OnFire = false;
        IsBallin = false;

        // Built now but raised only after the fade loop, so the destroy notice follows the end of
        // the sound.
        ne = new NotificationEvent("Destroy");
        if (BoostLinePrefab != null)
            ne["Destroy"] = BoostLinePrefab.name;


        if (FireballBurning != null)
        {
            // Fades the burning loop out at one volume unit per second, then restores full volume
            // for later clips; a clip that took the source over meanwhile (rainbow) is left playing.
            while (source.volume > 0 && source.clip == FireballBurning)
            {
                source.volume -= Time.deltaTime;
                yield return null;
            }
            if (source.clip == FireballBurning)
                source.Stop();
            source.volume = 1.0f;
        }

        if (BoostLinePrefab != null)
            AsyncRaiseLogicEvent(ne, "DestroyListener");
        yield return null;
    }

    private void Start()
    {
        // Boost is switched off when the loaded scene is named "Tutorial".
        if (Application.loadedLevelName.Equals("Tutorial"))
        {
            enableBoost = false;
        }

        lamperObject = GetComponent<DefaultLamper>();
        lifeHandler = GetComponent<LamperLifeHandler>();
        animator = GetComponent<Animator>();
        // The inspector value is copied into the static field on every Start, so with several
        // instances the last one to start wins.
        rainbowCoinMultiplier = RainbowCoinMultiplier;
        objectTransform = transform;
    }
}
