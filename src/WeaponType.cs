/// <summary>
/// The kind of weapon a hit came from: counted per kind in the hit and kill statistics.
/// </summary>
public enum WeaponType
{
    Melee,
    Ranged,
    Ability
}
