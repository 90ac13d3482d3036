using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the editor's part: builds the menu (level 0) and the game (level 1) out of the game's
/// scripts, with their inspector fields set. Sprites and clips are blank named placeholders.
/// </summary>
public static class Levels {

    /// <summary>
    /// Any index other than 0 builds the game, not only 1.
    /// </summary>
    public static void Build(int index) {
        if (index == 0) {
            Menu();
        } else {
            Game();
        }
    }

    static void Menu() {
        Camera();
        GameObject background = Make("Background", 0, 0);
        background.AddComponent<Image>().sprite = new Sprite("MenuScreen");
        GameObject menu = Make("Menu", 0, 0, background);
        GameObject credits = Make("Credits", 0, 0, background);
        Make("BackButton", 0, -3, credits);
        // Hidden only after BackButton is made under it, so the credits screen and its button
        // start off together.
        credits.SetActive(false);
        // Each field name goes to MenuPlayButton as it stands and is followed by its value. The
        // three option buttons hang under Background, not under Menu.
        Add<MenuPlayButton>(menu, "tCredits", new Sprite("CreditsScreen"), "tMenuScreen", new Sprite("MenuScreen"),
            "MenuSoundtrack", Clip("MenuSoundtrack"), "CreditsObject", credits,
            "MenuOptions", new[] { Make("PlayButton", 0, 1, background), Make("CreditsButton", 0, 0, background), Make("QuitButton", 0, -1, background) });
    }

