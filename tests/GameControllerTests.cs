/*
 * Drives GameController through its loss, win and distance-message paths in a test scene, then
 * checks the on-screen message, time scale, cameras, audio and the saved star and win fields. Star
 * fields are reached by reflection from a level and a mode of 1 to 3. Saved values are checked by
 * building a new GlobalController that reads the save back. Each test opens its own scene, seeds
 * values on the first GlobalController it finds, and advances frames with Host.Step or Host.Run
 * before asserting.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameControllerTests
{
    [Fact]
    public void EachLossShowsItsMessageThenSlowsToAStopWithoutResumeAndZeroesTheStars()
    {
        // Collects each loss text so the end of the test can check that all five are non-empty and
        // different.
        var messages = new List<string>();
        for (int index = 2; index <= 6; index++)
        {
            // Index 2 to 6 gives levels 3 to 7, and mode cycles 2, 3, 1, 2, 3. For example, index
            // 4 gives level 5 and (6 % 3) + 1 = 1, so every mode is covered.
            int level = index + 1, mode = (index + 2) % 3 + 1;
            TestScene.Open($"Level 0{level}");
            GameController game = TestScene.Game(mode);
            GameObject resume = GameObject.Find("Resume Button");
            Text message = GameObject.Find("Massage Text").GetComponent<Text>();
            Host.Step();
            // Stars are seeded at 2 and saved, so a saved 0 afterwards can only come from the loss
            // resetting them.
            SetStars(FindGlobal(), level, mode, 2);
            FindGlobal().Save();

            // Setting gameOver with an index stands in for whatever would cause that loss. After
            // one frame the message must show and time must already be slowing.
            game.gameOver = true;
            game.gameOverIndex = index;
            Host.Step();
            Assert.True(message.enabled);
            messages.Add(message.text);
            Assert.True(Time.timeScale < 1f);

            // Time scale must reach 0 within 30 seconds. Unlike the enemy-hit loss, these losses
            // end fully stopped, with no Resume button and the pause menu shown.
            Assert.True(Host.RunUntil(() => Time.timeScale == 0f, 30f));
            Assert.False(resume.activeSelf);
            Assert.True(GameObject.Find("Pause Menu").activeSelf);
            Assert.False(message.enabled);
            // The index returns to 0 once the slow-down ends, and the saved stars for this level
            // and mode are zeroed.
            Assert.Equal(0, game.gameOverIndex);
            Assert.Equal(0, Stars(Saved(), level, mode));
            Assert.Empty(Host.Exceptions);
        }
        Assert.DoesNotContain("", messages);
        Assert.Equal(5, messages.Distinct().Count());
    }

    [Fact]
    public void HitByEnemySwitchesToTheGameOverCameraAtHalfSpeedAndLoopsItsClip()
    {
        TestScene.Open("Level 01");
        GameController game = TestScene.Game(gameMode: 3);
        GameObject main = TestScene.MainCamera().gameObject;
        GameObject resume = GameObject.Find("Resume Button");
        AudioSource audio = game.GetComponent<AudioSource>();
        Host.Step();
        FindGlobal().Level1StarsHard = 2;
        FindGlobal().Save();

        // Index 1 switches to the game-over camera at once and loops SoundClips[1]. After 10
        // seconds time holds at 0.5 with Resume still shown, instead of stopping as indexes 2 to 6
        // do.
        game.gameOver = true;
        game.gameOverIndex = 1;
        Host.Step();
        Assert.NotEqual("", TestScene.Message());
        Assert.True(game.gameOverCamera.activeSelf);
        Assert.False(main.activeSelf);
        Assert.Same(game.SoundClips[1], audio.clip);
        Assert.True(audio.loop);

        Host.Run(10f);
        Assert.Equal(0.5f, Time.timeScale);
        Assert.True(resume.activeSelf);
        // The stars seeded at 2 are saved back as 0 for this loss too.
        Assert.Equal(0, Saved().Level1StarsHard);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// Rockets spent map to stars: 25 on level 1 gives 3, 39 on level 2 gives 2, and 35 on level 7
    /// gives 1. The level 8 row expects the preset 9 to stay, and its next scene is End.
    /// </summary>
    [Theory]
    [InlineData(1, 1, 25, 3, "Level 02")]
    [InlineData(2, 2, 39, 2, "Level 03")]
    [InlineData(7, 3, 35, 1, "Level 08")]
    [InlineData(8, 3, 24, 9, "End")]
    public void WinSavesStarsByRocketsSpentThenFadesIntoTheNextLevel(int level, int mode, int rockets, int stars, string next)
    {
        TestScene.Open($"Level 0{level}");
        GameController game = TestScene.Game(mode);
        GameObject main = TestScene.MainCamera().gameObject;
        Image image = TestScene.Add<Image>("Fade Image");
        // The fade image's fade-in lasts 2 seconds.
        image.gameObject.AddComponent<UIFadeIn>().FadeInDuration = 2f;
        Host.Step();
        // Every row seeds 9, so a written value shows as a change, except in the row that expects
        // 9 to remain.
        SetStars(FindGlobal(), level, mode, 9);

        game.consumeBulletNumber = rockets;
        game.gameWin = true;
        Host.Step();
        GlobalController saved = Saved();
        Assert.Equal(stars, Stars(saved, level, mode));
        // The matching WinLevelN bool is read from the saved data by reflection.
        Assert.True((bool)typeof(GlobalController).GetField($"WinLevel{level}").GetValue(saved));
        Assert.True(game.gameWinCamera.activeSelf);
        Assert.False(main.activeSelf);
        Assert.Same(game.SoundClips[2], game.GetComponent<AudioSource>().clip);

        // For 14 seconds the image stays fully transparent. Two seconds later its alpha is part
        // way, between 0.2 and 0.8, and the scene has not changed yet. The next scene must then
        // follow within 1.5 seconds.
        Host.Run(14f);
        Assert.Equal(0f, image.color.a);
        Host.Run(2f);
        Assert.InRange(image.color.a, 0.2f, 0.8f);
        Assert.Equal($"Level 0{level}", SceneManager.GetActiveScene().name);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == next, 1.5f));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DistanceMessagesShowAndClearButNeverOverwriteALoss()
    {
        TestScene.Open();
        GameController game = TestScene.Game();
        Text message = GameObject.Find("Massage Text").GetComponent<Text>();
        Host.Step();

        // FarFromPlayer shows a message with gameMessageIndex 1, and CloseToPlayer hides and
        // empties it, setting the index back to 0.
        game.FarFromPlayer();
        Assert.True(message.enabled);
        Assert.NotEqual("", message.text);
        Assert.Equal(1, game.gameMessageIndex);
        game.CloseToPlayer();
        Assert.False(message.enabled);
        Assert.Equal("", message.text);
        Assert.Equal(0, game.gameMessageIndex);

        // After loss 3 the loss text keeps the label. FarFromPlayer leaves the index at 0 and the
        // text unchanged, and CloseToPlayer does not hide it.
        game.gameOver = true;
        game.gameOverIndex = 3;
        Host.Step();
        string loss = message.text;
        game.FarFromPlayer();
        Assert.Equal(0, game.gameMessageIndex);
        Assert.Equal(loss, message.text);
        game.CloseToPlayer();
        Assert.True(message.enabled);
        Assert.Equal(loss, message.text);
    }

    [Fact]
    public void PausingTheAppSavesProgress()
    {
        TestScene.Open();
        TestScene.Game();
        Host.Step();
        FindGlobal().WinLevel4 = true;

        // Host.Pause(false) leaves the save as it was; only Host.Pause(true) writes the WinLevel4
        // set on the live controller.
        Host.Pause(false);
        Assert.False(Saved().WinLevel4);
        Host.Pause(true);
        Assert.True(Saved().WinLevel4);
    }

    /// <summary>
    /// Returns the scene's first GlobalController, the one the tests seed before saving.
    /// </summary>
    static GlobalController FindGlobal() => Object.FindObjectOfType<GlobalController>();

    /// <summary>A fresh GlobalController reading the save file back.</summary>
    static GlobalController Saved()
    {
        var reader = new GameObject("Reader").AddComponent<GlobalController>();
        // The step lets the new controller load before its fields are read.
        Host.Step();
        return reader;
    }

    /// <summary>
    /// Builds names such as Level5StarsHard for level 5, mode 3. A mode outside 1 to 3 throws on
    /// the array index. A missing field makes GetField return null, so Stars and SetStars then
    /// throw.
    /// </summary>
    static System.Reflection.FieldInfo StarsField(int level, int mode)
        => typeof(GlobalController).GetField($"Level{level}Stars{new[] { "Easy", "Medium", "Hard" }[mode - 1]}");

    static int Stars(GlobalController global, int level, int mode) => (int)StarsField(level, mode).GetValue(global);

    static void SetStars(GlobalController global, int level, int mode, int stars) => StarsField(level, mode).SetValue(global, stars);
}
