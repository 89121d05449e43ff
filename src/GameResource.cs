/// <summary>
/// The resources GameData adds, consumes and reports.
/// </summary>
public enum GameResource {
    XP,
    Gold,
    Diamond,
    Alloy,
    Wood,
    Cloth
}
