// Stand-in for the phone's screen and fingers: the player's console reads one command a line
// between frames (show, set, call, key, mouse, keyboard, wait, quit).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class PlayerConsole
    {
        /// <summary>Runs frames paced in real time, taking commands from input, until quit or its end.</summary>
        public static void Run(TextReader input, TextWriter output, float fps = 30)
        {
            var lines = new BlockingCollection<string>();
            new Thread(() =>
            {
                string l;
                while ((l = input.ReadLine()) != null) lines.Add(l);
                lines.CompleteAdding();
            }) { IsBackground = true }.Start();

            var clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            while (true)
            {
                double now = clock.Elapsed.TotalSeconds;
                Runtime.Frame((float)Math.Min(now - last, 0.25));
                last = now;
                if (Time.time >= waitUntil && lines.TryTake(out string line))
                {
                    float wait;
                    if (!Execute(line, output, out wait)) return;
                    waitUntil = Time.time + wait;
                }
                else if (lines.IsCompleted && Time.time >= waitUntil) return;
                Thread.Sleep(Math.Max(0, (int)(1000 / fps - (clock.Elapsed.TotalSeconds - now) * 1000)));
            }
        }

        /// <summary>Carries out one command; false for quit. wait gives the seconds to let pass before the next.</summary>
        public static bool Execute(string line, TextWriter output, out float wait)
        {
            wait = 0;
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return true;
            string[] parts = line.Split(new[] { ' ' }, 2);
            string arg = parts.Length > 1 ? parts[1].Trim() : "";
            output.WriteLine("> " + line);
            try
            {
                switch (parts[0])
                {
                    case "quit": return false;
                    case "show": output.Write(Show()); break;
                    case "wait": wait = float.Parse(arg, CultureInfo.InvariantCulture); break;
                    // Input takes key presses here through PressKey, a method that Unity's Input
                    // class lacks.
                    case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
                    case "mouse":
                        string[] xy = arg.Split(' ');
                        // Input.mousePosition is assigned here, while in Unity it is a read-only
                        // property.
                        Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
                        break;
                    case "keyboard":
                        // TouchScreenKeyboard has a static current and a static Close here, and
                        // Unity's TouchScreenKeyboard has neither.
                        if (TouchScreenKeyboard.current == null) throw new Exception("no keyboard is open");
                        if (arg == "done") TouchScreenKeyboard.Close(TouchScreenKeyboard.Status.Done);
                        else TouchScreenKeyboard.current.text = arg;
                        break;
                    case "set": Set(arg); break;
                    case "call": Call(arg); break;
                    default: throw new Exception("unknown command " + parts[0]);
                }
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                output.WriteLine("error: " + e.Message);
            }
            return true;
        }

        /// <summary>The active scene, then each active object: with the value of its Text, InputField, Button, Toggle,
        /// Slider, Dropdown or Animator, else by its path alone; and with its position where it is away from the origin.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine("scene " + Runtime.activeSceneName);
            foreach (GameObject go in Runtime.AllActiveObjects())
            {
                // GameObject exposes its components as a list here, and Unity's GameObject has no
                // such member; it gives them through GetComponents.
                var lines = go.components.Select(Describe).Where(v => v != null).ToList();
                Vector3 p = go.transform.position;
                if (p.x != 0 || p.y != 0 || p.z != 0) lines.Add(string.Format(CultureInfo.InvariantCulture, "at ({0:0.#}, {1:0.#}, {2:0.#})", p.x, p.y, p.z));
                if (lines.Count == 0) lines.Add("");
                foreach (string v in lines) sb.AppendLine(("  " + PathOf(go) + " " + v).TrimEnd());
            }
            return sb.ToString();
        }

        static string Describe(Component c)
        {
            string off = c is Selectable s && !s.interactable ? " [disabled]" : "";
            switch (c)
            {
                case Text t: return "Text \"" + t.text.Replace("\n", "\\n") + "\"";
                case InputField f: return "InputField \"" + f.text + "\"" + off;
                case Button _: return "Button" + off;
                case Toggle t: return "Toggle " + (t.isOn ? "on" : "off") + off;
                case Slider s2: return "Slider " + s2.value + " (" + s2.minValue + ".." + s2.maxValue + ")" + off;
                case Dropdown d: return "Dropdown " + d.value + off;
                // Animator exposes its bools and fired triggers as lists here, and Unity's
                // Animator has no such lists.
                case Animator a: return "Animator " + string.Join(", ", a.bools.Select(b => b.Key + "=" + b.Value).Concat(a.triggers.Skip(a.triggers.Count - 1).Select(t => "last trigger " + t)));
                default: return null;
            }
        }

        static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        static Component First(string typeName)
        {
            foreach (GameObject go in Runtime.AllActiveObjects())
            {
                Component c = go.components.FirstOrDefault(x => x.GetType().Name == typeName);
                if (c != null) return c;
            }
            throw new Exception("no active " + typeName);
        }

        static void Set(string arg)
        {
            string[] p = arg.Split(new[] { ' ' }, 2);
            string[] cf = p[0].Split('.');
            string value = p.Length > 1 ? p[1] : "";
            Component c = First(cf[0]);
            FieldInfo f = c.GetType().GetField(cf[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?? throw new Exception(cf[0] + " has no field " + cf[1]);
            GameObject held = f.GetValue(c) is Component fc ? fc.gameObject : f.GetValue(c) as GameObject;
            if (held == null) throw new Exception(p[0] + " holds nothing");
            Component input = held.components.FirstOrDefault(x => x is InputField || x is Toggle || x is Slider || x is Dropdown || x is Scrollbar);
            switch (input)
            {
                // InputField has a Type method here, which Unity's InputField lacks.
                case InputField i: i.Type(value); break;
                case Toggle t: t.isOn = bool.Parse(value); break;
                case Slider s: s.value = float.Parse(value, CultureInfo.InvariantCulture); break;
                case Dropdown d: d.value = int.Parse(value); break;
                case Scrollbar s: s.value = float.Parse(value, CultureInfo.InvariantCulture); break;
                default: throw new Exception(p[0] + " is not an input");
            }
        }

        static void Call(string arg)
        {
            string[] p = arg.Split(new[] { ' ' }, 2);
            string[] cm = p[0].Split('.');
            Component c = First(cm[0]);
            MethodInfo m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == cm[1] && x.GetParameters().Length <= 1 && (p.Length == 1 || x.GetParameters().Length == 1))
                ?? throw new Exception(cm[0] + " has no public method " + cm[1]);
            object[] args = m.GetParameters().Select(q => p.Length > 1 ? Convert.ChangeType(p[1], q.ParameterType, CultureInfo.InvariantCulture) : q.HasDefaultValue ? q.DefaultValue : null).ToArray();
            m.Invoke(c, args);
        }
    }
}
