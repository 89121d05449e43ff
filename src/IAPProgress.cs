using System;

/// <summary>
/// Saved in-app purchase progress, stored by GameData under "IAPProgressData". No purchase is
/// recorded in it yet.
/// </summary>
[Serializable]
public class IAPProgress {
}
