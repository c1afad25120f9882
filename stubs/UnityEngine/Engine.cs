// Stand-in of the Unity player: the frame loop, and the player's screen and input as text commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();

        // Forgets the scene, for a new one.
        public static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
        }

        // One frame: Awake, Start, FixedUpdate, Update, coroutines, then the frame's Destroy calls.
        public static void Step()
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
            {
                if (g.activeInHierarchy) behaviours.AddRange(g.GetComponents<MonoBehaviour>());
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.awoken && b.gameObject.activeInHierarchy)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (MonoBehaviour b in behaviours)
            {
                if (!b.started && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours) Call(b, "FixedUpdate");
            foreach (MonoBehaviour b in behaviours) Call(b, "Update");
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.gameObject.activeInHierarchy) Guard(b.StepCoroutines);
            }
            foreach (Object o in destroyQueue.ToArray()) Kill(o);
            destroyQueue.Clear();
            Time.now += Time.deltaTime;
        }

        static void Call(MonoBehaviour b, string method)
        {
            if (!b.gameObject.activeInHierarchy) return;
            for (System.Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
                if (m == null) continue;
                Guard(() => m.Invoke(b, null));
                return;
            }
        }

        // An error in a script is logged, and the player goes on.
        static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogError((e as TargetInvocationException)?.InnerException ?? e);
            }
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            o.destroyed = true;
            if (o is GameObject g)
            {
                foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
                foreach (Component c in g.components) c.destroyed = true;
                g.transform.SetParent(null);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }

        // A line for each active object that the player can see or click.
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (GameObject g in objects)
            {
                if (!g.activeInHierarchy) continue;
                string text = g.GetComponent<Text>()?.text ?? g.GetComponent<TMPro.TextMeshProUGUI>()?.text ?? g.GetComponent<InputField>()?.text;
                Image image = g.GetComponent<Image>();
                if (text == null && image == null && g.GetComponent<Button>() == null && g.GetComponent<IPointerDownHandler>() == null) continue;
                sb.Append(g.GetInstanceID()).Append(' ').Append(g.name);
                if (text != null) sb.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
                if (image != null) sb.Append(' ').Append(image.sprite?.name ?? "-").Append(' ').Append(image.color);
                sb.Append(" at ").Append(g.transform.position).Append('\n');
            }
            return sb.ToString();
        }

        static GameObject Find(string target)
        {
            int.TryParse(target, out int id);
            return objects.Find(g => g.activeInHierarchy && (g.GetInstanceID() == id || g.name == target));
        }

        public static bool Click(string target)
        {
            GameObject g = Find(target);
            if (g == null) return false;
            Guard(() => g.GetComponent<Button>()?.onClick.Invoke());
            foreach (IPointerDownHandler h in g.GetComponents<IPointerDownHandler>())
            {
                Guard(() => h.OnPointerDown(new PointerEventData()));
            }
            return true;
        }

        public static bool Type(string target, string text)
        {
            InputField field = Find(target)?.GetComponent<InputField>();
            if (field == null) return false;
            field.text = text;
            return true;
        }

        static void Command(string line)
        {
            string[] words = line.Trim().Split(' ', 3);
            bool done = words[0] == "show";
            if (done) Console.Write(Show() + "---\n");
            if (words[0] == "click" && words.Length > 1) done = Click(words[1]);
            if (words[0] == "type" && words.Length > 1) done = Type(words[1], words.Length > 2 ? words[2] : "");
            if (!done) Console.WriteLine("? " + line);
        }

        // The player: frames paced to real time, and after each a command from input, one a line, until the input ends.
        public static void Run(TextReader input)
        {
            var commands = new ConcurrentQueue<string>();
            bool ended = false;
            new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null) commands.Enqueue(line);
                ended = true;
            }) { IsBackground = true }.Start();
            Stopwatch clock = Stopwatch.StartNew();
            double start = Time.now;
            while (!ended || !commands.IsEmpty)
            {
                Step();
                if (commands.TryDequeue(out string line)) Command(line);
                double ahead = Time.now - start - clock.Elapsed.TotalSeconds;
                if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }
    }
}
