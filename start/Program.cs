/*
 * Drives the game from a console in place of an engine. Main sets the data folder, adds GameMgr to
 * a new object and runs one frame step, then passes each input line to Execute until quit or the
 * end of input. Execute advances time, presses a button, fires a trigger contact or prints the
 * visible texts. Click and Touch locate objects with Find, which searches the scene roots
 * depth-first for the first name and follows the rest of the path with Transform.Find. Show walks
 * the same roots and prints each active, enabled Text under its slash-joined path.
 */
using System;
using System.Globalization;
using System.IO;
using SydaTia.Game;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Start
{
    /// <summary>
    /// The host example: does the engine's part. It puts GameMgr in a new scene, runs frames, and
    /// reads typed commands (wait S, click PATH, touch A B, show, quit) until quit or the end of
    /// the input.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The first argument, if given, is the save folder; otherwise ./save, relative to the
            // working directory.
            Begin(args.Length > 0 ? args[0] : "./save");
            string line;
            // A null line means the input has ended; Trim lets " quit " with spaces still stop the
            // loop.
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Execute(line);
            }
            Application.Quit();
        }

        public static void Begin(string dataPath)
        {
            // Set before GameMgr exists, because saved data files are resolved against this path.
            Application.persistentDataPath = dataPath;
            Directory.CreateDirectory(Application.persistentDataPath);
            new GameObject("GameMgr").AddComponent<GameMgr>();
            // Advances the scene by Host.FrameTime before the first command is read.
            Host.Run(Host.FrameTime);
        }

        public static void Execute(string line)
        {
            // Empty entries are dropped, so extra spaces between words still give the expected
            // word count; only spaces separate words, not tabs.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 2 && words[0] == "wait")
            {
                // Parsed with the invariant culture, so "0.5" is half a second whatever the system
                // locale; a malformed number throws, and nothing here catches it, so the program
                // ends.
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            }
            else if (words.Length == 2 && words[0] == "click")
            {
                Click(words[1]);
            }
            else if (words.Length == 3 && words[0] == "touch")
            {
                Touch(words[1], words[2]);
            }
            else if (words.Length == 1 && words[0] == "show")
            {
                foreach (GameObject root in Host.Roots)
                {
                    Show(root.transform, root.name);
                }
            }
            else if (words.Length > 0)
            {
                // Any other non-empty line prints the usage; a blank line does nothing.
                Console.WriteLine("commands: wait S | click PATH | touch A B | show | quit");
            }
        }

        private static void Click(string path)
        {
            Transform found = Find(path);
            // A missing object and an object without a Button both give the same "no button"
            // message.
            Button button = found == null ? null : found.GetComponent<Button>();
            if (button == null)
            {
                Console.WriteLine("no button at " + path);
            }
            else if (!Host.Click(button))
            {
                Console.WriteLine(path + " is inactive or disabled");
            }
        }

        // The physics contact: A is told that B's collider entered it.
        private static void Touch(string pathA, string pathB)
        {
            Transform a = Find(pathA);
            Transform b = Find(pathB);
            // Both paths are looked up first, so when both are missing the message names pathA.
            if (a == null || b == null)
            {
                Console.WriteLine("no object at " + (a == null ? pathA : pathB));
            }
            else if (b.GetComponent<Collider>() == null)
            {
                Console.WriteLine("no collider at " + pathB);
            }
            else if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
            {
                // When both objects are inactive, only pathA is named.
                Console.WriteLine((a.gameObject.activeInHierarchy ? pathB : pathA) + " is inactive");
            }
            else
            {
                // Only A's object receives OnTriggerEnter, with B's collider as the argument; B
                // gets no matching call.
                a.gameObject.SendMessage("OnTriggerEnter", b.GetComponent<Collider>());
            }
        }

        // The first name is any object in the scene; the rest is a path below it.
        public static Transform Find(string path)
        {
            // Split at the first slash only: "A/B/C" gives "A" and "B/C", and the second part goes
            // to Transform.Find as a path relative to the match.
            string[] parts = path.Split('/', 2);
            foreach (GameObject root in Host.Roots)
            {
                // Inactive objects are searched too.
                Transform first = FindByName(root.transform, parts[0]);
                if (first != null)
                {
                    // The first root with a match decides the result: if the rest of the path
                    // fails under that match, null is returned without trying later matches or
                    // roots.
                    return parts.Length == 1 ? first : first.Find(parts[1]);
                }
            }
            return null;
        }

        private static Transform FindByName(Transform current, string name)
        {
            // Pre-order search: an object is tested before its children, and an earlier sibling's
            // whole subtree before a later sibling's.
            if (current.gameObject.name == name)
            {
                return current;
            }
            for (int i = 0; i < current.childCount; i++)
            {
                Transform found = FindByName(current.GetChild(i), name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static void Show(Transform current, string path)
        {
            // An inactive object hides its whole subtree, so nothing below it is printed.
            if (!current.gameObject.activeInHierarchy)
            {
                return;
            }
            Text text = current.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                Console.WriteLine(path + ": " + text.text);
            }
            for (int i = 0; i < current.childCount; i++)
            {
                // The printed path grows from the root's name, so a Text two levels down shows as
                // Root/Child/Text.
                Show(current.GetChild(i), path + "/" + current.GetChild(i).gameObject.name);
            }
        }
    }
}
