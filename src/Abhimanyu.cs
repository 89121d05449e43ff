/*
 * Drives the player character as a state machine. Awake scales movement factors, health and armour
 * from the level data and equipped armour. Start fills the bow and dash meters and enters the
 * default state. Each unpaused Update runs the current state, turns stick input into
 * camera-relative and body-relative directions for the animator, and refills both meters.
 * TakeDamage splits each hit between armour and health and sends the hero to Death at zero health,
 * after which every state request is dropped. CheckGroundedness publishes near and far grounded
 * flags and distances from three downward rays.
 */
using BrileRex;
using CnControls;
using RootMotion.FinalIK;
using StrayTech;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using Debug = UnityEngine.Debug;
using GameObject = UnityEngine.GameObject;

public class Abhimanyu : StateMachine
{
    //Properties
    public float m_health { get; private set; }

    //Health Pool
    public float m_maxHealth = 100;
    public float armourHealth { get; private set; }
    public float armourMaxHealth = 100;

    /// <summary>
    /// Fraction of health left; for example, 40 of 100 reads 0.4.
    /// </summary>
    public float m_healthRatio
    {
        get { return m_health / m_maxHealth; }
    }

    [HideInInspector] public ArmourProgress armourProgress;

    /// <summary>
    /// armourMaxHealth is replaced in Awake by the equipped armour's value, so 30 left of 150 reads
    /// 0.2.
    /// </summary>
    public float armourRatio {
        get { return armourHealth / armourMaxHealth; }
    }

    /// <summary>
    /// Start overwrites this meter's max, delay, cost and regen from the equipped bow before
    /// filling it, so any serialized values for those four are replaced.
    /// </summary>
    [HideInInspector] public Abhimanyu.UseableResource m_arrows;
    /// <summary>
    /// An index outside the clip array plays nothing instead of throwing.
    /// </summary>
    public void PlayMeleeAttackSound(int index)
    {
        if(index < 0 || index >= m_meleeAttackSounds.Length)
            return;

        MundoSound.Play(m_meleeAttackSounds[index], 1f, m_transform);
    }
    //Damange
    public Vector2 m_damageValueRange = new Vector2(5, 10);
    public float m_dontGrabLedgeIfGroundIsCloseBy = 3f;
    public float m_dontDashForMeleeBeyond = 10f;
    /// <summary>
    /// Read by AsDeath as the ArShot analytics value.
    /// </summary>
    public int m_arrowsShot { get; set; }
    /// <summary>
    /// Read by AsDeath as the SwHit analytics value.
    /// </summary>
    public int m_swordsUsed { get; set; }
    /// <summary>
    /// A meter that loses a fixed cost on each Consume and refills after a delay; the owner must
    /// call Start once and Update every frame. With max 100, cost 20, regen 10, delay 1 and a
    /// recharge modifier of 1, two uses leave 60, and one second later it climbs 10 per second back
    /// to full.
    /// </summary>
    [System.Serializable]
    public class UseableResource
    {
        /// <summary>
        /// Update keeps counting this below zero while idle; Consume resets it to
        /// m_regenDelayOnConsume.
        /// </summary>
        [HideInInspector] public float m_regenDelay;
        public float m_regenDelayOnConsume = 1f;
        public float m_regen = 10f;
        /// <summary>
        /// The rate Update really uses, fixed in Start as m_regen times the level recharge
        /// modifier, so later edits to m_regen have no effect until Start runs again.
        /// </summary>
        [HideInInspector] public float effectedRegen = 10f;
        public float m_maxValue = 100f;
        public float cost = 20f;

        public float m_currentValue { get; private set; }
        public float m_ratio { get { return m_currentValue / m_maxValue; } }

        /// <summary>
        /// Consume does not check this, so callers must; if called anyway the value stops at 0.
        /// </summary>
        public bool canUse {
            get{
                return m_currentValue >= cost?true:false;
            }
        }

        public void Start()
        {
            m_currentValue = m_maxValue;
            effectedRegen = m_regen * GameData.Instance.plrLvlUpData.effRechRateModi;
        }

        /// <summary>
        /// Every call restarts the regen wait, even when the meter is already empty.
        /// </summary>
        public void Consume()
        {
            m_regenDelay = m_regenDelayOnConsume;
            m_currentValue -= cost;
            if(m_currentValue < 0)
                m_currentValue = 0;

            
        }

