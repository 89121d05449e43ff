using UnityEngine;

/// <summary>
/// A HurtyTrigger source that names its own weapon type, so the hit is counted as that kind.
/// Abhimanyu checks it last, after AoeRanged, AoeMelee and ApplyDamageToAbhimanyu.
/// </summary>
public class HurtyTrigger : MonoBehaviour
{
    public float damage;
    public WeaponType weaponType;
}
