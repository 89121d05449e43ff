/*
 * Runs the hero's weapon stance as a second state machine on the same object, starting in
 * m_defaultState. It refuses a switch when the hero's current movement state forbids that weapon.
 */
using BrileRex;
using CnControls;
using RootMotion.FinalIK;
using UnityEngine;

public class AbhimanyuWeaponManager : StateMachine
{
    public Talwar m_hatKeTalwar;
    public string m_defaultState = "Melee";

    public Animator m_animator { get; private set; }
    public Abhimanyu m_abhimanyu { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        m_abhimanyu = GetComponent<Abhimanyu>();
        m_animator = GetComponent<Animator>();
    }

    protected override void Start()
    {      
        base.Start();
        RequestState(m_defaultState);
    }

    /// <summary>
    /// Other names, and any request made before the hero has a state, pass straight through.
    /// </summary>
    public override void RequestState(string name)
    {
        if(name == "Ranged" && m_abhimanyu.m_currentState != null && !((AsState)m_abhimanyu.m_currentState).m_canUseRangedWeapon)
            return;

        if(name == "Melee" && m_abhimanyu.m_currentState != null && !((AsState)m_abhimanyu.m_currentState).m_canUseMeleeWeapon)
            return;

        base.RequestState(name);
    }
}
