// The host's command reader: the stand-in for the touch screen and the physics engine. One command a
// line; paths are Root/Child/... from a root object, quoted where they hold spaces.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public sealed class Commands
    {
        /// <summary>
        /// Commands are read line by line from this reader; Program passes standard input.
        /// </summary>
        readonly TextReader input;

        public Commands(TextReader input) { this.input = input; }

        /// <summary>Runs every command, then quits the game at the end of input.</summary>
        public void Run()
        {
            string line;
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null) Execute(line);
            // Quit is called only when nothing has requested it yet, so it is not raised twice.
            if (!Engine.QuitRequested) Application.Quit();
        }

        public void Execute(string line)
        {
            List<string> words = Split(line);
            // Blank lines and lines starting with # are skipped without running a frame.
            if (words.Count == 0 || words[0].StartsWith("#")) return;
            switch (words[0])
            {
                // "wait" and "quit" return rather than break, so they skip the extra frame below;
                // Wait already runs its own frames.
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return;
                case "show":
                    Show(words[1]);
                    break;
                case "hit":
                    Pair(words, (a, b) => Engine.Hit(a, b));
                    break;
                case "enter":
                case "stay":
                case "exit":
                    // The verb is capitalised into the message name, so "enter" becomes
                    // "OnTriggerEnter" and "exit" becomes "OnTriggerExit".
                    string message = "OnTrigger" + char.ToUpper(words[0][0]) + words[0].Substring(1);
                    Pair(words, (a, b) => Engine.Trigger(message, a, b));
                    break;
                case "touch":
                    // Coordinates are parsed with the invariant culture, so "1.5" reads the same
                    // on any machine locale.
                    Input.Press(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
                    break;
                case "release":
                    Input.Release();
                    break;
                case "quit":
                    Application.Quit();
                    return;
                default:
                    Send(words);
                    break;
            }
            // Every other command, including a failed lookup, is followed by exactly one frame.
            Engine.Frame();
        }

        /// <summary>Runs frames in real time for that many seconds.</summary>
        public static void Wait(float seconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Frames run with a 4 ms sleep between them, so the number of frames depends on
            // timing. The loop stops early if a frame requests quit.
            while (watch.Elapsed.TotalSeconds < seconds && !Engine.QuitRequested)
            {
                Engine.Frame();
                Thread.Sleep(4);
            }
        }

        /// <summary>
        /// Quotes toggle grouping and are dropped from the word. The any flag lets "" yield an
        /// empty word. For example, show "Main Camera" splits into ["show", "Main Camera"]. An
        /// unclosed quote runs to the end of the line.
        /// </summary>
        static List<string> Split(string line)
        {
            List<string> words = new List<string>();
            StringBuilder word = new StringBuilder();
            bool quoted = false, any = false;
            foreach (char c in line.Trim())
            {
                if (c == '"') { quoted = !quoted; any = true; }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any) words.Add(word.ToString());
                    word.Clear();
                    any = false;
                }
                else { word.Append(c); any = true; }
            }
            if (any) words.Add(word.ToString());
            return words;
        }

        /// <summary>The object at Root/Child/..., inactive ones too; "Name[2]" is the third of the
        /// siblings with that name.</summary>
        public static GameObject Resolve(string path)
        {
            // The search starts from the root objects, and each path part narrows it to the
            // children of the match before.
            List<GameObject> level = new List<GameObject>(Engine.Roots);
            GameObject found = null;
            foreach (string part in path.Split('/'))
            {
                string name = part;
                int index = 0;
                int open = part.LastIndexOf('[');
                // An index is read only when "[" is not the first character and the text between
                // the brackets parses. Otherwise TryParse leaves index at 0 and the whole part,
                // brackets included, is used as the name.
                if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index))
                    name = part.Substring(0, open);
                // Siblings are matched by exact name in child order, so "Car[1]" is the second
                // sibling named Car. An index past the end yields null.
                found = level.FindAll(go => go.name == name).ElementAtOrDefault(index);
                if (found == null) return null;
                level.Clear();
                for (int i = 0; i < found.transform.childCount; i++) level.Add(found.transform.GetChild(i).gameObject);
            }
            return found;
        }

        static GameObject Require(string path)
        {
            GameObject go = Resolve(path);
            // A missing object is reported on standard output, and null is returned for the caller
            // to check.
            if (go == null) Console.Out.WriteLine("No object at " + path);
            return go;
        }

        static void Pair(List<string> words, Action<GameObject, GameObject> action)
        {
            // Both paths are resolved before checking, so both missing names are reported.
            GameObject a = Require(words[1]), b = Require(words[2]);
            if (a != null && b != null) action(a, b);
        }

        static void Send(List<string> words)
        {
            GameObject go = Require(words[0]);
            // A bare path with no method name does nothing.
            if (go == null || words.Count < 2) return;
            if (!go.activeInHierarchy)
            {
                Console.Out.WriteLine(words[0] + " is inactive");
                return;
            }
            Button button = go.GetComponent<Button>();
            if (button != null && !button.interactable)
            {
                Console.Out.WriteLine(words[0] + " is not interactable");
                return;
            }
            GameObject receiver = go;
            while (receiver.transform.parent != null && !Receives(receiver, words[1])) receiver = receiver.transform.parent.gameObject;
            if (!Receives(receiver, words[1])) receiver = go;
            // The optional third word is passed as a string argument; otherwise null is passed.
            receiver.SendMessage(words[1], words.Count > 2 ? words[2] : null);
        }

        /// <summary>Whether a script of go has the method; a button's method may be on a parent's
        /// script, as its click is wired in Unity.</summary>
        static bool Receives(GameObject go, string method)
        {
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
                if (script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null) return true;
            return false;
        }

        static void Show(string path)
        {
            GameObject go = Require(path);
            if (go != null) Print(go.transform, 0);
        }

        static void Print(Transform t, int depth)
        {
            GameObject go = t.gameObject;
            StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
            // The check uses activeSelf, so [off] marks only the objects switched off themselves,
            // not those hidden by a parent.
            if (!go.activeSelf) line.Append(" [off]");
            Text text = go.GetComponent<Text>();
            if (text != null) line.Append(" text=\"").Append(text.text).Append('"');
            Image image = go.GetComponent<Image>();
            if (image != null)
            {
                line.Append(" image=").Append(image.sprite == null ? "none" : image.sprite.name);
                // Alpha and fill are printed only when they differ from 1, to keep full-opacity,
                // full-fill images short.
                if (image.color.a != 1f) line.Append(" alpha=").Append(image.color.a.ToString("0.00", CultureInfo.InvariantCulture));
                if (image.fillAmount != 1f) line.Append(" fill=").Append(image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            }
            Button button = go.GetComponent<Button>();
            if (button != null) line.Append(button.interactable ? " button=on" : " button=off");
            Scrollbar bar = go.GetComponent<Scrollbar>();
            if (bar != null) line.Append(" value=").Append(bar.value.ToString("0.000", CultureInfo.InvariantCulture));
            Console.Out.WriteLine(line.ToString());
            // Children are printed depth-first, each level indented two more spaces.
            for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
        }
    }
}
