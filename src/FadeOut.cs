using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Full-screen overlay that holds, then fades its Image to transparent and destroys itself.
/// </summary>
public class FadeOut : MonoBehaviour {

	public Image m_image;

	public float m_speed;

    public Animator m_logoAnimator;

    // static setted to true after playing sequence, runtime property, no need to serialize
    static bool m_alreadyPlayedLogos = false;

    float m_timer;

    public float m_waitFirst = 5f;
    public float m_wait = 5f;

    public float m_logoSpeedFirst = 1f;
    public float m_logoSpeed = 2f;

	// Use this for initialization
	void Start () {
        // Falls back to an Image on the same object. Without one, the object is destroyed, and
        // disabled first since Update writes to it and Destroy waits for the end of the frame.
        if (m_image == null)
        {
            m_image = GetComponent<Image>();
        }
		
        if (m_image == null)
        {
            this.enabled = false;
            Destroy(gameObject);
            return;
        }
        
        // The static flag lasts for the whole run, so reloading this scene waits only 0.5 s and
        // hides the logo animation.
        if (m_alreadyPlayedLogos)
        {
            m_timer = 0.5f;

            m_logoAnimator.gameObject.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("ShowLongLogo", 1) == 1)
        {
            m_timer = m_waitFirst;
            m_logoAnimator.speed = m_logoSpeedFirst;
        }
        else
        {
            m_timer = m_wait;
            m_logoAnimator.speed = m_logoSpeed;
        }

        PlayerPrefs.SetInt("ShowLongLogo", 0);

        // The overlay starts fully opaque, whatever alpha the inspector set.
        Color c = m_image.color;
        c.a = 1f;
        m_image.color = c;

        m_alreadyPlayedLogos = true;
    }

    /// <summary>
    /// Inspector menu entry to get the long first-launch sequence again.
    /// </summary>
    [ContextMenu("ResetFirstTime")]
    void ResetFirstTime()
    {
        PlayerPrefs.SetInt("ShowLongLogo", 1);
    }

	// Update is called once per frame
	void Update ()
    {
        m_timer -= Time.deltaTime;
        if(m_timer > 0f)
        {
            return;
        }

        Color c = m_image.color;
        // Alpha falls by m_speed per second. With m_speed 2, the fade from 1 takes 0.5 s. With
        // m_speed 0, the object is never destroyed.
        c.a -= Time.deltaTime * m_speed;
        m_image.color = c;

        if(c.a <= 0f)
        {
            Destroy(gameObject);
        }
    }
}
