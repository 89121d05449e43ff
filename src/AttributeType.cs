/// <summary>
/// The player's attributes: strength, defence and agility.
/// </summary>
public enum AttributeType {
    STR,
    DEF,
    AGI
}
