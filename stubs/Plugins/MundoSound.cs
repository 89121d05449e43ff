// Stand-in for the MundoSound audio plug-in: each Play makes a one-shot GameObject with a playing
// AudioSource (under the container if given) and destroys it once the clip has played, unless it
// loops. A null clip still gives a (silent, not playing) source, as callers keep and use it.
using UnityEngine;

public static class MundoSound
{
    public static bool m_playMusic = true;
    public static bool m_playSfx = true;

    public static AudioSource Play(AudioClip clip) { return Play(clip, 1f, Vector3.zero, false, 0f, null); }

    public static AudioSource Play(AudioClip clip, Transform container) { return Play(clip, 1f, Vector3.zero, false, 0f, container); }

    public static AudioSource Play(AudioClip clip, float volume, Transform container) { return Play(clip, volume, Vector3.zero, false, 0f, container); }

    /// <summary>Plays clip at offsetPosition under container after delay seconds; spatialBlend3D is the source's 2D/3D blend.</summary>
    public static AudioSource Play(AudioClip clip, float volume, Vector3 offsetPosition, bool loop, float delay, Transform container, float spatialBlend3D = 0f)
    {
        var go = new GameObject("Sound " + (clip != null ? clip.name : "(none)"));
        go.transform.parent = container;
        go.transform.localPosition = offsetPosition;
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        source.spatialBlend = spatialBlend3D;
        source.PlayDelayed(delay);
        if (!loop)
            Object.Destroy(go, delay + (clip != null ? clip.length : 0f));
        return source;
    }
}
