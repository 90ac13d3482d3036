using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's levels on the stand-in and plays the example's commands, keeping what they
/// print.
/// </summary>
static class Level {
    static StringWriter output;

    public static void Load(int index = 1) {
        output = new StringWriter();
        Engine.Out = output;
        Engine.Seed(1);
        Time.timeScale = 1;
        Engine.LevelBuilder = Levels.Build;
        Engine.LoadLevel(index);
        Engine.Step();
    }

    public static string Printed { get { return output.ToString(); } }

    public static GameObject Find(string name) {
        return Engine.Objects.Last(g => g.name == name);
    }

    public static GameObject Character { get { return Find("Character"); } }

    public static T Get<T>(string name) {
        return Find(name).GetComponent<T>();
    }

    /// <summary>
    /// Plays the commands as the example does and returns what they printed.
    /// </summary>
    public static string Play(params string[] commands) {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands) {
            Program.Play(command);
        }
        return output.ToString().Substring(start);
    }

    /// <summary>
    /// Sets the character down at rest, then plays a frame so that its triggers meet what is there.
    /// </summary>
    public static void Put(float x, float y) {
        Character.transform.position = new Vector3(x, y, 0);
        Character.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
        Play("wait 1");
    }
}
