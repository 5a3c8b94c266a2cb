using UnityEngine;
using Xunit;

public class GameManagerTests
{
    [Fact]
    public void AwakePicksTheLevelFromTheSavedLevel()
    {
        TestScene.LoadFirst(savedLevel: 7);

        Assert.Equal((LevelName)7, LevelManager.Instance.CurrentLevel);
    }
}
