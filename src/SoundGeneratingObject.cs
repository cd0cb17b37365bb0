using UnityEngine;

/// <summary>
/// Keeps sound clips under keys ("Crush", "FlyBy") and plays them on its AudioSource.
/// </summary>
public class SoundGeneratingObject : MonoBehaviour
{
    public Baselamper.SoundItem[] Sounds;

    /// <summary>
    /// With oneShot the clip plays over what the source plays; else it becomes the source's clip.
    /// </summary>
    public void PlaySound(string key, bool oneShot)
    {
        AudioSource source = GetComponent<AudioSource>();
        foreach (Baselamper.SoundItem item in Sounds)
        {
            if (item.cause == key && item.sound != null && source != null)
            {
                if (oneShot)
                {
                    source.PlayOneShot(item.sound);
                }
                else
                {
                    source.clip = item.sound;
                    source.Play();
                }
                return;
            }
        }
    }
}
