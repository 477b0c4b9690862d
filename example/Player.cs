/*
 * Drives the game from the console. Each input line becomes a tap, a steering press, a contact or
 * a wait; then frames run and only what changed on screen is printed. Main calls Start once, then
 * Do for each line, until Application.Quit sets Engine.quit, input ends or "quit" is typed. Step
 * compares a one-line description of each active object with the lines kept in shown from the
 * previous Step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The console player: runs the scenes a frame at a time and takes one command a line as a player's taps.
/// </summary>
public class Player
{
    static readonly string[] steering = { "left", "right" };
    /// <summary>
    /// Lines last printed, keyed by object, plus a status line keyed by this Player. Step replaces
    /// the whole dictionary each call.
    /// </summary>
    Dictionary<object, string> shown = new Dictionary<object, string>();

    public static void Main()
    {
        var player = new Player();
        player.Start();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            player.Do(line);
        }
    }

    /// <summary>
    /// Registers the two scenes and opens the menu.
    /// </summary>
    public void Start()
    {
        // LoadScene only records index 0. The Menu builder runs at the end of Step's frame, and
        // Step then runs a second frame before printing.
        Engine.scenes[0] = Scenes.Menu;
        Engine.scenes[1] = Scenes.Game;
        SceneManager.LoadScene(0);
        Step();
    }

    /// <summary>
    /// One command: click, hold or release NAME; trigger or hit TAG; wait SECONDS. Then a frame and the screen.
    /// </summary>
    public void Do(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // Any line that is not exactly two words falls through to the usage text.
            switch (words.Length == 2 ? words[0] : "")
            {
                case "click":
                    // A button on a hidden panel is not found, so it is reported as not on the
                    // screen instead of being clicked.
                    var button = Visible<Button>(words[1]);
                    if (button?.interactable == true) button.onClick.Invoke();
                    else Console.WriteLine(words[1] + (button == null ? " is not on the screen" : " is locked"));
                    break;
                case "hold":
                case "release":
                    int side = Array.IndexOf(steering, words[1]);
                    var steer = Engine.objects.Select(o => o.GetComponent<rotator>()).FirstOrDefault(r => r != null);
                    // Steering needs a known side, a rotator in the scene and the matching visible
                    // button, which only the game canvas has.
                    if (side < 0 || steer == null || Visible<Button>(words[1]) == null) Console.WriteLine(words[1] + " is not on the screen");
                    else if (words[0] == "hold") steer.down(side);
                    else steer.up(side);
                    break;
                case "trigger":
                case "hit":
                    var bike = GameObject.FindGameObjectWithTag("Player");
                    if (bike == null)
                    {
                        Console.WriteLine("no bike on the screen");
                        break;
                    }
                    // The object is tagged with its own name, so "trigger coins" hands the bike an
                    // object tagged coins.
                    var thing = new GameObject(words[1]) { tag = words[1] };
                    if (words[0] == "trigger")
                    {
                        if (words[1] == "coins") thing.AddComponent<coin>();
                        Engine.Trigger(bike, thing);
                    }
                    else
                    {
                        thing.AddComponent<Rigidbody>().isKinematic = true;
                        Engine.Collide(bike, thing);
                    }
                    break;
                case "wait":
                    // Sixty frames make a second, and one frame is left for Step below. So "wait
                    // 2" runs 119 frames here and 120 in all, and "wait 0" runs only Step's frame.
                    // The invariant culture makes "0.5" parse the same on any locale.
                    for (int frames = (int)(float.Parse(words[1], CultureInfo.InvariantCulture) * 60); frames > 1; frames--)
                    {
                        Engine.Frame();
                    }
                    break;
                default:
                    Console.WriteLine("commands: click NAME, hold NAME, release NAME, trigger TAG, hit TAG, wait SECONDS, quit");
                    break;
            }
            Step();
        }
        catch (Exception e)
        {
            // A failing command, such as an unparsable wait, is printed and the loop goes on. No
            // frame runs for it.
            Console.WriteLine("error: " + e);
        }
    }

    static T Visible<T>(string name) where T : Component
    {
        return Engine.objects.Where(o => o.name == name && o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>
    /// Runs a frame (two when a scene was loaded, so that its scripts have started), then prints what changed.
    /// </summary>
    void Step()
    {
        // After a scene is built, the extra frame runs that scene's Awake, Start and first Update
        // before anything is printed.
        if (Engine.Frame()) Engine.Frame();
        var now = new Dictionary<object, string>();
        foreach (var o in Engine.objects.Where(o => o.activeInHierarchy))
        {
            string line = Line(o);
            if (line != null) now[o] = line;
        }
        now[this] = $"time scale {Time.timeScale:0.##}, volume {AudioListener.volume:0.##}, coins {PlayerPrefs.GetInt("coins")}";
        foreach (var p in now.Where(p => !shown.TryGetValue(p.Key, out string old) || old != p.Value))
        {
            Console.WriteLine(p.Value);
        }
        // The Unity-style != treats destroyed objects as null. So only objects that are still
        // alive but inactive or no longer described are reported hidden.
        foreach (var o in shown.Keys.OfType<GameObject>().Where(o => !now.ContainsKey(o) && o != null))
        {
            Console.WriteLine(o.name + " hidden");
        }
        shown = now;
    }

    /// <summary>
    /// The first component found decides the line, in this order: text, button, image, playing
    /// animator, then position. An object with no renderer at the origin gives null and is never
    /// printed.
    /// </summary>
    static string Line(GameObject o)
    {
        var text = o.GetComponent<Text>();
        var image = o.GetComponent<Image>();
        var button = o.GetComponent<Button>();
        var animator = o.GetComponent<Animator>();
        var renderer = o.GetComponent<Renderer>();
        var position = o.transform.position;
        if (text != null) return o.name + ": " + text.text;
        if (button != null) return "[" + o.name + "]" + Picture(image.sprite) + (button.interactable ? "" : " locked");
        if (image != null) return o.name + ":" + Picture(image.sprite);
        if (animator?.state != null) return o.name + " plays " + animator.state;
        if (renderer == null && position.Equals(default(Vector3))) return null;
        var offset = renderer?.material.mainTextureOffset ?? default;
        return o.name + " at " + position + (offset.Equals(default(Vector2)) ? "" : ", texture offset " + offset);
    }

    static string Picture(Sprite sprite)
    {
        if (sprite == null) return "";
        return " " + (sprite.texture != null ? $"picture {sprite.texture.width}x{sprite.texture.height}" : sprite.name);
    }
}