        /// <summary>
        /// Regen accrues only once the wait has run out, and the cap trims any overshoot from a
        /// long frame.
        /// </summary>
        public void Update()
        {
            m_regenDelay -= Time.deltaTime;
            if(m_regenDelay <= 0)
                m_currentValue += Time.deltaTime * effectedRegen;
            
            if(m_currentValue > m_maxValue)
                m_currentValue = m_maxValue;
        }

    }
    /// <summary>
    /// AsDash.OnExit consumes this, so the cost is paid when a dash ends.
    /// </summary>
    public UseableResource m_dash;

    //Components
    public AbhimanyuWeaponManager m_weaponManager { get; private set; }

    //Debug
    public Transform m_debugSphere;
    /// <summary>
    /// AsLedgeGrab sends its snap point here; with no sphere assigned this does nothing.
    /// </summary>
    public void MoveDebugSphere(Vector3 pos)
    {
        if(m_debugSphere == null)
            return;

        m_debugSphere.position = pos;
    }

    //Rigidbody
    public Rigidbody m_rigidbody { get; private set; }

    //States
    public string m_defaultState;

    //Camera
    public Transform m_camera;

    //IK
    public FullBodyBipedIK m_IK;
    public GrounderFBBIK m_grounder;
    public GrounderIK m_grounderIK;

    //Animator
    public Animator m_animator { get; private set; }
    /// <summary>
    /// These hold the previous call's flags, so comparing them with m_onGround shows take-off or
    /// landing.
    /// </summary>
    public bool m_onGroundLast { get; private set; }
    public bool m_onGroundFarLast { get; private set; }
    public bool m_onGround { get; private set; }
    public bool m_onGroundFar { get; private set; }
    /// <summary>
    /// Height of the feet above the hit: the rays start one unit up, so a 1.5 hit reads 0.5. It is
    /// 100 when the winning ray missed.
    /// </summary>
    public float m_distanceFromGround { get; private set; }
    public float m_distanceFromGroundFar { get; private set; }

    //Raycast Variables
    Vector3 m_raycastOffset1 = Vector3.up + new Vector3(0.3f,0,0.3f);
    /// <summary>
    /// With the offset above, these give three ray origins one unit up at three corners of a 0.6
    /// square. They are added in world space, so they do not turn with the body.
    /// </summary>
    Vector3 m_raycastOffset2 = Vector3.up + new Vector3(-0.3f,0,0.3f);
    Vector3 m_raycastOffset3 = Vector3.up + new Vector3(0.3f,0,-0.3f);

    //Input
    public Transform m_defaultTarget;
    /// <summary>
    /// Awake multiplies all three factors by the level speed modifier, so the serialized values act
    /// as base values.
    /// </summary>
    public InputFactors m_inputFactors;
    public Vector3 m_inputDirection { get; private set; }
    public float m_inputMagnitude { get; private set; }
    /// <summary>
    /// Flat world-space direction relative to the camera, keeping the stick's magnitude.
    /// </summary>
    public Vector3 m_camTransformedInputDirection { get; private set; }
    /// <summary>
    /// The same direction in the body's local space, scaled by magnitude times
    /// m_inputDirectionScalar; it is the target for the animator's X and Z.
    /// </summary>
    public Vector3 m_transformedInputDirection { get; private set; }

    //Aoe
    float m_noTriggerHurtyTimer;
    /// <summary>
    /// Cooldown in seconds between hurt-trigger hits in OnTriggerStay; Update counts
    /// m_noTriggerHurtyTimer down against it.
    /// </summary>
    public float m_noTriggerHurtyBefore;

    [System.Serializable]
    public class InputFactors
    {
        public float m_inputDirectionScalar = 2;
        public float m_inputDirectionLerp = 5;
        public float m_xzlerpFactor = 2;
    }

    //Dash
    public Vector3 m_dashDirection { get; set; }
    
    //Singleton Patter
    static Abhimanyu m_instance;
    public static Abhimanyu Instance { get { return m_instance; } }

