/*
 * Drives the forest intro script with real key input and checks what each step shows. The first
 * fact checks the dialogue window, which pauses the game and types its line in. It then checks the
 * camera glide that locks the player and the runner spawned when it ends. The second fact checks
 * loading: an unknown action type makes deserialization throw, and a queue entry that does not
 * play still lets the next entry run.
 */
using System;
using UnityEngine;
using Xunit;

// The forest intro (data/Resources/ForestIntro.xml) started by its PickableTrigger.
public class ScriptedActionTests : LevelTest
{
    [Fact]
    public void IntroTriggerPlaysTheDialogueMovesTheCameraAndSpawnsARunner()
    {
        StartLevel();
        const string line = "Runners ahead. Stay sharp.";
        Input.SetKey("D", true);
        // Holding D walks the player into the trigger, and the key is released once the window is
        // up.
        Assert.True(Until(() => Manager.dialogueWindow.isWindowActive));
        Input.SetKey("D", false);
        Host.Step(6);
        Assert.True(Manager.GetPauseState());
        Assert.Equal("Commander", Manager.dialogueWindow.avatarImage.sprite.name);
        string typed = Manager.dialogueWindow.dialogueText.text;
        // After six frames the text must be a non-empty proper prefix of the line, which shows it
        // is still being typed in.
        Assert.True(typed.Length > 0 && typed.Length < line.Length && line.StartsWith(typed));
        // The first Space completes the line but leaves the window open and the game paused. Only
        // the second Space closes the window and unpauses.
        Press("Space");
        Assert.Equal(line, Manager.dialogueWindow.dialogueText.text);
        Assert.True(Manager.dialogueWindow.isWindowActive);
        Press("Space");
        Assert.False(Manager.dialogueWindow.isWindowActive);
        Assert.False(Manager.GetPauseState());

        // The camera glides to x 6 while the player, locked, cannot walk.
        float x = Hero.position.x;
        Input.SetKey("D", true);
        Assert.True(Until(() => Camera.main.transform.position.x > 5.85f));
        Assert.True(Manager.isPlayerLocked);
        // Compared to three decimals: holding D during the glide must leave the player's x
        // unchanged.
        Assert.Equal(x, Hero.position.x, 3);
        Input.SetKey("D", false);
        Assert.True(Until(() => GameObject.Find("Runner(Clone)") != null));
        Assert.False(Manager.isPlayerLocked);
        Assert.False(ChasePlayerCamera.inAction);
        Transform runner = GameObject.Find("Runner(Clone)").transform;
        // The spawned runner stands near x 10, faces left with a scale x of -1, and is already
        // aggroed.
        Assert.InRange(runner.position.x, 9.8f, 10f);
        Assert.Equal(-1f, runner.localScale.x);
        Assert.True(runner.GetComponent<AI_basic>().aggred);
        Host.Step();
        // One frame after the runner appears, the camera is back over the player to one decimal.
        Assert.Equal(x, Camera.main.transform.position.x, 1);
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void UnknownTypeFailsToLoadAndAnEntryTheQueueDoesNotPlayIsSkipped()
    {
        string head = "<?xml version=\"1.0\"?><ActionCollection xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><Actions>";
        string tail = "</Actions></ActionCollection>";
        // A collection containing one action of an unknown xsi:type fails as a whole with
        // InvalidOperationException rather than dropping that entry.
        Assert.Throws<InvalidOperationException>(() => Serializator.DeXml(new TextAsset(head + "<Action xsi:type=\"FlyAction\" />" + tail)));

        StartLevel();
        string spawn = "<Action xsi:type=\"SpawnAction\"><prefabName>Runner</prefabName><pos><x>2</x><y>0</y><z>0</z></pos><lookDir>1</lookDir></Action>";
        // Here the SpawnAction's lookDir of 1 must give a scale x of 1. In the intro the runner
        // was facing the other way.
        Manager.actionQueue.LoadAction(Serializator.DeXml(new TextAsset(head + "<Action xsi:type=\"ActivateDirectorAction\" />" + spawn + tail)));
        Host.Step(2);
        Assert.Equal(1f, GameObject.Find("Runner(Clone)").transform.localScale.x);
        Assert.Empty(Host.errors);
    }
}
