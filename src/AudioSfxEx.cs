/*
 * Plays a clip through MundoSound at this object's transform, where each entry carries its own
 * volume range, delay and m_3D value.
 */
using UnityEngine;

public class AudioSfxEx : MonoBehaviour
{
    [System.Serializable]
    public class AudioSfx
    {
        public AudioClip m_clip;
        public float m_3D;
        public Vector2 m_volumeRange = new Vector2(1.0f, 1.0f);
        public float m_delay;
    }

    public AudioSfx[] m_clips;

    void Start()
    {

    }


    public void PlayRandom()
    {
        if (m_clips.Length < 1)
            return;

        Play(Random.Range(0, m_clips.Length));
    }


    public void Play(int id)
    {
        // An out-of-range index logs a warning and plays nothing.
        if (id < 0 || id >= m_clips.Length)
        {
            Debug.LogWarning(name + " no audio clip in AudioSfx, no audio effect for you");
            return;
        }

        // Example: an entry with m_volumeRange (0.8, 1.0) plays at a new volume between those
        // bounds on every call.
        MundoSound.Play(m_clips[id].m_clip, Random.Range(m_clips[id].m_volumeRange.x, m_clips[id].m_volumeRange.y), Vector3.zero, false, m_clips[id].m_delay, this.transform, m_clips[id].m_3D);
    }
}
