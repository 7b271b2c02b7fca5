using System.Collections.Generic;

public class HeroProperty
{
    public string heroName;
    public Quality heroLevel;
    public int unlockMeter;
    public double unlockPrice;
}

/// <summary>
/// unlockMeter 0 means the gem is never unlocked by distance; productId names it in the store.
/// </summary>
public class GemProperty
{
    public string gemName;
    public Quality gemLevel;
    public int unlockMeter;
    public double unlockPrice;
    public string productId;
}

/// <summary>
/// completedCondition and completedReward hold one entry per tier; "#" in baseDesc is the condition.
/// </summary>
public class AchievementProperty
{
    public AchievementType achievementType;
    public string baseDesc;
    public int[] completedCondition;
    public int[] completedReward;
}

/// <summary>
/// Light range as "width#length" in world units, at level 1 and added per distance level.
/// </summary>
public class PlayerProperty
{
    public string initialAttackRangeValue;
    public string upgradeAttackRangeValue;
}

/// <summary>
/// Fixed game data. Index in each list is the id the saves and the UI use.
/// </summary>
public static class Config
{
    public static List<HeroProperty> heroProperty = new List<HeroProperty>
    {
        new HeroProperty { heroName = "Hunter", heroLevel = Quality.Common }
    };

    public static List<GemProperty> gemProperty = new List<GemProperty>
    {
        new GemProperty { gemName = "Amber", gemLevel = Quality.Common },
        new GemProperty { gemName = "Emerald", gemLevel = Quality.UnCommon, unlockMeter = 400, unlockPrice = 0.99, productId = "gem1" },
        new GemProperty { gemName = "Sapphire", gemLevel = Quality.Rare, unlockMeter = 1000, unlockPrice = 1.49, productId = "gem2" },
        new GemProperty { gemName = "Ruby", gemLevel = Quality.Legendary, unlockPrice = 1.99, productId = "gem3" },
        new GemProperty { gemName = "Diamond", gemLevel = Quality.Immortal, unlockPrice = 4.99, productId = "gem4" }
    };

    // In AchievementType order: GameManage.CheckAchievement(i) reads entry i.
    public static List<AchievementProperty> achievementProperty = new List<AchievementProperty>
    {
        Achievement(AchievementType.ACHIEVEMENT_KILL, "Kill # ghosts", new[] { 10, 200, 2000 }, new[] { 100, 1000, 10000 }),
        Achievement(AchievementType.ACHIEVEMENT_BOSS, "Defeat # bosses", new[] { 1, 5, 20 }, new[] { 200, 2000, 20000 }),
        Achievement(AchievementType.ACHIEVEMENT_BOX, "Open # treasure boxes", new[] { 1, 5, 20 }, new[] { 200, 2000, 20000 }),
        Achievement(AchievementType.ACHIEVEMENT_RUNE, "Collect # runes", new[] { 1, 10, 50 }, new[] { 100, 1000, 10000 }),
        Achievement(AchievementType.ACHIEVEMENT_METER, "Reach # m", new[] { 200, 1000, 2000 }, new[] { 200, 2000, 20000 }),
        Achievement(AchievementType.ACHIEVEMENT_SPRITE, "Catch # sprites", new[] { 1, 10, 50 }, new[] { 100, 1000, 10000 }),
        Achievement(AchievementType.ACHIEVEMENT_UPGRADE, "Upgrade # times", new[] { 5, 20, 100 }, new[] { 100, 1000, 10000 })
    };

    public static PlayerProperty playerProperty = new PlayerProperty { initialAttackRangeValue = "2#6", upgradeAttackRangeValue = "0.1#0.3" };

    static AchievementProperty Achievement(AchievementType type, string desc, int[] condition, int[] reward)
    {
        return new AchievementProperty { achievementType = type, baseDesc = desc, completedCondition = condition, completedReward = reward };
    }
}
