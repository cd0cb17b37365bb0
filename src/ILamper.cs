/*
 * Empty abstract base that adds nothing to LogicSpeaker.
 */
using UnityEngine;

public abstract class ILamper : LogicSpeaker {
}
