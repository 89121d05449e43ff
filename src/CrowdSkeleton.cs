/*
 * Animates a skeleton that raises its shield when the player enters its trigger and lowers it
 * shieldDownDelay seconds after the player leaves. While unshielded and alone, it plays a random
 * hand or leg shift at intervals drawn from LimbAdjustDelayRange. Each change is sent to the
 * animator's CharState integer as the enum index.
 */
using UnityEngine;

public class CrowdSkeleton : MonoBehaviour
{


    public Animator animControl;
    public float shieldDownDelay;

    private float playerExitTime;
    private bool isShieldUp;
    private bool isPlayerNearby;


    /// <summary>
    /// May be given in either order; Start swaps the ends when x is larger.
    /// </summary>
    public Vector2 LimbAdjustDelayRange;
    private float minLimbAdjustDelay;
    private float maxLimbAdjustDelay;
    private float limbAdjustDelay = 0f;
    private float lastAdjustmentTime = 0f;

	public GameObject spawnVFX;


    private SkelStates curSkelState;

    /// <summary>
    /// The enum values are sent to the animator as integers and chosen by index, so their order
    /// matters.
    /// </summary>
    private enum SkelStates { IDLE, SHIELDED, HAND_SHIFT, LEG_SHIFT };

    // Use this for initialization
    void Start()
    {
        if(animControl == null)
        {
            animControl = gameObject.GetComponent<Animator>();
        }

        // Start overwrites any inspector value with 2.3 s.
        shieldDownDelay = 2.3f;

        isShieldUp = false;
        isPlayerNearby = false;

        playerExitTime = 0;

        maxLimbAdjustDelay = LimbAdjustDelayRange.y;
        if(LimbAdjustDelayRange.x <= LimbAdjustDelayRange.y)
        {
            minLimbAdjustDelay = LimbAdjustDelayRange.x;
        }
        else
        {
            maxLimbAdjustDelay = LimbAdjustDelayRange.x;
            minLimbAdjustDelay = LimbAdjustDelayRange.y;
        }
        lastAdjustmentTime = 0f;
        limbAdjustDelay = Random.Range(minLimbAdjustDelay, maxLimbAdjustDelay);
        
    }

    // Update is called once per frame
    void Update()
    {
        if(isShieldUp && !isPlayerNearby)
        {
            // If the player leaves at t = 10, the shield drops on the first Update after t = 12.3.
            if( (Time.time - playerExitTime) > shieldDownDelay)
            {
                SetSkelState(SkelStates.IDLE);
                isShieldUp = false;
            }
        }

        if( (!isShieldUp && !isPlayerNearby) && (Time.time - lastAdjustmentTime) > limbAdjustDelay)
        {
            // The integer Random.Range excludes 4, so this yields 2 or 3: HAND_SHIFT or LEG_SHIFT.
            int newIndexChoice = Random.Range(2,4);

            SetSkelState((SkelStates)newIndexChoice);
            lastAdjustmentTime = Time.time;
            limbAdjustDelay = Random.Range(minLimbAdjustDelay, maxLimbAdjustDelay);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            // Re-entry while shielded keeps the shield and only marks the player nearby, which
            // pauses the lowering countdown.
            if (!isShieldUp)
            {
                SetSkelState(SkelStates.SHIELDED);
                isShieldUp = true;
            }
            isPlayerNearby = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player")
        {
            isPlayerNearby = false;
            playerExitTime = Time.time;
        }
    }

    private void SetSkelState(SkelStates newState)
    {
        animControl.SetInteger("CharState", (int)newState);
        curSkelState = newState;
    }

    private void ShiftToIdle()
    {
        SetSkelState(SkelStates.IDLE);
    }

}
