/*
 * Trigger on the falling arrow that damages Abhimanyu (layer 9) once per Fire, since
 * KarnaFireArrow resets isCollide and damage on each Fire; other layers leave the flag unset.
 */
using UnityEngine;

public class KarnaFireArrowProjectile : MonoBehaviour {

    public bool isCollide = false;
    public float damage = 0;

    public virtual void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 12 || other.gameObject.layer == 10 || other.gameObject.layer == 14)
        {
            // ignoring enemy layer for karna ammo
            return;
        }

        if (isCollide)
        {
            return;
        }

        if(other.gameObject.layer == 9)
        {
            Abhimanyu.Instance.TakeDamage(damage,0,WeaponType.Ranged);
            isCollide = true;
            
        }
    }
}
