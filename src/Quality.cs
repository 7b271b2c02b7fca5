/// <summary>
/// Rarity of a hero or gem, in the order HeroChange's qualityColors follow.
/// </summary>
public enum Quality
{
    Common,
    UnCommon,
    Rare,
    Legendary,
    Immortal
}
