/// <summary>
/// Enemy level scaling, kept in GameData. Levels count in whole steps of stepValue: the integer
/// divisions drop the rest, so level 27 with step 5 counts as 5 steps.
/// </summary>
[System.Serializable]
public class EnemyLvlConfig
{
	public int stepValue = 5;
	public int maxLvl = 50;
	public float pS = 1f;
	public float rangeDamageScaler = 1f;

	/// <summary>
	/// The same scalar as the ranged weapon's: 1 + pS * steps / max steps. Level 25, step 5 and max
	/// 50 give 1 + pS * 0.5; at max level it is 1 + pS.
	/// </summary>
	public float GetDamageScalar(int level)
	{
		float numSteps = level / stepValue;
		float maxSteps = maxLvl / stepValue;
		return 1f + pS * (numSteps / maxSteps);
	}
}
