// Stand-in for Unity's audio: no sound device. An AudioSource keeps its clip, volume, pitch, loop
// and blend, and plays for the clip's length (forever if looping) on the game clock.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        /// <summary>Host: a silent clip with a name and a length in seconds.</summary>
        public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float spatialBlend;
        bool m_playing;
        float m_startTime;

        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay) { m_playing = clip != null; m_startTime = Time.time + delay; }
        public void Stop() { m_playing = false; }

        /// <summary>Seconds played of the clip (0 while a delayed start is waiting).</summary>
        public float time { get { return m_playing ? System.Math.Max(0f, (Time.time - m_startTime) * System.Math.Abs(pitch)) : 0f; } }

        /// <summary>True from Play (or PlayDelayed) until Stop, or until the clip's length has played if not looping.</summary>
        public bool isPlaying { get { return m_playing && (loop || time < clip.length); } }
    }
}
