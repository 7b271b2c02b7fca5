/// <summary>
/// A hero or gem unlocked during a run, waiting for its popup.
/// </summary>
public class UnlockSkin
{
    public bool isHero;
    public int skinIndex;

    public UnlockSkin(bool isHero, int skinIndex)
    {
        this.isHero = isHero;
        this.skinIndex = skinIndex;
    }
}
