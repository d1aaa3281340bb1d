// Stand-in for the engine's player: the game's start. Registers the scenes and prefabs built in
// code, loads "UI" and runs frames, taking typed commands from standard input, one a line.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public class Program
    {
        const string Help = "commands: click NAME, down NAME, up NAME, stick X Y, key NAME, wait N, step N, load SCENE, screen, quit (NAME may be a path: parent/child)";

        static GameObject stickHeld;

        /// <summary>
        /// Frames run only when a command asks for them (step, wait, load and the two frames after
        /// each input), and wait runs them back to back. Unity's player instead runs frames in real
        /// time without waiting for input.
        /// </summary>
        public static void Main()
        {
            Scenes.RegisterAll();
            bool quit = false;
            EngineHost.Output += line =>
            {
                Console.WriteLine(line);
                quit |= line == "Quit";
            };
            EngineHost.Reset("prefs.txt");
            EngineHost.LoadScene("UI");
            EngineHost.Step();
            string command;
            // Application.Quit ends the game, as on the device.
            while (!quit && (command = Console.ReadLine()) != null)
            {
                var words = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + string.Join(" ", words));
                if (words[0] == "quit")
                {
                    break;
                }
                try
                {
                    Run(words);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
        }

        static void Run(string[] words)
        {
            string arg = words.Length > 1 ? words[1] : null;
            switch (words[0])
            {
                case "click":
                    var target = Named(arg);
                    if (target != null && !EngineHost.Click(target))
                    {
                        Console.WriteLine("not clickable: " + arg);
                    }
                    EngineHost.Step(2);
                    break;
                case "down":
                case "up":
                    target = Named(arg);
                    if (target != null)
                    {
                        if (words[0] == "down")
                        {
                            EngineHost.PointerDown(target);
                        }
                        else
                        {
                            EngineHost.PointerUp(target);
                        }
                    }
                    EngineHost.Step(2);
                    break;
                case "stick":
                    Stick(Number(words, 1), Number(words, 2));
                    EngineHost.Step(2);
                    break;
                case "key":
                    if (Enum.TryParse(arg, true, out KeyCode key))
                    {
                        EngineHost.PressKey(key);
                        EngineHost.Step(2);
                    }
                    else
                    {
                        Console.WriteLine("unknown key: " + arg);
                    }
                    break;
                case "wait":
                    EngineHost.Wait(Number(words, 1));
                    break;
                case "step":
                    EngineHost.Step(Math.Max(1, (int)Number(words, 1)));
                    break;
                case "load":
                    EngineHost.LoadScene(arg);
                    break;
                case "screen":
                    Console.WriteLine("scene: " + EngineHost.ActiveSceneName);
                    foreach (var root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
                    {
                        Print(root.transform, 0);
                    }
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0] + "; " + Help);
                    break;
            }
        }

        static float Number(string[] words, int index)
        {
            if (words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                return value;
            }
            return 0;
        }

        static GameObject Named(string path)
        {
            var found = path == null ? null : Find(path);
            if (found == null)
            {
                Console.WriteLine("no active object: " + path);
            }
            return found;
        }

        // "a/b/c": the active object a, then its first active descendant b, and so on.
        public static GameObject Find(string path)
        {
            var names = path.Split('/');
            var found = EngineHost.Find(names[0]);
            for (int i = 1; i < names.Length && found != null; i++)
            {
                found = Descendant(found.transform, names[i]);
            }
            return found;
        }

        static GameObject Descendant(Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                if (child.name == name)
                {
                    return child.gameObject;
                }
                var found = Descendant(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // The stick is dragged from its centre by (x, y) pixels; 0 0 lets it go.
        static void Stick(float x, float y)
        {
            if (stickHeld == null)
            {
                var joystick = UnityEngine.Object.FindObjectOfType<VirtualJoystick>();
                if (joystick == null)
                {
                    Console.WriteLine("no joystick in this scene");
                    return;
                }
                if (x == 0 && y == 0)
                {
                    return;
                }
                stickHeld = joystick.gameObject;
                EngineHost.PointerDown(stickHeld, Vector2.zero);
            }
            if (x == 0 && y == 0)
            {
                EngineHost.PointerUp(stickHeld, Vector2.zero);
                stickHeld = null;
            }
            else
            {
                EngineHost.Drag(stickHeld, new Vector2(x, y));
            }
        }

        // Active texts and clickable buttons, indented as the hierarchy; rich-text tags are dropped.
        static void Print(Transform node, int depth)
        {
            var group = node.GetComponent<CanvasGroup>();
            if (!node.gameObject.activeSelf || (group != null && group.alpha == 0))
            {
                return;
            }
            string line = "";
            var button = node.GetComponent<Button>();
            if (button != null && button.enabled && button.interactable)
            {
                line = "[" + node.name + "]";
            }
            var text = node.GetComponent<Text>();
            if (text != null && text.enabled && !string.IsNullOrEmpty(text.text))
            {
                line += (line.Length > 0 ? " " : "") + Regex.Replace(text.text, "<[^>]*>", "").Replace("\n", " / ");
            }
            if (line.Length > 0)
            {
                Console.WriteLine(new string(' ', depth * 2) + line);
            }
            foreach (Transform child in node)
            {
                Print(child, depth + 1);
            }
        }
    }
}
