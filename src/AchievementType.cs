/// <summary>
/// Achievement kinds; the order is the index GameManage.CheckAchievement takes and the order of
/// Config.achievementProperty.
/// </summary>
public enum AchievementType
{
    ACHIEVEMENT_KILL,
    ACHIEVEMENT_BOSS,
    ACHIEVEMENT_BOX,
    ACHIEVEMENT_RUNE,
    ACHIEVEMENT_METER,
    ACHIEVEMENT_SPRITE,
    ACHIEVEMENT_UPGRADE
}
