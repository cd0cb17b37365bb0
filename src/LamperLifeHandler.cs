using System.Collections;
using UnityEngine;

/// <summary>
/// The lamper's life: it drains while enabled and the lamper lives, coins and kills add to it, a bar filled to
/// the boost maximum starts rainbow mode for boostTime, and at zero the lamper starves.
/// </summary>
public class LamperLifeHandler : MonoBehaviour
{
    public float currentLife;
    public float MaxUnboostedHP = 10f;
    public float HealthOnRevive = 10f;
    public float LifeDrainPerSecond = 1f;
    public float LifeFromCoin = 0.5f;
    public float boostTime = 5f;
    public bool enableLife = true;
    public BoostSystem Boost;
    public Color buttBaseCol = Color.white;
    public Color buttWarningCol = Color.red;
    /// <summary>Seconds between the life levels written to the session log.</summary>
    public int LifeLogInterval = 5;

    private Baselamper lamper;

    void Awake()
    {
        lamper = GetComponent<Baselamper>();
        if (Boost == null)
        {
            Boost = GetComponent<BoostSystem>();
        }
        currentLife = MaxUnboostedHP;
    }

    IEnumerator Start()
    {
        while (true)
        {
            yield return new WaitForSeconds(LifeLogInterval);
            if (NorlanorLog.Instance != null)
            {
                NorlanorLog.Instance.LogLife(currentLife, LifeLogInterval);
            }
        }
    }

    void Update()
    {
        if (!enableLife || !Baselamper.isAlive)
        {
            return;
        }
        currentLife -= LifeDrainPerSecond * Time.deltaTime;
        if (currentLife <= 0f)
        {
            currentLife = 0f;
            // Dying by its own transform is what DeathCauseDictionary reads as starving.
            lamper.Die(transform);
        }
    }

    public void IncrementLife(float amount)
    {
        currentLife = Mathf.Min(currentLife + amount, Boost.MaxBoostHP);
        if (currentLife >= Boost.MaxBoostHP && Boost.enableBoost && !BoostSystem.IsFabulous)
        {
            StartCoroutine(RainbowMode());
        }
    }

    public void incrementLifeFromCoin()
    {
        IncrementLife(LifeFromCoin);
    }

    private IEnumerator RainbowMode()
    {
        Boost.BeginRainbows();
        yield return new WaitForSeconds(boostTime);
        // StopRainbows drops life back to MaxUnboostedHP.
        Boost.StopRainbows();
    }
}
