/*
 * Checks the game's rules one at a time on level 1, building test objects where the level has
 * none. Engine.Set assigns a script's field by name, which is how the test door, the finish and
 * their targets are wired. Engine.SendMessage calls a message handler directly, without going
 * through physics. Several checks lean on frame counts from the gameplay tests, such as the mine's
 * countdown of about 240 frames.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules, branches and error paths that the gameplay rests on.
/// </summary>
public class RuleTests {

    /// <summary>
    /// Builds a trigger door at 0, -2, the spot where the tests then put the character, and sets it
    /// to lead to Spawn1. An empty direction reaches the warning branch.
    /// </summary>
    static ChangeRoomController Door(string direction) {
        GameObject door = new GameObject("TestDoor");
        door.transform.position = new Vector3(0, -2, 0);
        door.AddComponent<BoxCollider2D>().isTrigger = true;
        ChangeRoomController controller = door.AddComponent<ChangeRoomController>();
        Engine.Set(controller, "DoorDirection", direction);
        Engine.Set(controller, "NextRoomSpawn", Level.Find("Spawn1"));
        return controller;
    }

    [Theory]
    [InlineData("Right", 15, 0)]
    [InlineData("Left", -15, 0)]
    [InlineData("Up", 0, 9)]
    [InlineData("Down", 0, -9)]
    public void ADoorSlidesTheCameraOneRoomItsWayAndTheCharacterOutOfTheDoor(string direction, float x, float y) {
        Level.Load();
        Door(direction);
        Level.Put(0, -2);
        Level.Play("wait 30");
        // After 30 frames the camera has moved one room: 15 across, or 9 up or down.
        Assert.Equal(new Vector3(x, y, 0), Camera.main.transform.position);

        Level.Play("wait 90");
        Vector3 moved = Level.Character.transform.position - new Vector3(0, -2, 0);
        // The character must move the camera's way and, by the dot product, far enough. For Right,
        // 15 × moved.x must exceed 0.5 × 225 / 15 = 7.5, so moved.x > 0.5; for Up, 9 × moved.y
        // must exceed 2.7, so moved.y > 0.3.
        Assert.True(moved.x * x >= 0 && moved.y * y >= 0);
        Assert.True(moved.x * x + moved.y * y > 0.5f * (x * x + y * y) / 15);
        Assert.True(Level.Character.GetComponent<CharacterMovementController>().enabled);
    }

    [Fact]
    public void ADoorWithoutDirectionWarnsAndOneStayedInWithoutEnteringThrows() {
        Level.Load();
        Door("");
        Level.Put(0, -2);
        // A door without a direction only warns when it is entered.
        Assert.Contains("Warning: Door entered with no direction", Level.Play("wait 1"));

        Level.Load();
        ChangeRoomController door = Door("Right");
        // A stay message sent with no entry before it must throw, and the engine prints that as an
        // Error line.
        Engine.SendMessage(door.gameObject, "OnTriggerStay2D", Level.Character.GetComponent<BoxCollider2D>());
        Assert.Contains("Error: Exception: No player attached to door", Level.Printed);
    }

    /// <summary>
    /// Waits in the mine's trigger until its flash shows the colour, then interacts from the left.
    /// </summary>
    static string InteractOn(string colour) {
        Level.Load();
        Level.Put(28.8f, 3);
        // Finds the last printed flash line and steps one frame at a time until it shows the
        // colour. Level.Put has already printed one flash line, so Last has one to find.
        while (!Level.Printed.TrimEnd().Split('\n').Last(l => l.Contains("flash")).Contains(colour)) {
            Level.Play("wait 1");
        }
        // Returns what the interaction and the next 300 frames print.
        return Level.Play("RightArrow", "wait 300");
    }

    [Fact]
    public void InteractingOnGreenDisarmsTheMineAndOnRedBlowsItUp() {
        // On green the mine is disarmed, with every collider off, and nobody dies.
        string printed = InteractOn("Green");
        Assert.Contains("[anim] Mine: disarm", printed);
        Assert.All(Level.Find("Mine").GetComponents<Collider2D>(), c => Assert.False(c.enabled));
        Assert.DoesNotContain("Player death", printed);

        printed = InteractOn("Red");
        // On red the boom must come first, straight from the interaction.
        Assert.StartsWith("[anim] Mine: boom", printed);
        Assert.Contains("[sound] Boom", printed);
        Assert.Contains("Player death", printed);
    }

    [Fact]
    public void LeavingAMineRefillsItsTimerButOnlyPausesTheSecondKind() {
        foreach (var (mine, y, booms) in new[] { ("Mine", 3f, false), ("MineAlt", -3f, true) }) {
            Level.Load();
            // 180 frames inside, one out, one back, then 70 more make 250 in all. That is past the
            // countdown only if leaving paused the timer rather than refilling it.
            Level.Put(28.8f, y);
            Level.Play("wait 180");
            Level.Put(28.8f, 0);
            Level.Put(28.8f, y);
            Assert.Equal(booms, Level.Play("wait 70").Contains("[anim] " + mine + ": boom"));
        }
    }

    [Fact]
    public void BumpingIntoAMineBoomsAtOnce() {
        foreach (var (mine, y) in new[] { ("Mine", 3f), ("MineAlt", -3f) }) {
            Level.Load();
            // The spot 29.2 stands beside the mine. Walking into it must set off a boom within 20
            // frames, long before its countdown would end.
            Level.Put(29.2f, y);
            Assert.Contains("[anim] " + mine + ": boom", Level.Play("D 20"));
        }
    }

    [Fact]
    public void TheSecondMineTicksOnInteractAndSpaceBringsItBack() {
        Level.Load();
        Level.Put(28.8f, -3);
        Assert.Contains("[anim] MineAlt: tick", Level.Play("wait 1", "RightArrow"));

        MineAlt1Controller mine = Level.Get<MineAlt1Controller>("MineAlt");
        // RemoveThis hides the mine, and Space must bring back its sprite and each of its
        // colliders.
        mine.RemoveThis();
        Assert.False(mine.GetComponent<SpriteRenderer>().enabled);
        Level.Play("Space");
        Assert.True(mine.GetComponent<SpriteRenderer>().enabled);
        Assert.All(mine.GetComponents<Collider2D>(), c => Assert.True(c.enabled));
    }

    [Fact]
    public void ACharacterIsKilledOnlyOnce() {
        Level.Load();
        DeathSpawnController death = Level.Character.GetComponent<DeathSpawnController>();
        death.KillPlayer();
        death.KillPlayer();
        // Two kills must give one death line and one death sound.
        Assert.Single(Level.Printed.Split('\n'), l => l.Contains("Player death"));
        Assert.Single(Level.Printed.Split('\n'), l => l.Contains("[sound] Death"));
    }

    [Fact]
    public void InteractingIgnoresObjectsNotTaggedInteractable() {
        Level.Load();
        // With the spinning laser untagged, RightArrow must leave it running at speed 1.
        Level.Find("SpinLaser").tag = "Untagged";
        Level.Put(48.2f, -3.75f);
        Level.Play("RightArrow");
        Assert.Equal(1f, Level.Get<Animator>("SpinLaser").speed);
    }

    [Fact]
    public void TheFinishShowsWholeSecondsWithTwoZeroes() {
        Level.Load();
        // The level's character is destroyed, so only the test runner meets the finish.
        Object.Destroy(Level.Character);
        Level.Play("wait 1");
        GameObject finish = new GameObject("TestFinish");
        finish.AddComponent<BoxCollider2D>().isTrigger = true;
        Text text = finish.AddComponent<Text>();
        Engine.Set(finish.AddComponent<TimeScore>(), "PopUpText", text);
        GameObject runner = new GameObject("Runner") { tag = "Player" };
        runner.AddComponent<Rigidbody2D>();
        runner.AddComponent<BoxCollider2D>();
        runner.transform.position = new Vector3(0, -3, 0);
        // A time scale of 30 makes the run last a whole second of game time, which must print with
        // two zeroes, as 1.00.
        Time.timeScale = 30;
        Level.Play("wait 2");
        runner.transform.position = Vector3.zero;
        Level.Play("wait 1");
        Assert.Equal("You did it in 0:01.00", text.text);
    }
}
