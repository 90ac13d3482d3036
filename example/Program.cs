using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: opens the menu, as the engine opens build index 0, and plays each line of standard
/// input as a command.
/// </summary>
public static class Program {

    public static void Main() {
        Engine.LevelBuilder = Levels.Build;
        Engine.LoadLevel(0);
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null) {
            Play(line);
        }
    }

    /// <summary>
    /// "D 60" holds D for 60 frames, "LeftShift D 30" holds both, "RightArrow" holds it for one
    /// frame, "wait 120" passes frames with no key; "click NAME" presses a menu button; "show NAME"
    /// prints what a person sees of that object.
    /// </summary>
    public static void Play(string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) {
            return;
        }
        if (words[0] == "click" && words.Length == 2) {
            Click(words[1]);
        } else if (words[0] == "show" && words.Length > 1) {
            Show(string.Join(" ", words.Skip(1)));
        } else {
            bool counted = int.TryParse(words.Last(), out int frames);
            var names = words.Take(counted ? words.Length - 1 : words.Length).Where(w => w != "wait").ToArray();
            KeyCode[] keys = new KeyCode[names.Length];
            for (int i = 0; i < names.Length; i++) {
                if (!Enum.TryParse(names[i], out keys[i])) {
                    Engine.Out.WriteLine("Unknown key or command: " + names[i]);
                    return;
                }
            }
            for (int i = 0; i < (counted ? frames : 1); i++) {
                Engine.Step(keys);
            }
        }
    }

    /// <summary>
    /// Presses a menu button, as the UI's button calls MenuPlayButton, then plays the frame.
    /// </summary>
    static void Click(string button) {
        GameObject shown = GameObject.Find(button + "Button");
        MenuPlayButton menu = UnityEngine.Object.FindObjectsOfType(typeof(MenuPlayButton)).FirstOrDefault() as MenuPlayButton;
        if (shown == null || menu == null) {
            Engine.Out.WriteLine("No " + button + " button is shown");
            return;
        }
        if (button == "Play") {
            menu.ChangeScenePlay();
        } else if (button == "Credits") {
            menu.ChangeSceneCredits();
        } else if (button == "Back") {
            menu.ChangeSceneCredToMenu();
        }
        Engine.Step();
    }

    static void Show(string name) {
        GameObject shown = Engine.Objects.LastOrDefault(g => g.name == name);
        if (shown == null) {
            Engine.Out.WriteLine("Nothing is named " + name);
            return;
        }
        string line = string.Format("{0}: {1}, position {2}, scale {3}", name, shown.activeInHierarchy ? "active" : "inactive",
            shown.transform.position, shown.transform.localScale);
        SpriteRenderer sprite = shown.GetComponent<SpriteRenderer>();
        if (sprite != null) {
            line += string.Format(", sprite {0}, colour ({1:0.00}, {2:0.00}, {3:0.00}), alpha {4:0.##}{5}", sprite.sprite ? sprite.sprite.name : "none",
                sprite.color.r, sprite.color.g, sprite.color.b, sprite.material.color.a, sprite.enabled ? "" : ", hidden");
        }
        Image image = shown.GetComponent<Image>();
        if (image != null) {
            line += string.Format(", sprite {0}, fill {1:0.00}", image.sprite ? image.sprite.name : "none", image.fillAmount);
        }
        Text text = shown.GetComponent<Text>();
        if (text != null) {
            line += string.Format(", text \"{0}\"", (text.text ?? "").Replace(Environment.NewLine, " / "));
        }
        Animator animator = shown.GetComponent<Animator>();
        if (animator != null) {
            line += string.Format(", animator speed {0}", animator.speed);
        }
        Engine.Out.WriteLine(line + string.Format(", time scale {0}", Time.timeScale));
    }
}
