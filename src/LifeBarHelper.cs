/*
 * Drives a four-bar life meter shader. Each frame Update turns the lamper's life into a fraction,
 * raises low or normal life messages when the threshold is crossed, scrolls the bar positions, and
 * writes tint, positions and widths into the current shared material. The lamper, its life handler
 * and its boost system are fetched lazily in a chain, each from the one before. SetNormalBar and
 * SetRainbowBar swap which material is both rendered and written to.
 */
using System.Collections.Generic;
using UnityEngine;

public class LifeBarHelper : LogicSpeaker {
    public AudioClip DangerSound;
    public AnimationCurve curve;

    public List<float> BarWidths;
    public float barSpacing;
    public float baseSpeed;
    public float speedMultipleForBoost = 2f;
    public float speedMultipleForDanger = 2f;
    public float transparencyWhileBoosted = 1f;
    public float transparencyWhileLow = 1f;
    public float transparencyWhileNormal = 0.6f;

    public Material NormalBar;
    public Material RainbowBar;

    private Renderer rend;
    public Renderer Rend {
        get {
            if (rend == null) {
                rend = GetComponent<Renderer>();
            }
            return rend;
        }
    }

    private DefaultLamper lamper;
    public DefaultLamper Lamper {
        get {
            if (lamper == null) {
                // The cast throws if the singleton is not a DefaultLamper.
                lamper = (DefaultLamper)Baselamper.Instance;
            }
            return lamper;
        }
    }

    private LamperLifeHandler lifeHandler;
    public LamperLifeHandler LifeHandler {
        get {
            if (lifeHandler == null) {
                lifeHandler = Lamper.lifeHandler;
            }
            return lifeHandler;
        }
    }

    private float LamperMaxHp {
        get {
            return LifeHandler.MaxUnboostedHP;
        }
    }

    private BoostSystem boost;
    public BoostSystem Boost {
        get {
            if (boost == null) {
                boost = this.LifeHandler.Boost;
            }
            return boost;
        }
    }

    private float lamperMaxBoostHP {
        get {
            return Boost.MaxBoostHP;
        }
    }

    private float InverseMaxBoostHp;
    public void SetNormalBar() {
        Rend.sharedMaterial = NormalBar;
        sharedMaterial = NormalBar;
    }
    public void SetRainbowBar() {
        Rend.sharedMaterial = RainbowBar;
        sharedMaterial = RainbowBar;
    }

    private Vector4 colorModification = new Vector4(1f, 1f, 1f, 1f);
    public float lamperDangerThreshold = 0.25f;

    private int numberOfBars = 4;

    private void Start() {
        // Life is later scaled by this reciprocal of MaxBoostHP, so a zero MaxBoostHP gives an
        // infinite factor.
        InverseMaxBoostHp = 1f / lamperMaxBoostHP;
        SetNormalBar();
        barPositions = new float[numberOfBars];
        sharedMaterial = Rend.sharedMaterial;
    }

    private Material sharedMaterial;

    private float barMoveSpeed;
    private float[] barPositions;

    private float lamperCurrentHp;
    private bool needToRespawn;

    private Vector4 CalculateAlphaAndColor() {
        // Boost takes priority over danger. Update calls SpawnBarPositions before this method, so
        // the speed set here moves the bars on the next frame, and the first frame moves nothing.
        if (Boost.IsBoostMode()) {
            colorModification.Set(1f, 1f, 1f, transparencyWhileBoosted);
            barMoveSpeed = baseSpeed * speedMultipleForBoost;

        } else if (lamperCurrentHp < lamperDangerThreshold) {
            colorModification.Set(1f, 0.5f, 0.5f, transparencyWhileLow);
            barMoveSpeed = baseSpeed * speedMultipleForDanger;
        } else {
            colorModification.Set(1f, 1f, 1f, transparencyWhileNormal);
            barMoveSpeed = baseSpeed;
        }
        return colorModification;
    }

    private void SpawnBarPositions() {
        // Once the last bar has moved a full width past 0, the cycle restarts with bar 0 at 1. The
        // danger sound, when set, plays at each restart while life is low, the lamper is alive and
        // fabulous mode is off.
        if (barPositions[numberOfBars-1] <= (0 - BarWidths[numberOfBars-1])) {
            needToRespawn = true;
        } else {
            needToRespawn = false;
        }
        
        if (needToRespawn) {
            if (DangerSound != null) {
                if (isLow && Baselamper.isAlive && !BoostSystem.IsFabulous) {
                    Lamper.GetComponent<AudioSource>().PlayOneShot(DangerSound);
                }
            }

            barPositions[0] = 1f;
        }
        barPositions[0] -= barMoveSpeed * Time.deltaTime;

        // Each bar trails the previous one by barSpacing plus three quarters of that bar's width,
        // capped at 1. With spacing 0.1, widths 0.2 and bar 0 at 0.5, the bars sit at 0.5, 0.75, 1
        // and 1.
        for (int i = 1; i < barPositions.Length; i++) {
            barPositions[i] = Mathf.Min(barPositions[i-1] + barSpacing + (BarWidths[i-1] * 0.75f), 1f);
        }
    }

    private bool hasBroadcasted;
    private bool isLow;

    /// <summary>
    /// Edge-triggered: hasBroadcasted makes each message go out once per crossing, and it reaches
    /// this object and its children.
    /// </summary>
    private void HandleLowLifeBroadcast() {
        if (lamperCurrentHp <= lamperDangerThreshold) {
            isLow = true;
            if (!hasBroadcasted) {
                BroadcastMessage("HandleLowLife");
                hasBroadcasted = true;
            }
        } else {
            isLow = false;
            if (hasBroadcasted) {
                hasBroadcasted = false;
                BroadcastMessage("HandleNormalLife");
            }
        }
    }

    float timeOfAnimation = 0.0f;
    private void Update() {
        timeOfAnimation += Time.deltaTime;
        if (timeOfAnimation > 1.0f) {
            timeOfAnimation = 0.0f;
        }

        // With currentLife 20 and MaxBoostHP 100 this is 0.2, under the default 0.25 danger
        // threshold.
        lamperCurrentHp = LifeHandler.currentLife * InverseMaxBoostHp;
        HandleLowLifeBroadcast();
        SpawnBarPositions();

        sharedMaterial.SetVector("_ColorModification", CalculateAlphaAndColor());
        sharedMaterial.SetFloat("_LampCurrentHp", lamperCurrentHp);

        // BarWidths needs at least four entries, one for each of the four shader bar slots.
        sharedMaterial.SetFloat("_FirstBarPos", barPositions[0]);
        sharedMaterial.SetFloat("_SecondBarPos", barPositions[1]);
        sharedMaterial.SetFloat("_ThirdBarPos", barPositions[2]);
        sharedMaterial.SetFloat("_FourthBarPos", barPositions[3]);

        sharedMaterial.SetFloat("_FirstBarWidth", BarWidths[0]);
        sharedMaterial.SetFloat("_SecondBarWidth", BarWidths[1]);
        sharedMaterial.SetFloat("_ThirdBarWidth", BarWidths[2]);
        sharedMaterial.SetFloat("_FourthBarWidth", BarWidths[3]);
    }
}
