using System;

/// <summary>
/// What the player's level and attributes give, built and refreshed in place by
/// PlayerLevelUpDataScriptable.
/// </summary>
[Serializable]
public class PlayerLevelUpData {
    public int levelNo;
    // XP needed to leave this level.
    public int requiredXp;
    public float arrowBaseDamage;
    public float speedModifier;
    public float effRechRateModi;
    public float effectedHealthPoint;
}
