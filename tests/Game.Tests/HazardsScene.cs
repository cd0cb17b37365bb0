using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Builders for the hazards tests: the prefabs pickups and rescues need.</summary>
public static class HazardsScene
{
    public static void Sphere(GameObject go, float radius = 0.5f)
    {
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = true;
    }

    /// <summary>A collect effect prefab: particles that live half a second, then the effect removes itself.</summary>
    public static GameObject Effect()
    {
        using (EngineHost.Assets())
        {
            var effect = new GameObject("Sparkle");
            ParticleSystem particles = effect.AddComponent<ParticleSystem>();
            particles.loop = false;
            particles.duration = particles.startLifetime = 0.25f;
            effect.AddComponent<CollectibleEffect>();
            return effect;
        }
    }

    /// <summary>
    /// The rescue slot prefab: a lantern holding the trapped lamper "Fox" until Fox is revealed, a jewel after that.
    /// </summary>
    public static GameObject RescueSlot()
    {
        using (EngineHost.Assets())
        {
            var fox = new GameObject("Fox") { tag = "CharacterSlot" };
            Sphere(fox);
            fox.AddComponent<AudioSource>();
            fox.AddComponent<Animator>();
            fox.AddComponent<LamperInRange>();
            var lantern = new GameObject("FoxInLantern");
            lantern.AddComponent<Animator>();
            LamperInLamp lamp = lantern.AddComponent<LamperInLamp>();
            lamp.TrappedLamper = fox;
            lamp.TimeToScaleUpLamper = 0.5f;
            var jewel = new GameObject("Jewel");
            jewel.AddComponent<Animator>();
            jewel.AddComponent<Jewel>();
            var slot = new GameObject("FoxSlot");
            ChooseLamperOrJewel choose = slot.AddComponent<ChooseLamperOrJewel>();
            choose.lamper = lantern;
            choose.other = jewel;
            return slot;
        }
    }
}
