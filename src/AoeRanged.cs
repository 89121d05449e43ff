using UnityEngine;

/// <summary>
/// An area that hurts Abhimanyu (and Hodor) as a ranged hit while they stand in its HurtyTrigger
/// collider.
/// </summary>
public class AoeRanged : MonoBehaviour
{
    public float damage;
}
