/*
 * Cross-fades between three background music sources and, separately, between the two Hawa
 * sources. In each pair of state fields, the first is the wanted track and the second is the one
 * still fading out. Update fades the old source toward 0 and stops it, and raises the new one
 * toward its configured volume at m_blendRate per second. Once the old source has stopped and the
 * new one has reached its volume, Update copies the wanted value into the old field, marking the
 * fade as settled. SetMusic and SetHawa start the new source silent, and if a fade is still
 * running they cut the outgoing source at once.
 */
using UnityEngine;

public class BgMusicDJ : MonoBehaviour
{
    public AudioSource m_bgmLow;
    public AudioSource m_bgmMid;
    public AudioSource m_bgmHighAsFuck;

    public AudioSource m_shantHawa;
    public AudioSource m_toofaniHawa;


    public enum BGM
    {
        Low,
        Mid,
        HighAsFuck
    }
    public BGM m_music;
    /// <summary>
    /// The source being faded out; it equals m_music once a fade has finished, which Update treats
    /// as settled.
    /// </summary>
    private BGM m_musicLast = BGM.HighAsFuck;

    public float m_bgmLowVolume = 1f;
    public float m_bgmMidVolume = 1f;
    public float m_bgmHighVolume = 1f;

    public enum Hawa
    {
        Shant,
        Toofani
    }
    public Hawa m_hawa;
    public float m_shantHawaVolume = 1f;
    public float m_toofaniHawaVolume = 1f;
    private Hawa m_hawaLast;


    //interpolation speed
    public float m_blendRate = 1f;


	void Start () 
    {
	
	}

    void OnEnable ()
    {
        // start low and use inside interpolation to fix it
        m_music = BGM.HighAsFuck;
        // m_music and m_musicLast differ from each other and from Low. SetMusic(Low) therefore
        // passes its same-type check and stops the Mid source at once. HighAsFuck then becomes the
        // source Update fades out while Low rises from 0.
        m_musicLast = BGM.Mid;
        SetMusic(BGM.Low);

        //start shant
        m_hawa = Hawa.Toofani;
        // The same seeding for Hawa: SetHawa(Shant) stops Shant, restarts it at volume 0, and
        // Update then fades Toofani out while Shant rises.
        m_hawaLast = Hawa.Shant;
        SetHawa(Hawa.Shant);
    }

    public void SetMusic (BGM type)
    {
        // Returns before any field or source is touched.
        if (!MundoSound.m_playMusic)
        {
            print("Music disabled");
            return;
        }
        if (m_music == type)
        {
            print("Music of same type already playing");
            return;
        }

        AudioSource temp;

        // A fade still in progress is cut short: the source leaving from the earlier switch is
        // silenced and stopped now, so only the current and the new source remain playing.
        if(m_musicLast != m_music)
        {
            switch (m_musicLast)
            {
                // Any value outside the enum falls through to the Low source here and in the other
                // switches.
                case BGM.Low:
                default:
                    temp = m_bgmLow;
                    break;
                case BGM.Mid:
                    temp = m_bgmMid;
                    break;
                case BGM.HighAsFuck:
                    temp = m_bgmHighAsFuck;
                    break;
            }

            temp.volume = 0;
            temp.Stop();
        }

        m_musicLast = m_music;
        m_music = type;
            switch (m_music)
            {
                case BGM.Low:
                default:
                    temp = m_bgmLow;
                    break;
                case BGM.Mid:
                    temp = m_bgmMid;
                    break;
                case BGM.HighAsFuck:
                    temp = m_bgmHighAsFuck;
                    break;
            }
            // The new source starts silent and the previous target becomes the one Update fades
            // out. Example: Low settled, SetMusic(Mid) plays Mid at 0, then Low fades out as Mid
            // rises.
            temp.volume = 0;
            temp.Play();
    }

    [ContextMenu("Low")]
    public void SetLow ()
    {
        SetMusic(BGM.Low);
    }
    [ContextMenu("Mid")]

    public void SetMid ()
    {
        SetMusic(BGM.Mid);
    }

    [ContextMenu("High")]
    public void SetHigh ()
    {
        SetMusic(BGM.HighAsFuck);
    }

