/*
 * Checks the menu and the cutscene through typed lines: the save written on the first frame, which
 * area Return loads from the save, the menu's clickable methods and the end of the cutscene.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void TheFirstLaunchWritesASaveHoldingZeroAndLeavesAnExistingOne()
    {
        game.Step("");
        Assert.Equal(new[] { "0" }, File.ReadAllLines(SavePath));
        File.WriteAllLines(SavePath, new[] { "2", "kept" });
        // A new Game on the same folder starts a fresh menu over the existing save.
        new Game(folder).Step("");
        Assert.Equal(new[] { "2", "kept" }, File.ReadAllLines(SavePath));
    }

    /// <summary>
    /// The save's first line picks the scene: 0 to 3 give Area1 to Area4, and 4 gives the menu.
    /// </summary>
    [Theory]
    [InlineData("0", "Area1")]
    [InlineData("1", "Area2")]
    [InlineData("2", "Area3")]
    [InlineData("3", "Area4")]
    [InlineData("4", "Menu")]
    public void ReturnLoadsTheAreaThatTheSaveNames(string saved, string scene)
    {
        // The first frame makes the save before it is overwritten.
        game.Step("");
        File.WriteAllLines(SavePath, new[] { saved });
        game.Step("Return");
        Assert.Equal(scene, game.scene);
    }

    [Fact]
    public void ReturnLoadsNothingWhileCanPressIsOff()
    {
        // The extra empty frame would show a load if the Return had asked for one.
        Steps("click ToggleCanClickOff", "Return", "");
        Assert.Equal("Menu", game.scene);
        Steps("click ToggleCanClickOn", "Return");
        Assert.Equal("Area1", game.scene);
    }

    [Fact]
    public void ChangeResolutionSetsTheScreenAndAMalformedStringThrows()
    {
        game.Step("click ChangeResolution 800|600|false");
        Assert.Equal((800, 600, false), (Screen.width, Screen.height, Screen.fullScreen));
        // The click lets the script's FormatException through unwrapped.
        Assert.Throws<FormatException>(() => game.Step("click ChangeResolution 800x600"));
    }

    [Fact]
    public void ResetDataPutsLineOneBackToZeroAndKeepsTheOthers()
    {
        game.Step("");
        File.WriteAllLines(SavePath, new[] { "3", "kept" });
        game.Step("click ResetData");
        Assert.Equal(new[] { "0", "kept" }, File.ReadAllLines(SavePath));
    }

    [Fact]
    public void QuitTheGameAsksToQuit()
    {
        game.Step("click QuitTheGame");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void AButtonLoadsItsScene()
    {
        game.Step("click LoadScene Area3");
        Assert.Equal("Area3", game.scene);
    }

    [Fact]
    public void TheCutsceneLoadsItsSceneWhenTheVideoEnds()
    {
        // 2.5 s is 25 of the video's 30 frames; 5 more frames end it.
        Steps("click LoadScene Cutscene", "wait 2.5");
        Assert.Equal("Cutscene", game.scene);
        game.Step("wait 0.5");
        Assert.Equal("Menu", game.scene);
    }
}
