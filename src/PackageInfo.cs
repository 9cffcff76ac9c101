using System;

/// <summary>
/// A pack of levels as GameConfig lists it; coinNeedToUnlock is the price of a premium pack.
/// </summary>
[Serializable]
public class PackageInfo
{
    public string name;
    public string description;
    public int totalLevels;
    public int coinNeedToUnlock;
}
