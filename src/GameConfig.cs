using UnityEngine;

/// <summary>
/// Tile sizes, coins and the packs. A pack's levels are the files Resources/Levels/group_pack_level.
/// </summary>
public class GameConfig : Singleton<GameConfig>
{
    // A board cell's width in world units, and a cell's width in the tray of pieces.
    public float m_BoardSize = 1f;
    public float m_SmallSize = 0.5f;
    public int m_StartCoins = 100;
    public int m_DailyGiftCoins = 100;

    public PackageInfo[] m_BasicPackages = {
        new PackageInfo { name = "Beginner", description = "First shapes", totalLevels = 3 },
        new PackageInfo { name = "Explorer", description = "Around the corners", totalLevels = 2 },
    };

    public PackageInfo[] m_PremiumPackages = {
        new PackageInfo { name = "Master", description = "For the sharp eye", totalLevels = 2, coinNeedToUnlock = 200 },
    };
}