    //Impact
    public AudioClip[] m_meleeAttackSounds;
    /// <summary>
    /// AsLedgeGrab.OnEnter reads this collider, which needs at least two children for the ledge
    /// ends.
    /// </summary>
    [HideInInspector] public Collider m_triggerHit;
    [HideInInspector] public Vector3 m_ledgeGrabDirection;

    /// <summary>
    /// GameData must be ready here. Health and armour both start full, and m_feet gets two slots
    /// for RegisterFoot.
    /// </summary>
    protected override void Awake()
    {
        m_instance = this;

        base.Awake();

        PlayerLevelUpData plyrLvlData = GameData.Instance.plrLvlUpData;
        // The factors are multiplied in place; a speed modifier of 1.2 turns the default scalar 2
        // into 2.4.
        m_inputFactors.m_inputDirectionLerp *= plyrLvlData.speedModifier;
        m_inputFactors.m_inputDirectionScalar *= plyrLvlData.speedModifier;
        m_inputFactors.m_xzlerpFactor *= plyrLvlData.speedModifier;

        m_maxHealth = plyrLvlData.effectedHealthPoint;
        m_health = m_maxHealth;

        armourProgress = GameData.Instance.inventorySystem.currentArmourProgress;
        armourMaxHealth = (float)armourProgress.armour;
        armourHealth = armourMaxHealth;

        //Initialize Array
        m_feet = new Foot[2];

        m_animator = GetComponent<Animator>();
        m_rigidbody = GetComponent<Rigidbody>();
        m_weaponManager = GetComponent<AbhimanyuWeaponManager>();
    }

    /// <summary>
    /// TakeDamage picks one of these three by the size of the hit.
    /// </summary>
    public UnityEvent m_onTakeDamageLow;
    public UnityEvent m_onTakeDamageMedium;
    public UnityEvent m_onTakeDamageHigh;

    [HideInInspector] public int m_arrowsHitCount;
    [HideInInspector] public int m_meleeHitCount;

    //Combo
    int m_combo;
    /// <summary>
    /// Each hit the hero's weapons land on a living enemy raises the combo by one, shows it and
    /// keeps the mission level's best.
    /// </summary>
    public void IncreaseCombo()
    {
        m_combo++;
        if(HudCounter.Instance != null)
            HudCounter.Instance.Increase(m_combo);
        GameData.Instance.SetMaxComboAchieved(GameData.Instance.missionsData.currentMissionData.levelNo, m_combo);
    }

    /// <summary>
    /// With range (5, 10), a hit of 7 fires the medium event. Hits typed neither Melee nor Ranged
    /// are not counted. Armour absorbs damage times normalDmgReduction until it runs out: with 20
    /// damage, reduction 0.25 and 3 armour left, only 3 of the 5 can be absorbed, so armour drops
    /// to 0 and health loses 17.
    /// </summary>
    public void TakeDamage(float damage, int hurtID, WeaponType weaponType)
    {
        if(damage <= m_damageValueRange.x)
            m_onTakeDamageLow.Invoke();
        else if(damage <= m_damageValueRange.y)
            m_onTakeDamageMedium.Invoke();
        else 
            m_onTakeDamageHigh.Invoke();

        if(weaponType == WeaponType.Melee)
        {
            m_meleeHitCount++;
        }
        else if(weaponType == WeaponType.Ranged)
        {
            m_arrowsHitCount++;
        }

        float damageReducedByArmour = 0;
        if(armourHealth > 0)
        {
            damageReducedByArmour = damage * armourProgress.normalDmgReduction;
            if(armourHealth >= damageReducedByArmour)
            {
                armourHealth -= damageReducedByArmour;
            }
            
            else
            {
                damageReducedByArmour = armourHealth;
                armourHealth = 0;
            }
        }

        // Health is not clamped and can go negative. The weapon machine is asked for Melee while
        // the current state still decides whether that is allowed; once Death is entered,
        // RequestState drops every later request.
        m_health -= damage - damageReducedByArmour;
        if(m_health <= 0)
        {   
            m_weaponManager.RequestState("Melee");
            HudManager.Instance.RequestState("GameOver");
            RequestState("Death");
        }
        else
        {
            // Hurt plays only if the hero survives the hit.
            m_animator.SetTrigger("Hurt");
            m_animator.SetInteger("HurtID", hurtID);
        }

        // A hit taken ends the combo.
        m_combo = 0;
        if(HudCounter.Instance != null)
            HudCounter.Instance.Decrease(0);

        if(HudGame.Instance != null)
            HudGame.Instance.AbhimanyuTookDamage();
    }

