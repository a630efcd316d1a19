using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameControllerTests
{
    [Fact]
    public void LossSlowsTimeToAStopAndShowsThePauseMenuWithoutResume()
    {
        TestScene.Open("Level 03");
        GameController game = TestScene.Game(gameMode: 2);
        GameObject resume = GameObject.Find("Resume Button");
        Text message = GameObject.Find("Massage Text").GetComponent<Text>();
        Host.Step();
        FindGlobal().Level3StarsMedium = 2;

        game.gameOver = true;
        game.gameOverIndex = 5;
        Host.Step();
        Assert.True(message.enabled);
        Assert.NotEqual("", message.text);

        Assert.True(Host.RunUntil(() => Time.timeScale == 0f, 30f));
        Assert.False(resume.activeSelf);
        Assert.True(GameObject.Find("Pause Menu").activeSelf);
        Assert.False(message.enabled);
        Assert.Equal(0, game.gameOverIndex);
        Assert.Equal(0, Saved().Level3StarsMedium);
        Assert.Empty(Host.Exceptions);
    }

    static GlobalController FindGlobal() => Object.FindObjectOfType<GlobalController>();

    /// <summary>A fresh GlobalController reading the save file back.</summary>
    static GlobalController Saved()
    {
        var reader = new GameObject("Reader").AddComponent<GlobalController>();
        Host.Step();
        return reader;
    }
}
