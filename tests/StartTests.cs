using System;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartReachesTheMainMenu()
    {
        TestGame.Start();

        Assert.Equal(GameManager.GameState.MainMenu, GameManager.GetGameState());
        Assert.True(GlobalData.objCanvasMainMenu.activeSelf);
        Assert.False(GlobalData.objCanvasGame.activeSelf);
        string scene = Host.DescribeScene();
        Assert.Contains("HighScore", scene);
        Assert.Contains("Gold \"0\"", scene);
        Assert.Empty(Host.Errors);
    }
}