    /// <summary>
    /// hurtID is ignored; the state always becomes PushBack2.
    /// </summary>
    public void HurtAnimationOfShield(int hurtID) { RequestState("PushBack2"); }

    bool m_lookAtCamera;
    /// <summary>
    /// Update turns toward the camera before its pause check and uses unscaled time, so this keeps
    /// working while paused.
    /// </summary>
    public void SetLookAtCamera(bool enable) { m_lookAtCamera = enable; }

    //Freeze 
    public bool m_freeze { get; private set; }
    public float m_freezeFor { get; set; }
    /// <summary>
    /// Freezing and unfreezing both request Locomotion. While m_freeze is set, UpdateInput zeroes
    /// the input.
    /// </summary>
    public void Freeze(bool enable)
    {
        m_freeze = enable;
        RequestState("Locomotion");
    }

    public void Unfreeze() { Freeze(false); }
    /// <summary>
    /// UpdateInput treats any value above 0 as frozen.
    /// </summary>
    public void FreezeFor(float freezeFor) {
        m_freezeFor = freezeFor;
        RequestState("Locomotion");
    }

    /// <summary>
    /// The Death check works on the state's name, so Death is final for this machine.
    /// </summary>
    public override void RequestState(string name)
    {
        if(m_currentState != null && m_currentState.StateName == "Death")
            return;

        base.RequestState(name);
    }

    /// <summary>
    /// m_onGround is assumed true until the first CheckGroundedness call; an empty m_defaultState
    /// skips the first request.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        m_onGround = true;

        // The bow values must be written before m_arrows.Start, which fills to m_maxValue and
        // derives effectedRegen from m_regen. The bow delay is the delay Consume restarts, so each
        // shot's refill waits the bow delay.
        BowProgress bowProgress = GameData.Instance.inventorySystem.currentBowProgress;
        m_arrows.m_maxValue = bowProgress.maxValue;
        m_arrows.m_regenDelayOnConsume = bowProgress.delay;
        m_arrows.cost = bowProgress.arrowCost;
        m_arrows.m_regen = bowProgress.rechargeRate;

        m_arrows.Start();
        m_dash.Start();

