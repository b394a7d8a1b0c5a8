// The start: does the engine's part and no more. It builds the scene's objects in code, holds the
// keys read from standard input, runs frames and prints what the screen would show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    public static player Player;
    public static AVgazou Pictures;
    public static Image Fade;

    public static void Build()
    {
        Engine.NewScene();
        // The fade image is made before the player so that Player.Fade can be given its object
        // just below.
        Fade = new GameObject().AddComponent<Image>();
        var body = new GameObject();
        body.transform.position = new Vector3(-5, -0.75f);
        // The Animator, SpriteRenderer and Collider2D are added before player, so GetComponent
        // finds them from the moment player is added, since AddComponent runs Awake at once.
        body.AddComponent<Animator>();
        body.AddComponent<SpriteRenderer>();
        body.AddComponent<Collider2D>();
        Player = body.AddComponent<player>();
        Player.moveSped = 0.5f;
        Player.Fade = Fade.gameObject;
        // Each slot of the array the player holds gets its own empty object, so that Screen and
        // the tests can read each slot's activeSelf.
        for (int i = 0; i < Player.Exit.Length; i++)
        {
            Player.Exit[i] = new GameObject();
        }
        // The goal exit stands on the way, before x 95.
        Player.goalExit = new GameObject { tag = "exit" };
        Player.goalExit.transform.position = new Vector3(50, -0.75f);
        Player.goalExit.AddComponent<Collider2D>();
        Player.goalBG = new GameObject();
        Pictures = new GameObject().AddComponent<AVgazou>();
        for (int i = 1; i <= 9; i++)
        {
            // The fields pos1 to pos9 are set by name through reflection; a missing field makes
            // GetField return null, and the call throws NullReferenceException.
            typeof(AVgazou).GetField("pos" + i).SetValue(Pictures, new GameObject());
            Picture(i).AddComponent<SpriteRenderer>();
        }
    }

    /// <summary>
    /// Reads back the same field that Build filled, so a number outside 1 to 9 fails the same way.
    /// </summary>
    public static GameObject Picture(int number) => (GameObject)typeof(AVgazou).GetField("pos" + number).GetValue(Pictures);

    static string Shown(GameObject o) => o.activeSelf ? "shown" : "hidden";

    public static string Screen()
    {
        // FindIndex gives -1 when no sign is active, and that is shown as "none".
        int sign = Array.FindIndex(Player.Exit, e => e.activeSelf);
        // Pictures are numbered from 1, so FirstOrDefault's 0 means none is flipped.
        int flipped = Enumerable.Range(1, 9).FirstOrDefault(i => Picture(i).GetComponent<SpriteRenderer>().flipX);
        return $"room {player.roomNumber}, x {Player.transform.position.x}, facing {(Player.GetComponent<SpriteRenderer>().flipX ? "left" : "right")}"
            + $", {(Player.GetComponent<Animator>().GetBool("Move") ? "walking" : "standing")}, sign {(sign < 0 ? "none" : sign)}"
            + $", flipped {(!Picture(1).activeSelf ? "hidden" : flipped == 0 ? "none" : flipped)}, goal exit {Shown(Player.goalExit)}"
            + $", goal bg {Shown(Player.goalBG)}, fade {(Fade.color.r > 0 ? "white" : "black")} {Math.Round(Math.Clamp(Fade.color.a, 0, 1) * 255)}"
            + (SceneManager.loaded == null ? "" : ", scene " + SceneManager.loaded);
    }

    // Holds a key (or none) that many frames, or until a scene loads.
    public static void Hold(KeyCode? key, int frames)
    {
        // The held set is replaced, not added to, so only one key is down at a time, and null
        // leaves none down.
        Input.held = key == null ? new() : new() { key.Value };
        // The loop stops as soon as a scene has been loaded, even with frames left.
        for (int i = 0; i < frames && SceneManager.loaded == null; i++)
        {
            Engine.Frame();
        }
    }

    static void Main()
    {
        Build();
        string line;
        while (SceneManager.loaded == null && (line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A negative count passes this check and runs no frames.
            if (words.Length != 2 || words[0] is not ("a" or "d" or "-") || !int.TryParse(words[1], out int frames))
            {
                Console.WriteLine("expected a key (a, d or - for none) and a count of frames, as: d 60");
                continue;
            }
            // The upper-cased word names the enum member, so "d" becomes KeyCode.D.
            Hold(words[0] == "-" ? null : Enum.Parse<KeyCode>(words[0].ToUpper()), frames);
            Console.WriteLine(Screen());
        }
    }
}
