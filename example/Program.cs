// The host's part: starts the game at a scene, reads typed input one line at a time and prints what
// the screen would show. A line holds any of: left right up down jump submit, for a number of frames
// (1 if none); "lives" ticks LivesFunctions.clickToDisplayLives; "look" lists what is on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Title Screen");
        for (var line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            Run(line);
        }
    }

    // A level has a character only once one is picked, so a start past the character select screen
    // first picks Sonic there, as a player would.
    public static void Start(string scene)
    {
        Scenes.Register();
        if (scene != "Title Screen" && scene != "Character Select Screen")
        {
            Engine.LoadScene("Character Select Screen");
            Input.Hold(0, 0, "Submit");
            Engine.Step();
        }
        if (Engine.sceneName != scene)
        {
            Engine.LoadScene(scene);
        }
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Contains("look"))
        {
            Look();
            return;
        }
        float horizontal = 0, vertical = 0;
        var buttons = new List<string>();
        var frames = 1;
        foreach (var word in words)
        {
            switch (word)
            {
                case "left": horizontal = -1; break;
                case "right": horizontal = 1; break;
                case "up": vertical = 1; break;
                case "down": vertical = -1; break;
                case "jump": buttons.Add("Jump"); break;
                case "submit": buttons.Add("Submit"); break;
                case "lives":
                    var lives = UnityEngine.Object.FindObjectOfType<LivesFunctions>();
                    if (lives)
                    {
                        lives.clickToDisplayLives = true;
                    }
                    break;
                default:
                    if (!int.TryParse(word, out frames))
                    {
                        Engine.Print("unknown input: " + word);
                        return;
                    }
                    break;
            }
        }
        Input.Hold(horizontal, vertical, buttons.ToArray());
        for (var i = 0; i < frames; i++)
        {
            Engine.Step();
        }
        var status = "frame " + Engine.frame + " | " + Engine.sceneName;
        var player = UnityEngine.Object.FindObjectOfType<MomentumPlatforming>();
        if (player)
        {
            status += " | " + player.name + " " + player.currentBehavior + " at " + At(player.transform.position) + " | " + player.ringsText.text + " | " + player.livesText.text;
        }
        Engine.Print(status);
    }

    static string At(Vector3 p) => "(" + p.x.ToString("F2") + ", " + p.y.ToString("F2") + ")";

    // What would be on screen: the camera, each visible sprite in its view and each UI text.
    static void Look()
    {
        var camera = Camera.main;
        var view = camera ? camera.transform.position : new Vector3();
        Engine.Print("camera at " + At(view));
        foreach (var o in Engine.Objects)
        {
            var sprite = o.GetComponent<SpriteRenderer>();
            var animator = o.GetComponent<Animator>();
            var text = o.GetComponent<Text>();
            var inView = System.Math.Abs(o.transform.position.x - view.x) <= 9 && System.Math.Abs(o.transform.position.y - view.y) <= 5;
            if (sprite && sprite.enabled && inView)
            {
                var scale = o.transform.localScale.x;
                Engine.Print("  " + o.name + " at " + At(o.transform.position) + (sprite.flipX ? " flipped" : "")
                    + (animator && animator.state != "" ? " [" + animator.state + "]" : "") + (scale != 1 ? " scale " + scale.ToString("F2") : ""));
            }
            if (text && text.enabled)
            {
                Engine.Print("  text \"" + text.text + "\"");
            }
        }
    }
}
