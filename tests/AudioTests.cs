/*
 * Exercises audio components and small behaviour helpers through the host loop. Each test resets
 * the host, builds its objects inactive, sets their fields and activates them. It then steps
 * frames with Host.Frame or Frames and checks sources, volumes, animator parameters or
 * destruction. The music tests share Dj and AssertSource, and the splash tests share Splash and
 * AssertHoldsThenFades. Some state outlives a single test: SetMusic_ChangesNothing changes the
 * static MundoSound.m_playMusic and restores it in a finally block, and the splash tests write
 * FadeOut's private static flag and the ShowLongLogo PlayerPrefs key.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Audio and small helpers: sound effects, the music and wind crossfader, animator hooks,
/// delayed events, emission, reparenting and the splash fade, through the host loop.
/// </summary>
public class AudioTests
{
    /// <summary>
    /// The default quarter-second step makes whole- and half-second timers end on a frame boundary.
    /// For example, 1 s takes four frames and 1.5 s takes six.
    /// </summary>
    static void Frames(int count, float dt = 0.25f)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(dt);
        }
    }

    /// <summary>
    /// Returned inactive, so fields can be set before activation runs Awake and OnEnable.
    /// </summary>
    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static AudioClip Clip(string name)
    {
        // One-second clips, each named so the tests can tell which clip a source holds.
        return AudioClip.Create(name, 1f);
    }

    static AudioSource[] Sounds(Component owner)
    {
        // Searches children too, so a source created under the owner is found as well as one on
        // the owner itself.
        return owner.GetComponentsInChildren<AudioSource>();
    }

    [Fact]
    public void SoundEffect_PlaysTheClipUnderItsObject_AfterItsDelay()
    {
        Host.Reset();
        GameObject go = Inactive("Sword");
        AudioSfx sfx = go.AddComponent<AudioSfx>();
        sfx.m_clips = new[] { Clip("Swing"), Clip("Clang") };
        sfx.m_3D = 0.5f;
        sfx.m_volumeRange = new Vector2(0.2f, 0.4f);
        sfx.m_delay = 0.5f;
        go.SetActive(true);

        // Three calls, one of them with a negative index, must leave exactly one source. That
        // source holds Clang, with a volume inside m_volumeRange, m_3D as its spatial blend, and
        // no playback progress yet.
        sfx.Play(1);
        sfx.Play(2);
        sfx.Play(-1);

        AudioSource sound = Assert.Single(Sounds(sfx));
        Assert.Equal("Clang", sound.clip.name);
        Assert.InRange(sound.volume, 0.2f, 0.4f);
        Assert.Equal(0.5f, sound.spatialBlend);
        Frames(1);
        Assert.Equal(0f, sound.time); // still waiting out its delay
    }

    [Fact]
    public void SoundEffectEx_UsesTheSettingsOfTheChosenEntry_AndEmptyListsPlayNothing()
    {
        Host.Reset();
        GameObject go = Inactive("Enemy");
        AudioSfxEx sfx = go.AddComponent<AudioSfxEx>();
        sfx.m_clips = new[]
        {
            new AudioSfxEx.AudioSfx { m_clip = Clip("Step") },
            new AudioSfxEx.AudioSfx { m_clip = Clip("Roar"), m_3D = 1f, m_volumeRange = new Vector2(0.7f, 0.7f), m_delay = 0.5f },
        };
        AudioSfx empty = go.AddComponent<AudioSfx>();
        empty.m_clips = new AudioClip[0];
        go.SetActive(true);

        // Two calls leave exactly one source, which takes its volume, blend and delay from the
        // Roar entry's own settings. PlayRandom on the empty AudioSfx must add nothing.
        sfx.Play(1);
        sfx.Play(2);
        empty.PlayRandom();

        AudioSource sound = Assert.Single(Sounds(sfx));
        Assert.Equal("Roar", sound.clip.name);
        Assert.Equal(0.7f, sound.volume);
        Assert.Equal(1f, sound.spatialBlend);
        Frames(1);
        Assert.Equal(0f, sound.time); // still waiting out its delay
    }

    /// <summary>
    /// The crossfader with looping music and wind sources, each on its own object.
    /// </summary>
    static BgMusicDJ Dj(float blendRate)
    {
        Host.Reset();
        GameObject go = Inactive("Music");
        BgMusicDJ dj = go.AddComponent<BgMusicDJ>();
        // Each source loops and holds its own named clip. None is played here, so what the DJ does
        // on activation decides what starts.
        AudioSource Source(string name)
        {
            AudioSource s = new GameObject(name).AddComponent<AudioSource>();
            s.clip = Clip(name);
            s.loop = true;
            return s;
        }
        dj.m_bgmLow = Source("Low");
        dj.m_bgmMid = Source("Mid");
        dj.m_bgmHighAsFuck = Source("High");
        dj.m_shantHawa = Source("Shant");
        dj.m_toofaniHawa = Source("Toofani");
        // The object stays inactive, so a test can set the target volumes before activating it. At
        // rate 2 with 0.1 s frames, a volume moves 0.2 per frame.
        dj.m_blendRate = blendRate;
        return dj;
    }

    static void AssertSource(AudioSource source, bool playing, float volume)
    {
        Assert.Equal(playing, source.isPlaying);
        // Three decimal places absorb the float drift from adding volume steps frame after frame.
        Assert.Equal(volume, source.volume, 3);
    }

    // The start is a crossfade to Low and the calm wind, each to its own volume; SetMid and
    // SetToofani then fade those out as the new ones rise, at the blend rate per second.
    [Fact]
    public void Music_StartsLowWithTheCalmWind_ThenCrossfadesAtTheBlendRate()
    {
        BgMusicDJ dj = Dj(2f);
        dj.m_bgmLowVolume = 0.8f;
        dj.m_shantHawaVolume = 0.5f;
        dj.gameObject.SetActive(true);

        // Each 0.1 s frame adds 0.2. Five frames would add 1.0, but Low stops at its 0.8 target
        // and the calm wind at 0.5.
        Frames(1, 0.1f);
        AssertSource(dj.m_bgmLow, true, 0.2f);
        AssertSource(dj.m_shantHawa, true, 0.2f);
        Frames(4, 0.1f);
        AssertSource(dj.m_bgmLow, true, 0.8f);
        AssertSource(dj.m_shantHawa, true, 0.5f);
        Assert.False(dj.m_bgmMid.isPlaying || dj.m_bgmHighAsFuck.isPlaying || dj.m_toofaniHawa.isPlaying);

        // Two frames later, Low has fallen from 0.8 to 0.4, Mid has risen from 0 to 0.4, and the
        // calm wind has fallen from 0.5 to 0.1. Three more frames stop the outgoing sources at 0
        // and bring Mid and Toofani up to 1.
        dj.SetMid();
        dj.SetToofani();
        Frames(2, 0.1f);
        AssertSource(dj.m_bgmLow, true, 0.4f);
        AssertSource(dj.m_bgmMid, true, 0.4f);
        AssertSource(dj.m_shantHawa, true, 0.1f);
        AssertSource(dj.m_toofaniHawa, true, 0.4f);
        Frames(3, 0.1f);
        AssertSource(dj.m_bgmLow, false, 0f);
        AssertSource(dj.m_bgmMid, true, 1f);
        AssertSource(dj.m_shantHawa, false, 0f);
        AssertSource(dj.m_toofaniHawa, true, 1f);
    }

    [Fact]
    public void Crossfade_CutByANewTarget_StopsTheOutgoingAndFadesTheAbandonedTarget()
    {
        BgMusicDJ dj = Dj(1f);
        dj.gameObject.SetActive(true);
        // At rate 1 with quarter-second frames, four frames settle Low at 1. Two frames into
        // SetMid, Low and Mid both stand at 0.5.
        Frames(4);
        dj.SetMid();
        Frames(2);

        // SetHigh during that fade stops Low, the source already fading out, at once. Mid, the
        // abandoned target, falls from 0.5 to 0 over two frames while High rises to 0.5 and then
        // to 1.
        dj.SetHigh();
        AssertSource(dj.m_bgmLow, false, 0f);
        AssertSource(dj.m_bgmHighAsFuck, true, 0f);

        Frames(2);
        AssertSource(dj.m_bgmMid, false, 0f);
        AssertSource(dj.m_bgmHighAsFuck, true, 0.5f);
        Frames(2);
        AssertSource(dj.m_bgmHighAsFuck, true, 1f);
    }

    [Theory]
    [InlineData(false, BgMusicDJ.BGM.Mid)] // music switched off in the settings
    [InlineData(true, BgMusicDJ.BGM.Low)]  // the same music again
    public void SetMusic_ChangesNothing(bool musicOn, BgMusicDJ.BGM asked)
    {
        BgMusicDJ dj = Dj(1f);
        dj.gameObject.SetActive(true);
        Frames(4);
        // m_playMusic is static. The finally block sets it back to true even if SetMusic throws,
        // so music stays on for later tests.
        try
        {
            MundoSound.m_playMusic = musicOn;
            dj.SetMusic(asked);
            Frames(2);
        }
        finally
        {
            MundoSound.m_playMusic = true;
        }

        // Both cases leave Low as the music, still at full volume, and Mid is never started.
        Assert.Equal(BgMusicDJ.BGM.Low, dj.m_music);
        AssertSource(dj.m_bgmLow, true, 1f);
        Assert.False(dj.m_bgmMid.isPlaying);
    }

    [Fact]
    public void AnimatorStateChanger_SetsTheNamedParameters()
    {
        Host.Reset();
        GameObject go = Inactive("Hero");
        Animator animator = go.AddComponent<Animator>();
        AnimatorStateChanger changer = go.AddComponent<AnimatorStateChanger>();
        AnimatorStateChanger alone = new GameObject("NoAnimator").AddComponent<AnimatorStateChanger>();
        go.SetActive(true);
        // One frame runs the changers' start-up before any parameter is set.
        Host.Frame();

        changer.SetBool("Overcome");
        Assert.True(animator.GetBool("Overcome"));
        changer.UsetBool("Overcome");
        Assert.False(animator.GetBool("Overcome"));
        changer.SetTrigger("Hit");
        Assert.True(animator.IsTriggerSet("Hit"));

        // The changer on an object with no Animator must accept the same calls without the host
        // recording an exception.
        alone.SetBool("Overcome");
        alone.SetTrigger("Hit");
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ChangeParent_PutsTheObjectAtItsOffsetInTheNewParent()
    {
        Host.Reset();
        var hand = new GameObject("Hand");
        hand.transform.position = new Vector3(10f, 2f, 0f);
        hand.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
        var sword = new GameObject("Sword");
        sword.transform.position = new Vector3(5f, 0f, 0f);
        ChangeParent change = sword.AddComponent<ChangeParent>();
        change.m_localOffset = new Vector3(1f, 0f, 0f);

        // The hand stands at (10, 2, 0), turned 90 degrees about y. That turn maps the local
        // offset (1, 0, 0) to the world direction (0, 0, -1), so the sword ends at (10, 2, -1)
        // whatever its earlier position (5, 0, 0).
        change.SetParent(hand.transform);

        Assert.Same(hand.transform, sword.transform.parent);
        Assert.True(Vector3.Distance(new Vector3(10f, 2f, -1f), sword.transform.position) < 1e-4f);
    }

    [Fact]
    public void DelayedEvent_RunsItsActionsOnceWhenTheTimerRunsOut_ThenGoes()
    {
        Host.Reset();
        GameObject go = Inactive("Delayed");
        DelayedEvent delayed = go.AddComponent<DelayedEvent>();
        int calls = 0;
        delayed.m_actions = new UnityEvent();
        delayed.m_actions.AddListener(() => calls++);
        delayed.m_timer = 1f;
        go.SetActive(true);

        // With a 1 s timer and quarter-second frames, three frames (0.75 s) run nothing. The
        // fourth frame reaches 1 s, invokes the actions once and destroys the object, and two
        // further frames add no calls.
        Frames(3);
        Assert.Equal(0, calls);
        Frames(1);
        Assert.Equal(1, calls);
        // Unity's overloaded == reports a destroyed object as null even though the C# reference
        // still exists.
        Assert.True(go == null);
        Frames(2);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void EnableEmission_TogglesOnlyEmission()
    {
        Host.Reset();
        EnableEmmisionPS emission = new GameObject("Trail").AddComponent<EnableEmmisionPS>();
        emission.m_effects = new[] { new GameObject("A").AddComponent<ParticleSystem>(), new GameObject("B").AddComponent<ParticleSystem>() };
        emission.m_effects[0].Play();

        // The system played beforehand must keep playing, so only the emission module is switched
        // off.
        emission.EnableEmmision(false);
        Assert.All(emission.m_effects, e => Assert.False(e.emission.enabled));
        Assert.True(emission.m_effects[0].isPlaying);

        emission.EnableEmmision(true);
        Assert.All(emission.m_effects, e => Assert.True(e.emission.enabled));
    }

    /// <summary>
    /// Looked up once. Because the flag is static it keeps its value from test to test, so Splash
    /// sets it explicitly every time.
    /// </summary>
    static readonly FieldInfo s_alreadyPlayedLogos = typeof(FadeOut).GetField("m_alreadyPlayedLogos", BindingFlags.NonPublic | BindingFlags.Static);

    /// <summary>
    /// A splash overlay (half transparent in the inspector) with its logo animator. alreadyPlayed
    /// false is a fresh run of the game, true a reload of the scene in the same run.
    /// </summary>
    static FadeOut Splash(bool alreadyPlayed, bool withImage = true)
    {
        Host.Reset();
        s_alreadyPlayedLogos.SetValue(null, alreadyPlayed);
        GameObject go = Inactive("Splash");
        if (withImage)
        {
            go.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.5f);
        }
        FadeOut fade = go.AddComponent<FadeOut>();
        var logo = new GameObject("Logo");
        logo.transform.parent = go.transform;
        fade.m_logoAnimator = logo.AddComponent<Animator>();
        // m_speed 2 is the alpha lost per second that AssertHoldsThenFades expects. The waits are
        // multiples of the quarter-second frame.
        fade.m_speed = 2f;
        fade.m_waitFirst = 1.5f;
        fade.m_wait = 1f;
        fade.m_logoSpeedFirst = 1f;
        fade.m_logoSpeed = 3f;
        return fade;
    }

    /// <summary>
    /// Holds opaque for wait seconds, then loses alpha 2 per second: half in the frame the wait ends,
    /// gone after the next.
    /// </summary>
    static void AssertHoldsThenFades(FadeOut fade, float wait)
    {
        GameObject go = fade.gameObject;
        Image image = go.GetComponent<Image>();
        // For a 1.5 s wait this is five frames at full alpha, and the sixth frame leaves 0.5. The
        // image started half transparent, so alpha 1 shows the hold made it opaque.
        Frames((int)(wait / 0.25f) - 1);
        Assert.Equal(1f, image.color.a);
        Frames(1);
        Assert.Equal(0.5f, image.color.a, 3);
        Frames(1);
        Assert.True(go == null);
    }

    [Fact]
    public void Splash_OnFirstLaunch_HoldsTheLongLogo_ThenFadesAway()
    {
        FadeOut fade = Splash(false);
        fade.gameObject.SetActive(true);

        // A zero-length frame runs start-up without advancing any timer. ShowLongLogo is read with
        // a default of 1, so a key that was never written fails the check.
        Host.Frame(0f);
        Assert.Equal(1f, fade.m_logoAnimator.speed);
        Assert.Equal(0, PlayerPrefs.GetInt("ShowLongLogo", 1));
        AssertHoldsThenFades(fade, 1.5f);
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(false, 1f, 3f, true)]  // a later launch: short hold, faster logo
    [InlineData(true, 0.5f, 1f, false)] // the scene reloaded in the same run: logo hidden
    public void Splash_LaterTimes_HoldShorter(bool alreadyPlayed, float wait, float logoSpeed, bool logoShown)
    {
        FadeOut fade = Splash(alreadyPlayed);
        // Stored as 0 before activation, the value a first launch leaves behind, so the short hold
        // is taken.
        PlayerPrefs.SetInt("ShowLongLogo", 0);
        fade.gameObject.SetActive(true);

        Host.Frame(0f);
        Assert.Equal(logoSpeed, fade.m_logoAnimator.speed);
        Assert.Equal(logoShown, fade.m_logoAnimator.gameObject.activeSelf);
        AssertHoldsThenFades(fade, wait);
    }

    [Fact]
    public void Splash_WithoutAnImage_RemovesItself()
    {
        FadeOut fade = Splash(false, withImage: false);
        GameObject go = fade.gameObject;
        go.SetActive(true);

        // There is no Image to fade. One frame must destroy the object without any exception being
        // recorded.
        Host.Frame();

        Assert.True(go == null);
        Assert.Empty(Host.Exceptions);
    }
}
