using UnityEngine;
using Xunit;

public class SmokeTests
{
    [Fact]
    public void J7_StartRun()
    {
        Game.Menu();
        Game.StartRun();
        Game.Run("seconds 1");
        Assert.False(EnvironmentGenerator.Instance.Pause);
        Assert.True(EnvironmentGenerator.Instance.Meters > 10);
        Game.NoErrors();
    }
}
