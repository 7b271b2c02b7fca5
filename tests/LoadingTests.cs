/*
 * Checks the loading bar: 29% after one second, 100% after four with the menu still hidden, then
 * the menu after Start with zero coins, 0 m best and 5 per minute offline.
 */
using Xunit;

public class LoadingTests
{
    [Fact]
    public void BarReachesFullThenStartOpensTheMenu()
    {
        Session game = new Session(false);
        Assert.Equal("Loading...29%", game.Show("wait 1")["ProgressText"]);
        var shown = game.Show("wait 3");
        Assert.Equal("Loading...100%", shown["ProgressText"]);
        Assert.False(shown.ContainsKey("Coins"));

        shown = game.Show("tap Start", "wait 1");
        Assert.Equal("0", shown["Coins"]);
        Assert.Equal("0 m", shown["BestMeter"]);
        Assert.Equal("5 / Min", shown["OfflineRate"]);
    }
}