    static void Game() {
        Add<PlayBackgroundMusic>(Camera(), "BackgroundMusic", Clip("LevelMusic"));
        Make("SlowBar", 0, 0).AddComponent<Image>();
        Text bio = Make("CharacterText", 0, 0, Make("CharacterPopUp", 0, 0)).AddComponent<Text>();
        Text finishText = Make("FinishText", 0, 0).AddComponent<Text>();

        // Five rooms of 15 x 9 units in a row, each joined to the next by a door in a gap of the
        // wall between them.
        GameObject[] spawns = new GameObject[5];
        for (int room = 0; room < 5; room++) {
            // Room centres are 0, 15, 30, 45 and 60, and each room spans 7.5 either side. For
            // example, room 2 spans 22.5 to 37.5 and spawns at 25.
            float x = room * 15;
            spawns[room] = Make("Spawn" + room, x - 5, 0);
            // At 15.5 wide, the top and bottom walls reach 0.25 past x ± 7.5, which closes the
            // corners with the 0.5 side walls. Their inner faces are at ±4.25.
            Box(Make("Wall", x, 4.5f), 15.5f, 0.5f);
            Box(Make("Wall", x, -4.5f), 15.5f, 0.5f);
            if (room == 0) {
                // Every later room uses the previous room's right wall as its left one.
                Box(Make("Wall", -7.5f, 0), 0.5f, 9);
            }
            if (room == 4) {
                Box(Make("Wall", x + 7.5f, 0), 0.5f, 9);
            } else {
                // These cover y 1.5 to 4.5 and -4.5 to -1.5, which leaves a 3-unit gap for the
                // door.
                Box(Make("Wall", x + 7.5f, 3), 0.5f, 3);
                Box(Make("Wall", x + 7.5f, -3), 0.5f, 3);
            }
        }
        // Four doors for five rooms; door n leads to the spawn of room n + 1.
        for (int room = 0; room < 4; room++) {
            GameObject door = Make("Door" + room, room * 15 + 7.5f, 0);
            // A trigger, so it does not stop the character. In room 0 the solid DoorLock does
            // that.
            Box(door, 0.4f, 3, true);
            Add<ChangeRoomController>(door, "DoorDirection", "Right", "NextRoomSpawn", spawns[room + 1]);
        }

        // Room 0: a button that unlocks the door, and a switch that turns the controls round.
        GameObject doorLock = Make("DoorLock", 7.1f, 0);
        // Spans x 6.95 to 7.25, just inside the first door's gap.
        Box(doorLock, 0.3f, 3);
        GameObject doorSprite = Make("DoorSprite", 7.5f, 0);
        doorSprite.AddComponent<SpriteRenderer>().sprite = new Sprite("DoorLocked");
        Add<DoorResetOnDeath>(doorSprite, "LockCollider", doorLock);
        GameObject button = Make("Button", 4, 4, null, "Interactable");
        Box(button, 0.6f, 0.5f);
        button.AddComponent<SpriteRenderer>().sprite = new Sprite("Button");
        Add<ButtonController>(button, "DoorLockCollider", doorLock, "DoorObject", doorSprite,
            "DoorUnlockedSprite", new Sprite("DoorUnlocked"), "PressedSprite", new Sprite("ButtonPressed"), "UnlockDoor", Clip("UnlockDoor"));
        GameObject directionSwitch = Make("DirectionSwitch", -3, -3);
        Box(directionSwitch, 0.8f, 0.8f, true);
        // Up and down swap places, and so do left and right.
        Add<DirectionSwitch>(directionSwitch, "NewMoveUp", KeyCode.S, "NewMoveDown", KeyCode.W,
            "NewMoveLeft", KeyCode.D, "NewMoveRight", KeyCode.A, "SwitchDirection", Clip("SwitchDirection"));

        // Room 1: hazards that kill on touch, off the middle of the room.
        GameObject blade = Make("Blade", 13, 3);
        Box(blade, 0.6f, 0.6f, true);
        blade.AddComponent<BladeCollision>();
        GameObject explosive = Make("ExplosiveButton", 15, -3);
        Box(explosive, 0.6f, 0.6f, true);
        explosive.AddComponent<ExplosiveButton>();
        GameObject trapdoor = Make("Trapdoor", 18, 3);
        Box(trapdoor, 0.8f, 0.8f, true);
        trapdoor.AddComponent<Animator>();
        trapdoor.AddComponent<TrapdoorCollider>();

        // Room 2: a mine of each kind above and below the way through.
        Mine<MineController>("Mine", 30, 3, "beep1", Clip("Beep1"), "beep2", Clip("Beep2"), "aBoom", Clip("Boom"))
            .AddEvent("disarm", "RemoveThis", 0.5f);
        Mine<MineAlt1Controller>("MineAlt", 30, -3);

        // Room 3: a laser whose beam crosses the whole room, and a spinning one whose beam ends at a
        // pillar below the way through.
        GameObject laser = Laser<LasorController>("Laser", 44);
        GameObject particles = Make("LaserParticles", 44, -3.8f, laser);
        Engine.Set(laser.GetComponent<LasorController>(), "particles", particles.AddComponent<ParticleSystem>());
        Laser<LasorAlt1Controller>("SpinLaser", 49);
        Box(Make("Pillar", 49, -2), 1, 0.4f);

        // Room 4: the finish.
        GameObject finish = Make("Finish", 63, 0);
        Box(finish, 1, 3, true);
        Add<TimeScore>(finish, "PopUpText", finishText);

        // Built once as a prefab; the live character is a copy placed at the first spawn.
        GameObject prefab = Engine.MakePrefab(Character(bio, spawns[0]));
        GameObject character = (GameObject)Object.Instantiate(prefab, spawns[0].transform.position, Quaternion.identity);
        // Named so that lookups by "Character" find the copy.
        character.name = "Character";
        // In Character() this field names the object being built. Here the copy points at the
        // prefab instead.
        character.GetComponent<DeathSpawnController>().PlayerObject = prefab;
    }

