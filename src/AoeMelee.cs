using UnityEngine;

/// <summary>
/// An area that hurts Abhimanyu (and Hodor) as a melee hit while they stand in its HurtyTrigger
/// collider. The owner may set the damage, as KarnaFireArrow does.
/// </summary>
public class AoeMelee : MonoBehaviour
{
    public float damage;
}
