/*
 * Pickup that shifts difficulty by difficultyChange when collected. It adds the same amount to the
 * score multiplier and to the Player-tagged object's difficulty handler, then disables its own
 * sphere collider. OnEnable clears isUsed and re-enables the collider, so the object can be
 * reactivated and collected again.
 */
using UnityEngine;

public class DDACollect : AbstractCollectable {
  public int difficultyChange;

  public GameObject collectEffect;

  SphereCollider sCollider;
  LamperSpeedAndDifficultyHandler diffHandler;

  SphereCollider SCollider{
    get {
      if(sCollider == null) {
        sCollider = GetComponent<SphereCollider>();
      }

      return sCollider;
    }
  }

  LamperSpeedAndDifficultyHandler DiffHandler{
    get {
      if(diffHandler == null) {
        diffHandler = GameObject.FindGameObjectWithTag("Player").GetComponent<LamperSpeedAndDifficultyHandler>();
      }
      return diffHandler;
    }
  }


  void OnFinishedCollecting() {
    gameObject.SetActive(false);
  }

  void OnEnable() {
    isUsed = false;
    SCollider.enabled = true;
  }

  public override void Collect(Baselamper baseLamper, bool flourish = false) {
    // The flourish argument is dropped and false is always passed on.
    base.Collect(baseLamper, false);
  }

  protected override void OnCollect(Baselamper baseLamper) {
    int currentDifficulty = LevelCreator.instance.Difficulty;
    // newDifficulty is computed only for the log line; the handler receives the change itself, not
    // the total.
    int newDifficulty = currentDifficulty + difficultyChange;
    LamperScoreTracker.instance.IncrementMultiplier(difficultyChange);
    Debug.LogWarning("change difficulty to: " + newDifficulty);
    DiffHandler.IncrementDifficulty(difficultyChange);

    SCollider.enabled = false;
  }

  public void ToggleFromDifficulty(){}
}