    /// <summary>
    /// The character's prefab: base scale 6, four interaction zones with their indicators, and a
    /// splat that is left behind on death.
    /// </summary>
    static GameObject Character(Text bio, GameObject spawn) {
        GameObject character = Make("Character", 0, 0, null, "Player");
        character.AddComponent<SpriteRenderer>().sprite = new Sprite("Character");
        character.AddComponent<Rigidbody2D>().drag = 3;
        // At the final scale of 6 this box is 0.6 across, so its half height is 0.3, as the tests
        // assume before the size mod.
        Box(character, 0.1f, 0.1f);
        character.AddComponent<Animator>().AddEvent("Die", "SpawnNewCharacter", 1);
        // Reads each list from a Data folder beside the program, so a missing file throws while
        // the character is built. The FileLocation fields receive the text, not a path.
        TextAsset List(string file) => new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Data", file)));
        Add<CharacterRandomiser>(character, "UICharacterDescription", bio, "BoysFileLocation", List("Boys.txt"),
            "GirlsFileLocation", List("Girls.txt"), "LastFileLocation", List("Last.txt"),
            "OriginFileLocation", List("Origin.txt"), "BloodFileLocation", List("Blood.txt"));
        character.AddComponent<CharacterMovementController>();
        CharacterInteractionController interaction = character.AddComponent<CharacterInteractionController>();
        // A 0.1 offset becomes 0.6 at scale 6, so each 0.6-wide zone runs from 0.3 to 0.9 out,
        // just beyond the body's edge.
        foreach (var (side, x, y) in new[] { ("Left", -0.1f, 0f), ("Right", 0.1f, 0f), ("Top", 0f, 0.1f), ("Bottom", 0f, -0.1f) }) {
            GameObject zone = Make(side + "Zone", x, y, character);
            // The field names are built from the side (LeftCollider, LeftIndicator), so the side
            // strings must match them.
            Engine.Set(interaction, side + "Collider", Box(zone, 0.1f, 0.1f, true));
            Add<InteractionTriggerController>(zone, "mColliderDirection", side, "interactionController", interaction);
            GameObject indicator = Make(side + "Indicator", x, y, zone);
            Engine.Set(interaction, side + "Indicator", indicator.AddComponent<SpriteRenderer>());
            indicator.AddComponent<BasicIndicatorScripts>();
        }
        GameObject splat = Make("Splat", 0, 0, character);
        splat.AddComponent<SpriteRenderer>().sprite = new Sprite("Splat");
        splat.AddComponent<SplatterController>();
        Add<DeathSpawnController>(character, "SpawnPoint", spawn, "PlayerObject", character,
            "splat", splat.AddComponent<Animator>(), "DeathSFX", Clip("Death"));
        // Set last, so the zones and indicators above are placed in unscaled units and then scale
        // with the character.
        character.transform.localScale = new Vector3(6, 6, 1);
        return character;
    }

    /// <summary>
    /// A mine gets a sprite of its own name, a small solid box, a larger trigger and three
    /// animation events.
    /// </summary>
    static Animator Mine<T>(string name, float x, float y, params object[] fields) where T : Component, new() {
        GameObject mine = Make(name, x, y, null, "Interactable");
        mine.AddComponent<SpriteRenderer>().sprite = new Sprite(name);
        Box(mine, 0.5f, 0.5f);
        // The trigger reaches 1.2 out from the centre, against 0.25 for the solid box, so the
        // character enters it before touching the mine.
        Box(mine, 2.4f, 2.4f, true);
        Animator animator = mine.AddComponent<Animator>();
        animator.AddEvent("boom", "RemoveThis", 0.5f);
        animator.AddEvent("flashRed", "StartRandomColourAnimation", 0.5f);
        animator.AddEvent("flashGreen", "StartRandomColourAnimation", 0.5f);
        Add<T>(mine, fields);
        return animator;
    }

    /// <summary>
    /// A laser on the floor of room 3, shooting up from an emission point inside its body.
    /// </summary>
    static GameObject Laser<T>(string name, float x) where T : Component, new() {
        // At y -4 the 0.5 box spans -4.25 to -3.75 and rests on the floor's inner face. The
        // emission point at -3.8 lies inside it.
        GameObject laser = Make(name, x, -4, null, "Interactable");
        Box(laser, 0.5f, 0.5f);
        laser.AddComponent<Animator>();
        GameObject beam = Make(name + "Beam", x, -3.75f, laser);
        beam.AddComponent<SpriteRenderer>().sprite = new Sprite("Beam");
        Add<T>(laser, "beam", beam, "emmisionPoint", Make(name + "Emission", x, -3.8f, laser).transform);
        return laser;
    }

    static GameObject Camera() {
        // The MainCamera tag lets Camera.main find it.
        GameObject camera = Make("Main Camera", 0, 0, null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioController>();
        return camera;
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged") {
        GameObject made = new GameObject(name) { tag = tag };
        // The position is set after parenting and is in world space.
        made.transform.parent = parent ? parent.transform : null;
        made.transform.position = new Vector3(x, y, 0);
        return made;
    }

    static BoxCollider2D Box(GameObject owner, float width, float height, bool trigger = false) {
        BoxCollider2D box = owner.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    static AudioClip Clip(string name) {
        return new AudioClip(name, 0.5f);
    }

    /// <summary>
    /// Adds the component and sets its inspector fields from name and value pairs.
    /// </summary>
    static T Add<T>(GameObject owner, params object[] fields) where T : Component, new() {
        T added = owner.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) {
            Engine.Set(added, (string)fields[i], fields[i + 1]);
        }
        return added;
    }
}
