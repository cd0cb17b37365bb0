/*
 * Keeps one persistent music player that crossfades between songs using two looping AudioSources
 * on static objects that survive scene loads. The first manager to enable becomes the singleton
 * and sets up both sources, and later copies destroy themselves. A switch moves the current clip
 * to the second source and starts the new clip on the first at the same sample position. Two
 * AudioFade coroutines then run in opposite directions, and the source fading out is stopped when
 * it reaches zero.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class AudioManager : MonoBehaviour {

    public AudioMixerGroup MixerGroup;

    public AudioClip[] Songs;

    private static GameObject clip1;

    private static GameObject clip2;

    private static AudioSource clip1Source;

    private static AudioSource clip2Source;

    public static AudioManager instance;

    public static GameObject Clip1
    {
        get
        {
            // Created lazily and marked DontDestroyOnLoad, so both music sources outlive scene
            // changes and are shared by every manager.
            if(clip1 == null)
            {
                clip1 = new GameObject("Clip1");
                DontDestroyOnLoad(clip1);
            }
            return clip1;
        }
    }

    public static GameObject Clip2
    {
        get
        {
            if (clip2 == null)
            {
                clip2 = new GameObject("Clip2");
                DontDestroyOnLoad(clip2);
            }
            return clip2;
        }
    }

    public static AudioSource Clip1Source
    {
        get
        {
            if(clip1Source == null)
            {
                if((clip1Source = Clip1.GetComponent<AudioSource>()) == null)
                {
                    clip1Source = Clip1.AddComponent<AudioSource>();
                }
            }
            return clip1Source;
        }
    }

    public static AudioSource Clip2Source
    {
        get
        {
            if (clip2Source == null)
            {
                if ((clip2Source = Clip2.GetComponent<AudioSource>()) == null)
                {
                    clip2Source = Clip2.AddComponent<AudioSource>();
                }
            }
            return clip2Source;
        }
    }

    void OnEnable()
    {
        // Unity runs Awake before OnEnable, so the first manager has already set up the sources by
        // the time it claims instance here.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            DontDestroyOnLoad(instance);
        }
    }

    void Awake()
    {
        // This holds only for the first manager; a duplicate sees instance already set and leaves
        // the shared sources alone.
        if(instance == null)
        {
            Clip1Source.outputAudioMixerGroup = MixerGroup;
            Clip2Source.outputAudioMixerGroup = MixerGroup;
            Clip1Source.volume = .5f;
            Clip2Source.volume = .5f;
            Clip1Source.loop = true;
            Clip2Source.loop = true;
            Clip1Source.playOnAwake = false;
            Clip2Source.playOnAwake = false;
        }   
    }

    /// <summary>
    /// An index outside Songs does nothing; the clip overload below has no such check and fades to
    /// the given volume instead of 1.
    /// </summary>
    public void SwitchSongs(int index, float duration = 1)
    {
        if(index >= 0 && index < Songs.Length)
        {
            // A crossfade still running gives way to this one.
            StopAllCoroutines();
            int samplePosition = 0;

            samplePosition = Clip1Source.timeSamples;

            Clip2Source.clip = Clip1Source.clip;
            Clip1Source.clip = Songs[index];

            Clip2Source.Play();
            Clip1Source.Play();

            // Positions are set after Play so that both clips continue from where the old song
            // was, e.g. 44100 samples in stays 44100 samples in.
            Clip1Source.timeSamples = samplePosition;
            Clip2Source.timeSamples = samplePosition;

            StartCoroutine(AudioFade(Clip1Source, 0, 1, duration));
            StartCoroutine(AudioFade(Clip2Source, 1, 0, duration));
        }
    }

    public void SwitchSongs(AudioClip clip, float duration, float volume = 1)
    {
        StopAllCoroutines();
        int samplePosition = 0;
        samplePosition = Clip1Source.timeSamples;
        
        Clip2Source.clip = Clip1Source.clip;
        Clip1Source.clip = clip;

        Clip2Source.Play();
        Clip1Source.Play();

        Clip1Source.volume = volume;

        Clip1Source.timeSamples = samplePosition;
        Clip2Source.timeSamples = samplePosition;

        StartCoroutine(AudioFade(Clip1Source, 0, volume, duration));
        StartCoroutine(AudioFade(Clip2Source, volume, 0, duration));
    }

    public delegate void Callback();
    /// <summary>
    /// Lerps the volume over time seconds, one step per frame. With time 2 and 0.5 s elapsed,
    /// current*mod is 0.25, giving from + 0.25*(to-from), and Mathf.Min caps the fraction at 1 when
    /// the last frame overshoots. A zero or negative time sets the volume at once and skips the
    /// callback, and a target of 0 stops the source in either case.
    /// </summary>
    public static IEnumerator AudioFade(AudioSource source, float from, float to, float time, Callback cb = null)
    {
        if (time > 0)
        {
            float current = 0;
            float mod = 1f / time;
            while (current < time)
            {
                current += Time.deltaTime;
                source.volume = Mathf.Lerp(from, to, Mathf.Min(1, current * mod));
                yield return null;
            }
            if (cb != null)
                cb();
        }
        else
            source.volume = to;
        if (to == 0)
            source.Stop();
    }
}