        if(m_defaultState != string.Empty)
            RequestState(m_defaultState);
    }

    /// <summary>
    /// Sets the transform directly, so the rigidbody's velocity is left as it was.
    /// </summary>
    public void MoveAbhimanyuTo(Transform to) {
        m_transform.position = to.position;
        m_transform.rotation = to.rotation;
    }

    /// <summary>
    /// All three rays are 100 long and hit only layer 8. The near result uses the shortest hit and
    /// the far result the longest. For example, with hits at 1.1, 1.0 and 2.5, the hero is grounded
    /// at 0.0 but not grounded far, at 1.5.
    /// </summary>
    public void CheckGroundedness()
    {
        //Check Grounded
        m_onGroundLast = m_onGround;
        m_onGroundFarLast = m_onGroundFar;

        Debug.DrawLine(m_transform.position + m_raycastOffset1, m_transform.position + m_raycastOffset1 - Vector3.up);
        Debug.DrawLine(m_transform.position + m_raycastOffset2, m_transform.position + m_raycastOffset2 - Vector3.up);
        Debug.DrawLine(m_transform.position + m_raycastOffset3, m_transform.position + m_raycastOffset3 - Vector3.up);
        RaycastHit hit1, hit2, hit3;
        bool hasHit1 = Physics.Raycast(m_transform.position + m_raycastOffset1, Vector3.down, out hit1, 100, 1<<8);
        bool hasHit2 = Physics.Raycast(m_transform.position + m_raycastOffset2, Vector3.down, out hit2, 100, 1<<8);
        bool hasHit3 = Physics.Raycast(m_transform.position + m_raycastOffset3, Vector3.down, out hit3, 100, 1<<8);

        //Check close
        RaycastHit closeHit;
        bool hasHit;
        // A ray that misses reports distance 0 and can win here. hasHit carries that ray's hit flag, so
        // a win by a miss reads as not grounded.
        if(hit1.distance < hit2.distance)
        {
            closeHit = hit1.distance < hit3.distance?hit1:hit3;
            hasHit = hit1.distance < hit3.distance?hasHit1:hasHit3;
        }
        else
        {
            closeHit = hit2.distance < hit3.distance?hit2:hit3;
            hasHit = hit2.distance < hit3.distance?hasHit2:hasHit3;
        }
        m_distanceFromGround = 100;
        if(hasHit)
        {
           
            // A hit under 1.2 from a one-unit-high origin means ground within 0.2 below the feet.
            m_onGround = closeHit.distance < 1.2f;
            m_distanceFromGround = closeHit.distance - 1f;
        }
        else
        {
            m_onGround = false;
        }

        //Check far
        if(hit1.distance > hit2.distance)
        {
            closeHit = hit1.distance > hit3.distance?hit1:hit3;
        }
        else
        {
            closeHit = hit2.distance > hit3.distance?hit2:hit3;
        }
        // A miss reports distance 0, so the farthest ray is a miss only when all three missed:
        // then, as above, not grounded at the full ray length.
        hasHit = hasHit1 || hasHit2 || hasHit3;
        m_onGroundFar = hasHit && closeHit.distance < 1.2f;
        m_distanceFromGroundFar = hasHit ? closeHit.distance - 1f : 100;
        

        // The animator's Falling and DisFromGround follow only the near result.
        m_animator.SetBool("Falling", !m_onGround);
        m_animator.SetFloat("DisFromGround", m_distanceFromGround);
       
    }
    /// <summary>
    /// Everything after the pause check stops while paused: state updates, input, meter regen and
    /// the hurt cooldown.
    /// </summary>
    protected override void Update()
    {
        if(m_lookAtCamera)
        {
            Vector3 look = Camera.main.transform.position - m_transform.position;
            look.y = 0;
            Quaternion newRot = Quaternion.LookRotation(look, Vector3.up);
            newRot = Quaternion.Lerp(m_transform.rotation, newRot, Time.unscaledDeltaTime * 1.5f);
            m_transform.rotation = newRot;
        }

        if(HudManager.Instance != null && HudManager.Instance.m_paused)
            return;

        base.Update();

        UpdateInput();   

        m_arrows.Update();
        m_dash.Update();

        // Foot flags are sent only once the left slot has been filled by RegisterFoot.
        if (m_feet[0] != null)
        {
            m_animator.SetBool("LeftFootUp", m_feet[0].OnFloor);
            m_animator.SetBool("RightFootUp", m_feet[1].OnFloor);
        }
        
        // The cooldown keeps falling while nothing hurts the hero, so the first hit after a gap
        // lands at once.
        m_noTriggerHurtyTimer -= Time.deltaTime;
    }

    
    protected override void FixedUpdate()
    {
        if(HudManager.Instance != null && HudManager.Instance.m_paused)
            return;

        base.FixedUpdate();
    }

    /// <summary>
    /// Hurt triggers deal damage at most once per m_noTriggerHurtyBefore seconds while the hero
    /// stays inside them. Any layer 16 contact restarts the cooldown, even one without the tag or a
    /// damage component. The first component found, tried in the order below, decides damage and
    /// type, always with hurt ID 5.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.layer == 16)
        {
            if(m_noTriggerHurtyTimer <= 0)
            {
                m_noTriggerHurtyTimer = m_noTriggerHurtyBefore;
                if(other.gameObject.tag == "HurtyTrigger")
                {
                    AoeRanged aoeRanged = other.GetComponentInParent<AoeRanged>();
                    if(aoeRanged != null)
                    {
                        TakeDamage(aoeRanged.damage, 5, WeaponType.Ranged);
                        return;
                    }

                    AoeMelee aoeMelee = other.GetComponentInParent<AoeMelee>();
                    if(aoeMelee != null)
                    {
                        TakeDamage(aoeMelee.damage, 5, WeaponType.Melee);
                        return;
                    }
                    
                    ApplyDamageToAbhimanyu applyDamageToAbhimanyu = other.GetComponentInParent<ApplyDamageToAbhimanyu>();
                    if(applyDamageToAbhimanyu != null)
                    {
                        TakeDamage(applyDamageToAbhimanyu.GetDamage(), 5, WeaponType.Melee);
                        return;
                    }

                    HurtyTrigger trigger = other.GetComponentInParent<HurtyTrigger>();
                    if(trigger != null)
                    {
                        TakeDamage(trigger.damage, 5, trigger.weaponType);
                        return;
                    }     
                }
            }
        }
    }

    /// <summary>
    /// With no current state the event is dropped.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(m_currentState != null)
            m_currentState.TriggerEnter(other);
    }

    /// <summary>
    /// X/Z and XLerp/ZLerp are slerped toward the local input at two rates and read back from the
    /// animator each frame. Example: camera facing world +X and stick forward (0,0,1) give (1,0,0);
    /// with the hero also facing +X, the local result is (0,0,1) times magnitude times scalar 2,
    /// which is (0,0,2).
    /// </summary>
    private void UpdateInput()
    {
        //InputDirection
        m_inputDirection = new Vector3(CnInputManager.GetAxis("Horizontal"), 0, CnInputManager.GetAxis("Vertical"));
 
        if(m_freeze || m_freezeFor > 0)
            m_inputDirection = Vector3.zero;

        //Mag
        m_inputMagnitude = m_inputDirection.magnitude;
        m_animator.SetFloat("InputMagnitude", m_inputMagnitude);
        
        //Cam Transformed Input dir
        m_camTransformedInputDirection = m_camera.TransformVector(m_inputDirection);
        // Zeroing y drops the camera's tilt; restoring the stick magnitude keeps a
        // downward-looking camera from shortening the input.
        m_camTransformedInputDirection = new Vector3(m_camTransformedInputDirection.x, 0, m_camTransformedInputDirection.z);
        m_camTransformedInputDirection = m_camTransformedInputDirection.normalized * m_inputMagnitude;

        m_transformedInputDirection = m_transform.InverseTransformDirection(m_camTransformedInputDirection);
        // A zero vector normalizes to zero, so no input gives (0,0,0).
        m_transformedInputDirection = new Vector3(m_transformedInputDirection.x, 0, m_transformedInputDirection.z).normalized;

        m_transformedInputDirection *= m_inputMagnitude * m_inputFactors.m_inputDirectionScalar;
        
        //X and Z
        Vector3 xz = new Vector3(m_animator.GetFloat("X"), 0, m_animator.GetFloat("Z"));
        xz = Vector3.Slerp(xz, m_transformedInputDirection, Time.deltaTime * m_inputFactors.m_inputDirectionLerp);
        m_animator.SetFloat("X", xz.x);
        m_animator.SetFloat("Z", xz.z);

        Vector3 xzlerp = new Vector3(m_animator.GetFloat("XLerp"), 0, m_animator.GetFloat("ZLerp"));
        xzlerp = Vector3.Slerp(xzlerp, m_transformedInputDirection, Time.deltaTime * m_inputFactors.m_xzlerpFactor);

        
        // MovementInput turns off only after 0.25 s with no input, so brief stick releases don't
        // end it.
        const float deadThresold = 0.0001f;
        if(m_inputMagnitude <= deadThresold && m_inputMagnitude >= -deadThresold)
        {
            
            m_delayExitMovement -= Time.deltaTime;
            if(m_delayExitMovement <= 0)
                m_animator.SetBool("MovementInput", false);
        }
        else
        { 
            m_delayExitMovement = .25f;
            m_animator.SetBool("MovementInput", true);
        }
        
        m_animator.SetFloat("XLerp", xzlerp.x);
        m_animator.SetFloat("ZLerp", xzlerp.z);
    }

    float m_delayExitMovement;

    /// <summary>
    /// Because this method exists, the Animator does not apply root motion by itself; the current
    /// state's OnAnimMove decides, and nothing moves while paused.
    /// </summary>
    private void OnAnimatorMove()
    {
        if(m_currentState == null)
            return;

        if(HudManager.Instance != null && HudManager.Instance.m_paused)
            return;  

        m_currentState.OnAnimMove();
    }

    //Foot
    Foot[] m_feet;
    /// <summary>
    /// m_side must cast to 0 or 1; a second foot with the same side replaces the first.
    /// </summary>
    public void RegisterFoot(Foot foot) { m_feet[(int)foot.m_side] = foot; }
}
