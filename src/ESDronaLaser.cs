/*
 * Laser attack state for an enemy. On entering, it turns on the laser mover and its particle
 * emission, and places the mover part of the way from this enemy toward Abhimanyu at a fixed
 * height. Each update counts down m_exitAfter seconds before requesting the exit state, while the
 * enemy turns in the horizontal plane toward its nearest target. On exit the mover is hidden and
 * emission is switched off again.
 */
using UnityEngine;

public class ESDronaLaser : LSAttack
{
    public float m_laserAboveFloor = 0.1f;
    [Range(0.2f, 1f)]
    public float m_spawnAt = 0.5f;
    public float m_exitAfter = 6f;
    public float m_lookAtSpeed = 3f;

    public ParticleSystem[] m_laserEffects;
    public DronaLaserMover m_laserMover;
    public LineWave m_laserLineWave;
    private float m_timer;
    
    
    public override void OnEnter()
    {
        base.OnEnter();
        m_timer = m_exitAfter;

        m_laserMover.gameObject.SetActive(true);
        for (int i = 0; i < m_laserEffects.Length; i++)
        {
            ParticleSystem.EmissionModule em = m_laserEffects[i].emission;
            em.enabled = true;
        }
        // midway point
        Vector3 targetPos = Abhimanyu.Instance.transform.position - transform.position;
        // m_spawnAt is the fraction of the way toward Abhimanyu. With the default 0.5, an enemy at
        // (0,0,0) and Abhimanyu at (10,0,4) put the mover at (5,0,2), and the next line then
        // overwrites y with m_laserAboveFloor.
        targetPos = transform.position + targetPos*m_spawnAt;
        targetPos.y = m_laserAboveFloor;
        m_laserMover.transform.position = targetPos;

        m_laserLineWave.UpdateLine();
    }
    

    public override void DoUpdate()
    {
        base.DoUpdate();
        m_timer -= Time.deltaTime;
        if (m_timer <= 0f)
        {
            // Once the timer reaches zero this request repeats every update, and the turning below
            // still runs in that frame.
            m_Enemy.RequestState(m_onExitState);
        }

        Vector3 diff = m_Enemy.GetNearestTarget().position - m_transform.position;
        diff.y = 0f;
        Quaternion targetRotation = Quaternion.LookRotation(diff, Vector3.up);
        // Lerping by deltaTime*m_lookAtSpeed eases the turn. At 60 fps and speed 3, each frame
        // closes about 5% of the remaining angle.
        targetRotation = Quaternion.Lerp(m_transform.rotation, targetRotation, Time.deltaTime * m_lookAtSpeed);
        m_transform.rotation = targetRotation;
    }

    /// <summary>
    /// Left empty so animator root motion does not move the enemy while the laser runs.
    /// </summary>
    public override void AnimatorMove(Vector3 deltaPosition, Quaternion deltaRotation)
    {
        
    }

    public override void OnExit()
    {
        base.OnExit();
        m_laserMover.gameObject.SetActive(false);
        for (int i=0; i < m_laserEffects.Length; i++)
        {
            ParticleSystem.EmissionModule em = m_laserEffects[i].emission;
            em.enabled = false;
        }
    }
}