    void Update ()
    {
        if (m_music != m_musicLast)
        {
            AudioSource temp;
            switch (m_musicLast)
            {
                case BGM.Low:
                default:
                    temp = m_bgmLow;
                    break;
                case BGM.Mid:
                    temp = m_bgmMid;
                    break;
                case BGM.HighAsFuck:
                    temp = m_bgmHighAsFuck;
                    break;
            }

            // MoveTowards changes the volume by at most deltaTime*m_blendRate per frame. With
            // m_blendRate 1, a fade from 1 to 0 takes one second, about 0.017 per frame at 60 fps.
            temp.volume = Mathf.MoveTowards(temp.volume, 0f, Time.deltaTime * m_blendRate);

            // Stopping the silent source is what lets the settle check below succeed.
            if(temp.volume <= 0f)
            {
                temp.Stop();
            }

            float tempVol;
            AudioSource temp2;
            switch (m_music)
            {
                case BGM.Low:
                default:
                    temp2 = m_bgmLow;
                    tempVol = m_bgmLowVolume;
                    break;
                case BGM.Mid:
                    temp2 = m_bgmMid;
                    tempVol = m_bgmMidVolume;
                    break;
                case BGM.HighAsFuck:
                    temp2 = m_bgmHighAsFuck;
                    tempVol = m_bgmHighVolume;
                    break;
            }

            temp2.volume = Mathf.MoveTowards(temp2.volume, tempVol, Time.deltaTime * m_blendRate);

            // Settles only when both ends have finished; MoveTowards lands exactly on its target,
            // so the equality test can pass.
            if (!temp.isPlaying && temp2.volume == tempVol)
            {
                m_musicLast = m_music;
            }
        }


        // The Hawa pair uses the same fade and settle steps as the music above, with its own
        // volumes.
        if (m_hawa != m_hawaLast)
        {
            AudioSource temp;
            switch (m_hawaLast)
            {
                case Hawa.Shant:
                default:
                    temp = m_shantHawa;
                    break;
                case Hawa.Toofani:
                    temp = m_toofaniHawa;
                    break;
            }

            temp.volume = Mathf.MoveTowards(temp.volume, 0f, Time.deltaTime * m_blendRate);

            if (temp.volume <= 0f)
            {
                temp.Stop();
            }

            float tempVol;
            AudioSource temp2;
            switch (m_hawa)
            {
                case Hawa.Shant:
                default:
                    temp2 = m_shantHawa;
                    tempVol = m_shantHawaVolume;
                    break;
                case Hawa.Toofani:
                    temp2 = m_toofaniHawa;
                    tempVol = m_toofaniHawaVolume;
                    break;
            }

            temp2.volume = Mathf.MoveTowards(temp2.volume, tempVol, Time.deltaTime * m_blendRate);

            if (!temp.isPlaying && temp2.volume == tempVol)
            {
                m_hawaLast = m_hawa;
            }
        }

    }

    public void SetHawa(Hawa type)
    {
        // Unlike SetMusic, a disabled sfx flag or a repeated type returns without a message.
        if (!MundoSound.m_playSfx)
        {
            return;
        }
        if (m_hawa == type)
        {
            return;
        }

        AudioSource temp;

        if (m_hawaLast != m_hawa)
        {
            switch (m_hawaLast)
            {
                case Hawa.Shant:
                default:
                    temp = m_shantHawa;
                    break;
                case Hawa.Toofani:
                    temp = m_toofaniHawa;
                    break;
            }

            temp.volume = 0;
            temp.Stop();
        }

        m_hawaLast = m_hawa;
        m_hawa = type;
        switch (m_hawa)
        {
            case Hawa.Shant:
            default:
                temp = m_shantHawa;
                break;
            case Hawa.Toofani:
                temp = m_toofaniHawa;
                break;
        }
        temp.volume = 0;
        temp.Play();
    }

    [ContextMenu("Shanti")]
    public void SetShanti()
    {
        SetHawa(Hawa.Shant);
    }

    [ContextMenu("Toofani")]
    public void SetToofani()
    {
        SetHawa(Hawa.Toofani);
    }
}
