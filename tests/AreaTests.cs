/*
 * Checks Area1's behaviour through the typed lines a player would send: each test starts in a
 * freshly built Area1, steps frames, triggers and clicks, and then reads objects, components and
 * the save file. Key presses are separated by empty frames because Input.GetKeyDown is true only
 * in the first frame a key is held, so a key held on two lines in a row counts as one press. Shown
 * reads an object's own flag, not its parents'.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AreaTests : GameTest
{
    readonly Gifty_Move gifty;

    public AreaTests()
    {
        // The empty frame lets the menu write its save, and the click loads Area1 at once, so
        // Area1's Starts run on each test's first frame.
        Steps("", "click LoadScene Area1");
        gifty = game.Find<Gifty_Move>("Player");
    }

    Vector3 Position => gifty.transform.position;
    bool Shown(string name) => game.Find(name).activeSelf;

    /// <summary>
    /// Touches the NPC, presses E to open the dialogue, then presses Return four times, once per
    /// line, which leaves the talk finished.
    /// </summary>
    void Talk() => Steps("", "touch Npc", "E", "", "Return", "", "Return", "", "Return", "", "Return", "");

    [Fact]
    public void KeysMoveAndTurnThePlayerAndItsWalkingFramesCycle()
    {
        Renderer body = game.Find<Renderer>("Body");
        game.Step("W");
        // At speed 2 for 0.1 s, the player moves 0.2 a frame; W goes toward negative z and A
        // toward positive x.
        Assert.Equal(-0.2, Position.z, 3);
        game.Step("S");
        Assert.Equal(0, Position.z, 3);
        game.Step("A");
        Assert.Equal(0.2, Position.x, 3);
        Assert.True(body.transform.localScale.x > 0);
        game.Step("D");
        Assert.Equal(0, Position.x, 3);
        Assert.True(body.transform.localScale.x < 0);
        game.Step("");
        List<string> frames = new List<string>();
        for (int frame = 0; frame < 18; frame++)
        {
            game.Step("W");
            frames.Add(body.material.name);
        }
        // Keeps the first name and each name that differs from the one before it, so the 18 frames
        // must show one full cycle back to Idle.
        Assert.Equal(new[] { "Idle", "Walk1", "Walk2", "Walk3", "Idle" }, frames.Where((name, i) => i == 0 || name != frames[i - 1]));
        Steps("W", "W", "W", "W", "W");
        Assert.Equal("Walk1", body.material.name);
        game.Step("");
        Assert.Equal("Idle", body.material.name);
    }

    [Fact]
    public void ENearTheNpcStartsItsDialogue()
    {
        game.Step("touch Npc");
        Assert.True(Shown("TalkBub"));
        Steps("E", "W");
        // The W frame moved nothing, since the dialogue left the player disabled.
        Assert.Equal(0, Position.z);
        Assert.False(gifty.enabled || Shown("TalkBub"));
        Assert.True(Shown("DialoguePanel") && Shown("Line1"));
        Assert.False(game.Find<PauseMenu>("PauseMenu").canPause);
    }

    [Fact]
    public void ReturnAdvancesOneLineAPressWithTheEffectsOfItsFlags()
    {
        // A second line is written so that the test can check that only the first line changes.
        File.WriteAllLines(SavePath, new[] { "0", "kept" });
        Steps("touch Npc", "E", "Return");
        Assert.True(Shown("Line2") && Shown("Character2"));
        Assert.False(Shown("Line1") || Shown("Line3") || Shown("Character1"));
        // Resets told and drains the sounds, so the next Changes holds only what the following
        // Returns caused.
        game.Changes();
        Steps("", "Return");
        Assert.Contains("Player plays Phrase1", game.Changes());
        Steps("", "Return");
        Assert.True(game.Find<PickupItem>("Item").canPickup);
        Assert.True(Shown("Mission2") && Shown("PauseMission2"));
        Assert.False(Shown("Mission1") || Shown("PauseMission1") || Shown("Portal"));
        Assert.Equal("Base Layer.Mission_fly", game.Find<Animator>("MissionPanel").state);
        Steps("", "Return");
        Assert.True(gifty.enabled && game.Find<PauseMenu>("PauseMenu").canPause && Shown("Portal"));
        Assert.False(Shown("DialoguePanel"));
        Assert.Equal(new[] { "1", "kept" }, File.ReadAllLines(SavePath));
    }

    [Fact]
    public void TheItemIsPickedOnlyOnceTheDialogueAllowsIt()
    {
        Steps("touch Item", "E");
        Assert.True(Shown("Item") && Shown("Character1"));
        Talk();
        // Cleared so that the check below proves that picking up the item played the state again.
        game.Find<Animator>("MissionPanel").state = null;
        game.Changes();
        Steps("leave Item", "touch Item", "E");
        Assert.Contains("Player plays Phrase2", game.Changes());
        Assert.True(Shown("Character3") && Shown("Mission3") && Shown("PauseMission3"));
        Assert.False(Shown("Item") || Shown("Character2") || Shown("Mission2") || Shown("PauseMission2"));
        Assert.Equal("Base Layer.Mission_fly", game.Find<Animator>("MissionPanel").state);
    }

    [Fact]
    public void ExaminingTheCrimeSceneFreezesThePlayerThenStartsItsDialogue()
    {
        game.Changes();
        Steps("touch CrimeScene", "E");
        Assert.Equal("Analyze", game.Find<Renderer>("Body").material.name);
        Assert.Contains("Player plays AnalyzeTime", game.Changes());
        Assert.False(Shown("CrimeSceneBub"));
        // After E's frame, the W frame and 18 waited frames pass with the player held and no
        // dialogue shown; the next frame shows it.
        Steps("W", "wait 1.8");
        Assert.Equal(0, Position.z);
        Assert.False(Shown("CrimeLine"));
        game.Step("");
        Assert.True(Shown("DialoguePanel") && Shown("CrimeLine") && gifty.canAnimate);
        Assert.Equal("Idle", game.Find<Renderer>("Body").material.name);
    }

    [Fact]
    public void WalkingIntoThePortalStopsInputAndLoadsTheNextArea()
    {
        Talk();
        game.Step("touch Portal");
        // The player's Animator is disabled, yet Play still records this state.
        Assert.Equal("Base Layer.New State", game.Find<Animator>("Player").state);
        Steps("W", "wait 0.8");
        Assert.Equal(0, Position.z);
        // Nine frames after touching the portal, the scene is still Area1; the tenth frame loads
        // Area2.
        Assert.Equal("Area1", game.scene);
        game.Step("");
        Assert.Equal("Area2", game.scene);
    }

    [Fact]
    public void EscapePausesAndUnpauses()
    {
        game.Step("Escape");
        Assert.True(Shown("PauseScreen"));
        Assert.False(gifty.enabled);
        Steps("", "Escape");
        Assert.False(Shown("PauseScreen"));
        Assert.True(gifty.enabled);
    }

    [Fact]
    public void EscapeInADialogueLeavesThePlayerStopped()
    {
        // Paused while examining, then the crime scene's dialogue starts: Escape closes the pause
        // screen and the player stays stopped.
        Steps("touch CrimeScene", "E", "Escape", "wait 2", "Escape", "W");
        Assert.False(gifty.enabled || Shown("PauseScreen"));
        Assert.True(Shown("CrimeLine"));
        Assert.Equal(0, Position.z);
        // Finishes the crime line, then opens the NPC's dialogue and presses Escape the same way.
        Steps("", "Return", "", "touch Npc", "E", "Escape", "W");
        Assert.False(gifty.enabled || Shown("PauseScreen"));
        Assert.Equal(0, Position.z);
    }

    [Fact]
    public void TheTypewriterTypesACharacterPerTypingSpeedWithAPitchInRange()
    {
        TypewriterEffect typewriter = game.Find<TypewriterEffect>("Line1");
        // At 0.2 s per character, each character takes two frames: with integer division, frames 1
        // and 2 show one character and frames 3 and 4 show two.
        typewriter.typingSpeed = 0.2f;
        AudioSource typing = game.Find<AudioSource>("DialoguePanel");
        Steps("touch Npc", "E");
        for (int frame = 1; frame <= 2 * typewriter.fullText.Length; frame++)
        {
            game.Step("");
            Assert.Equal(typewriter.fullText.Substring(0, (frame + 1) / 2), game.Find<Text>("Line1").text);
            Assert.InRange(typing.pitch, typewriter.pitchMin, typewriter.pitchMax);
        }
    }

    [Fact]
    public void TheFloorTilesByItsScaleTimesTheMultiplier()
    {
        GameObject floor = game.Find("Floor");
        game.Step("");
        // A scale of (10, 1, 20) gives (5, 10) and a scale of (4, 1, 2) gives (2, 1), that is, x
        // and z times 0.5.
        Assert.Equal(new Vector2(5, 10), floor.GetComponent<Renderer>().material.mainTextureScale);
        floor.transform.localScale = new Vector3(4, 1, 2);
        game.Step("");
        Assert.Equal(new Vector2(2, 1), floor.GetComponent<Renderer>().material.mainTextureScale);
    }
}
