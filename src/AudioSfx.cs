/*
 * Plays one of m_clips through MundoSound at this object's transform, with a volume drawn from
 * m_volumeRange and the shared delay and m_3D value.
 */
using UnityEngine;

public class AudioSfx : MonoBehaviour 
{
	public AudioClip [] m_clips;
    public float m_3D;
    public Vector2 m_volumeRange = new Vector2(1.0f, 1.0f);
    public float m_delay;

	// Use this for initialization
	void Start () {
	
	}

	public void PlayRandom ()
	{
		if(m_clips.Length < 1)
			return;

		// The integer Random.Range excludes its upper bound, so the index stays within
		// 0..Length-1.
		Play(Random.Range(0, m_clips.Length));
	}

	public void Play (int id)
	{
		if(id < 0 || id >= m_clips.Length)
		{
			Debug.LogWarning(name + " no audio clip in AudioSfx, no audio effect for you");
            return;
		}

        MundoSound.Play(m_clips[id], Random.Range(m_volumeRange.x, m_volumeRange.y), Vector3.zero, false, m_delay, this.transform, m_3D);
	}
}
