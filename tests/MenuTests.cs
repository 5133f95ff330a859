using UnityEngine;
using Xunit;

public sealed class MenuTests
{
    [Fact]
    public void levelMenuOpensATrainingLevel()
    {
        GameRun game = new GameRun();
        game.run("click m_ButtonPlay");
        Assert.True(Singleton<StatesManager>.Instance.isState(GameState.MenuLevels));

        game.run("click m_TextureLevels[0]");
        Assert.Contains("Loading...", game.screen());
        Assert.Equal("Game", PlayerLoop.sceneName);
    }
}
