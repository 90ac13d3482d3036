/*
 * Plays the example's levels through Level and checks each player action by what it prints and by
 * the state of named objects afterwards. Each test starts from Level.Load, which clears the
 * output, seeds the engine with 1 and loads level 1 unless told otherwise. Input then goes through
 * Level.Play commands such as "D", "D 60", "wait 230" and "click Credits". Level.Put drops the
 * character at rest on a spot and plays one frame. Frame counts read as 60 a second: the
 * four-second pop-up is still up after 230 frames and gone after 250.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing a player does in the game, played from the example's levels.
/// </summary>
public class GameplayTests {

    /// <summary>
    /// Reads the speed and size modifiers printed when a character is generated. Regex.Match takes
    /// the first match, so after Level.Load clears the output this is the first character's pair,
    /// even if later characters have printed theirs.
    /// </summary>
    static (float speed, float size) Mods() {
        Match m = Regex.Match(Level.Printed, @"Speed Mod: ([\d.]+) \|\| Size Mod: ([\d.]+)");
        return (float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value));
    }

    [Fact]
    public void MenuPlaysMusicShowsCreditsAndStartsTheLevel() {
        // Level 0 is the menu, and its music must loop on the camera's AudioSource.
        Level.Load(0);
        Assert.Contains("[music] MenuSoundtrack", Level.Printed);
        Assert.True(Level.Get<AudioSource>("Main Camera").loop);
        string[] options = { "PlayButton", "CreditsButton", "QuitButton" };

        // Credits swaps the background sprite, hides all three menu buttons and shows the credits;
        // Back undoes each of these.
        Level.Play("click Credits");
        Assert.Equal("CreditsScreen", Level.Get<Image>("Background").sprite.name);
        Assert.All(options, o => Assert.False(Level.Find(o).activeSelf));
        Assert.True(Level.Find("Credits").activeSelf);

        Level.Play("click Back");
        Assert.Equal("MenuScreen", Level.Get<Image>("Background").sprite.name);
        Assert.All(options, o => Assert.True(Level.Find(o).activeSelf));
        Assert.False(Level.Find("Credits").activeSelf);

        // Play must load a level that has a character in it.
        Level.Play("click Play");
        Assert.NotNull(GameObject.Find("Character"));
    }

    [Fact]
    public void ANewCharacterIsDrawnAndShownForFourSeconds() {
        Level.Load();
        // Each data file is split on '\n', one entry per line, so a printed field passes only if
        // it equals a whole line of the file it was drawn from.
        string[] List(string file) => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)).Split('\n');
        // The first name comes from Boys.txt or Girls.txt according to the printed gender, and the
        // age must lie in 18..49.
        Match m = Regex.Match(Level.Printed, @"Character generated: (\w+), (\w+), ([MF]), (\d+), (\w+), (\S+)");
        Assert.Contains(m.Groups[1].Value, List(m.Groups[3].Value == "M" ? "Boys.txt" : "Girls.txt"));
        Assert.Contains(m.Groups[2].Value, List("Last.txt"));
        Assert.InRange(int.Parse(m.Groups[4].Value), 18, 49);
        Assert.Contains(m.Groups[5].Value, List("Origin.txt"));
        Assert.Contains(m.Groups[6].Value, List("Blood.txt"));
        string nl = Environment.NewLine;
        // The card reads last name, a comma and first name, then a blank line, then one labelled
        // field per line. {6} is the platform newline, so with fields First, Last, F the card
        // begins "Last, First", two newlines, then "Gender:   F".
        Assert.Equal(string.Format("{1}, {0}{6}{6}Gender:   {2}{6}Age:   {3}{6}Origin:   {4}{6}Blood:   {5}", m.Groups[1], m.Groups[2], m.Groups[3], m.Groups[4], m.Groups[5], m.Groups[6], nl),
            Level.Get<Text>("CharacterText").text);
        var (speed, size) = Mods();
        // These are the bounds of the random modifiers: speed 0.84..1.15 and size 0.9..1.5.
        Assert.InRange(speed, 0.84f, 1.15f);
        Assert.InRange(size, 0.9f, 1.5f);

        // At 60 frames a second, 230 frames fall short of four seconds and the further 20 take it
        // past, so the pop-up must close between them.
        Level.Play("wait 230");
        Assert.True(Level.Find("CharacterPopUp").activeSelf);
        Level.Play("wait 20");
        Assert.False(Level.Find("CharacterPopUp").activeSelf);
    }

    [Fact]
    public void WalkingIsHeldToTheCharactersSpeedAndStoppedByWalls() {
        Level.Load();
        var (speed, size) = Mods();
        // The character is drawn 6 units wide times the size modifier, so a size of 1.2 gives 7.2.
        Assert.Equal(6 * size, Level.Character.transform.localScale.x, 3);
        Rigidbody2D body = Level.Character.GetComponent<Rigidbody2D>();
        float fastest = 0;
        // While D is held for 120 frames, the highest velocity seen must reach 2 × speed and
        // overshoot it by at most 10/60 plus 0.01. For speed 1 that puts it in 2..2.18.
        for (int i = 0; i < 120; i++) {
            Level.Play("D");
            fastest = Math.Max(fastest, body.velocity.x);
        }
        Assert.InRange(fastest, 2 * speed, 2 * speed + 10f / 60 + 0.01f);
        // The character starts at x = -5, as the reset test shows, so this proves it walked right.
        Assert.True(Level.Character.transform.position.x > -3);

        // After S for 300 frames, the character's lower edge (y less 0.3 × size) must end between
        // -4.25 and -4.1.
        Level.Play("S 300");
        Assert.InRange(Level.Character.transform.position.y - 0.3f * size, -4.25f, -4.1f);
    }

    [Fact]
    public void ShiftSlowsTimeWhileTheMeterLasts() {
        Level.Load();
        Image bar = Level.Get<Image>("SlowBar");
        // 30 frames of Shift halve the time scale and use about half the meter.
        Level.Play("LeftShift 30");
        Assert.Equal(0.5f, Time.timeScale);
        Assert.InRange(bar.fillAmount, 0.4f, 0.6f);

        // 40 more frames empty the meter, which must end the slow-down and put the time scale back
        // to 1.
        Level.Play("LeftShift 40");
        Assert.Equal(1f, Time.timeScale);
        float empty = bar.fillAmount;
        Assert.InRange(empty, -0.1f, 0.1f);

        // Left alone for 60 frames, the meter refills by about half, which is half the rate at
        // which it drained.
        Level.Play("wait 60");
        Assert.InRange(bar.fillAmount - empty, 0.45f, 0.55f);
    }

    [Fact]
    public void AnArrowKeyInteractsOnThatSideAndLightsItsIndicator() {
        Level.Load();
        Animator spinner = Level.Get<Animator>("SpinLaser");
        Renderer right = Level.Get<Renderer>("RightIndicator");
        Assert.Equal(0f, right.material.color.a);
        // The spot 48.2, -3.75 puts the spinning laser on the character's right.
        Level.Put(48.2f, -3.75f);

        // LeftArrow interacts on the left, so the laser keeps spinning. RightArrow pauses it and
        // lights the right indicator for one frame only.
        Level.Play("LeftArrow");
        Assert.Equal(1f, spinner.speed);
        Level.Play("RightArrow");
        Assert.Equal(0f, spinner.speed);
        Assert.Equal(1f, right.material.color.a);
        Level.Play("wait 1");
        Assert.Equal(0f, right.material.color.a);

        // A dead character can no longer interact; otherwise this second RightArrow would resume
        // the laser, as the spinning laser test shows.
        Level.Character.GetComponent<DeathSpawnController>().KillPlayer();
        Level.Play("RightArrow");
        Assert.Equal(0f, spinner.speed);
    }

    [Fact]
    public void AButtonUnlocksItsDoor() {
        Level.Load();
        // The spot 4, 3.3 stands the character at the button, which UpArrow presses.
        Level.Put(4, 3.3f);
        string printed = Level.Play("UpArrow");
        Assert.Contains("[sound] UnlockDoor", printed);
        Assert.Equal("ButtonPressed", Level.Get<SpriteRenderer>("Button").sprite.name);
        Assert.Equal("DoorUnlocked", Level.Get<SpriteRenderer>("DoorSprite").sprite.name);
        Assert.False(Level.Find("DoorLock").activeSelf);

        // Walking right from 6, 0 through the unlocked door must bring the camera to the next room
        // at x = 15.
        Level.Put(6, 0);
        Level.Play("D 60", "wait 120");
        Assert.Equal(15, Camera.main.transform.position.x);
    }

    [Fact]
    public void ADoorSlidesTheCameraThenTheCharacterIntoTheNextRoom() {
        Level.Load();
        CharacterMovementController movement = Level.Character.GetComponent<CharacterMovementController>();
        // moveUp is set to S first, so the test can show that the door puts W back.
        movement.moveUp = KeyCode.S;
        Camera.main.transform.position = new Vector3(15, 0, 0);
        Level.Put(21.5f, 0);
        Level.Play("D 30");
        // The movement controller stays off while the door moves the character.
        Assert.False(movement.enabled);
        Assert.Equal(KeyCode.W, movement.moveUp);

        // The camera slides one room, 15 units, from 15 to 30. The character's left edge must end
        // at 22.7 or beyond, and the spawn point becomes Spawn2.
        Level.Play("wait 120");
        Assert.Equal(new Vector3(30, 0, 0), Camera.main.transform.position);
        Assert.True(Level.Character.transform.position.x - 0.3f * Mods().size >= 22.7f);
        Assert.True(movement.enabled);
        Assert.Same(Level.Find("Spawn2"), Level.Character.GetComponent<DeathSpawnController>().SpawnPoint);
    }

    [Fact]
    public void ASwitchTurnsTheControlsRound() {
        Level.Load();
        // The spot -3, -2.5 is on a switch; after it, D must move the character left by more than
        // 0.3.
        Level.Put(-3, -2.5f);
        Assert.Contains("[sound] SwitchDirection", Level.Printed);
        float x = Level.Character.transform.position.x;
        Level.Play("D 30");
        Assert.True(Level.Character.transform.position.x < x - 0.3f);
    }

    [Fact]
    public void BladesExplosiveButtonsAndTrapdoorsKillOnTouch() {
        // Each hazard is tried at its own position, in a fresh level.
        foreach (var (hazard, x, y) in new[] { ("Blade", 13f, 3f), ("ExplosiveButton", 15f, -3f), ("Trapdoor", 18f, 3f) }) {
            Level.Load();
            Level.Character.GetComponent<Rigidbody2D>().velocity = new Vector2(1, 1);
            Level.Character.transform.position = new Vector3(x, y, 0);
            Assert.Contains("Player death", Level.Play("wait 1"));
            // After dying, the character must stay where it fell for 30 frames.
            Vector3 fell = Level.Character.transform.position;
            Level.Play("wait 30");
            Assert.Equal(fell, Level.Character.transform.position);
            if (hazard == "Trapdoor") {
                Assert.Contains("[anim] Trapdoor: Kill", Level.Printed);
            }
        }
    }

    [Fact]
    public void AMineCountsDownFromEntryAndKills() {
        Level.Load();
        Level.Put(28.8f, 3);
        // Entering the mine's trigger starts the flash and the beep at once.
        Assert.Matches(@"\[anim\] Mine: flash(Red|Green)\s+\[sound\] Beep[12]", Level.Printed);
        // There is no boom by 230 frames but there is one by 250, so the countdown runs about four
        // seconds from entry.
        string printed = Level.Play("wait 230");
        Assert.DoesNotContain("boom", printed);
        printed = Level.Play("wait 20");
        Assert.Contains("[anim] Mine: boom", printed);
        Assert.Contains("[sound] Boom", printed);
        Assert.Contains("Player death", printed);

        // 90 frames is past the 62 after which the reset test sees a new character, so the level
        // has been reset and standing on the mine again must not kill at once.
        Level.Play("wait 90");
        Level.Put(28.8f, 3);
        Assert.DoesNotContain("Player death", Level.Play("wait 2"));
    }

    [Fact]
    public void TheSecondMineCountsDownAndKills() {
        Level.Load();
        Level.Put(28.8f, -3);
        Assert.Matches(@"\[anim\] MineAlt: flash(Red|Green)", Level.Printed);
        // The second mine must also go off within 250 frames of entry.
        string printed = Level.Play("wait 250");
        Assert.Contains("[anim] MineAlt: boom", printed);
        Assert.Contains("Player death", printed);

        Level.Play("wait 90");
        Level.Put(28.8f, -3);
        Assert.DoesNotContain("Player death", Level.Play("wait 2"));
    }

    [Fact]
    public void ALaserBeamReachesWhatItHitsKillsAndStops() {
        Level.Load();
        Transform beam = Level.Find("LaserBeam").transform;
        // Both expected lengths read as a distance times 0.4, less 0.01. The distance is 8.05 with
        // nothing in the way, and bottom + 3.8 with the character in the beam, which is the height
        // of its lower edge above y = -3.8.
        Assert.Equal(8.05f * 0.4f - 0.01f, beam.localScale.y, 3);

        Level.Put(43.3f, -3.75f);
        // Interacting from 43.3, -3.75 stops the laser's animation and particles and shrinks the
        // beam to nothing.
        string printed = Level.Play("RightArrow", "wait 1");
        Assert.Contains("[anim] Laser: stop", printed);
        Assert.Contains("[particles] LaserParticles: stop", printed);
        Assert.Equal(Vector3.zero, beam.localScale);

        Level.Load();
        Level.Put(44, 0);
        float bottom = Level.Character.transform.position.y - 0.3f * Mods().size;
        Assert.Equal((bottom + 3.8f) * 0.4f - 0.01f, Level.Find("LaserBeam").transform.localScale.y, 2);
        Assert.Contains("Player death", Level.Printed);
    }

    [Fact]
    public void ASpinningLaserKillsAndPausesOnInteract() {
        Level.Load();
        // By the same rule, the spinning beam's resting length is 1.6.
        Assert.Equal(1.6f * 0.4f - 0.01f, Level.Find("SpinLaserBeam").transform.localScale.y, 3);
        Level.Put(48.2f, -3.75f);
        // A second interaction resumes the spin.
        Level.Play("RightArrow", "wait 1", "RightArrow");
        Assert.Equal(1f, Level.Get<Animator>("SpinLaser").speed);

        Level.Put(49, -3);
        Assert.Contains("Player death", Level.Printed);
    }

    [Fact]
    public void ADeathLeavesTheBodyBringsTheNextCharacterAndResetsTheLevel() {
        Level.Load();
        // The button, laser and second mine are changed first, so the test can see the reset after
        // death undo each of them.
        Level.Get<ButtonController>("Button").Interact();
        Level.Get<LasorController>("Laser").Interact();
        Level.Get<MineAlt1Controller>("MineAlt").RemoveThis();
        // The spot 13, 3 is where the blade is.
        Level.Put(13, 3);
        string printed = Level.Printed;
        foreach (string line in new[] { "[anim] Splat: splat", "[anim] Character: Die", "[sound] Death", "Player death" }) {
            Assert.Contains(line, printed);
        }
        string bio = Level.Get<Text>("CharacterText").text;

        // Within 62 frames the next character is made. The dead body stays near x = 13, with the
        // unparented splat under it and no scripts. The new character is back at spawn, tinted and
        // with a new bio, and the door lock, the full laser beam and the mine all return.
        printed = Level.Play("wait 62");
        Assert.Contains("New character", printed);
        GameObject body = Level.Find("DeadCharacter");
        Assert.Equal(13, body.transform.position.x, 1);
        GameObject splat = Engine.Objects.Single(g => g.name == "Splat" && g.transform.parent == null);
        Assert.Equal(body.transform.position.x, splat.transform.position.x, 3);
        Assert.Empty(body.GetComponents<MonoBehaviour>());
        Assert.Equal(new Vector3(-5, 0, 0), Level.Character.transform.position);
        Assert.NotEqual(Color.white, Level.Character.GetComponent<SpriteRenderer>().color);
        Assert.NotEqual(bio, Level.Get<Text>("CharacterText").text);
        Assert.True(Level.Find("DoorLock").activeSelf);
        Assert.True(Level.Find("LaserBeam").transform.localScale.y > 3);
        Assert.True(Level.Get<SpriteRenderer>("MineAlt").enabled);
    }

    [Fact]
    public void TheFinishShowsTheTime() {
        Level.Load();
        // 150 frames plus the frame Load plays and the one Put plays make 152, about 2.53 seconds,
        // so the time must print as 0:02.5 followed by one more digit.
        Level.Play("wait 150");
        Level.Put(63, 0);
        Assert.Matches(@"^You did it in 0:02\.5\d$", Level.Get<Text>("FinishText").text);
    }

    [Fact]
    public void MusicLoopsAndEachEffectHasItsOwnSource() {
        Level.Load();
        Assert.Contains("[music] LevelMusic", Level.Printed);
        AudioController audio = Level.Get<AudioController>("Main Camera");
        // Each effect gets its own source beside the music's, so three play together. 32 frames
        // outlast the half-second clips, after which only the looping music source remains.
        audio.PlaySoundEffect(new AudioClip("One", 0.5f));
        audio.PlaySoundEffect(new AudioClip("Two", 0.5f));
        Assert.Equal(3, Level.Find("Main Camera").GetComponents<AudioSource>().Count(s => s.isPlaying));

        Level.Play("wait 32");
        AudioSource music = Assert.Single(Level.Find("Main Camera").GetComponents<AudioSource>());
        Assert.True(music.loop && music.isPlaying);
    }
}
