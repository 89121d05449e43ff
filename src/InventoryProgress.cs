using System;
using System.Collections.Generic;

/// <summary>
/// The part of InventorySystem that is saved: the progress lists and the sword's progress.
/// </summary>
[Serializable]
public class InventoryProgress
{
	public List<ArmourProgress> armourProgress;
	public List<BowProgress> bowProgress;
	public List<ArrowProgress> arrowsProgress;
	public SwordProgress swordProgress;
}
