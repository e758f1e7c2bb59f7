using Assets.Logic.Managers;
using Xunit;

// Each job of the game, played through GameManager in the example's scene.
public class GameTests
{
    // Boots to the title, waits out the menu's first second, and chooses Start.
    internal static GameScene NewGame()
    {
        GameScene scene = GameScene.Boot();
        scene.Run(62);
        scene.Run(1, "Return");
        return scene;
    }

    [Fact]
    public void StartShowsTheTitleAndANewGameBeginsAtLevelOne()
    {
        GameScene scene = GameScene.Boot();
        Assert.Equal("title", scene.Screen);
        Assert.False(scene.MusicOn);

        scene.Run(62);
        scene.Run(1, "Return");

        Assert.Equal("gameplay", scene.Screen);
        Assert.Equal(1, LevelManager.SingleInstance.GetCurrentPlayLevel());
        Assert.Equal(100, HUDManager.SingleInstance.AirSupply);
        Assert.Equal(0, HUDManager.SingleInstance.DisplayedScore);
        Assert.Equal(scene.Config.playerTotalLives - 1, HUDManager.SingleInstance.NumberOfReserveSubs);
        Assert.True(scene.MusicOn);
    }
}
