/*
 * Looks once at start and once 6 s later; splitting the screen on "level: " gives three parts, so
 * index 1 is the intro and index 2 is the menus.
 */
using Xunit;

/// <summary>The intro scene, then the main menu with its music.</summary>
public class StartUpTests
{
    [Fact]
    public void Intro_ShowsLoadingImage_ThenMenusWithMusicAndCursor()
    {
        string screen = Host.Run("look\nwait 6\nlook\n");
        string[] looks = screen.Split("level: ");
        Assert.Equal(3, looks.Length);
        Assert.StartsWith("Present", looks[1]);
        Assert.Contains("cursor: hidden", looks[1]);
        Assert.StartsWith("Menus", looks[2]);
        Assert.Contains("music: clip 0 Menu_Theme playing volume 1", looks[2]);
        Assert.Contains("cursor: visible", looks[2]);
        Assert.Contains("player: hidden", looks[2]);
        Assert.Contains("hud: hidden", looks[2]);
    }
}
