/// <summary>
/// The target an enemy is engaged with. None means it waits: EnemyActionCondition permits nothing
/// until the registry has room for it on Abhimanyu or Hodor.
/// </summary>
public enum Engagement
{
	None,
	Player,
	Hodor
}

public enum ElementalEffectType
{
	None,
	Fire,
	Frost
}

/// <summary>
/// None first, so a state that never sets its type is not taken for an attack.
/// </summary>
public enum EnemyStateType
{
	None,
	Attack
}

/// <summary>
/// HEAL sends support ammo to the most damaged comrade; REVIVE sends it to a skeleton spawn point.
/// </summary>
public enum SupportType
{
	HEAL,
	REVIVE
}

public enum EnemyAttackType
{
	Melee,
	Range,
	Both
}

public enum EnemyUnitType
{
	DPS,
	DEF,
	TANK,
	SUP
}

public enum EnemyName
{
	Durodhar,
	Cyclops,
	GrimReaper,
	Drona,
	Aghori,
	Shaman,
	ShieldedKnight,
	Archer,
	ShieldedSoldier,
	SwordSoldier,
	SwordKnight
}
