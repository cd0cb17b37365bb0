// Stand-in for UnityEngine.Audio.AudioMixerGroup (engine stand-in): an asset a source is routed to; mixes nothing.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
