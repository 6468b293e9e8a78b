// Stands in for Unity: time, randomness, keys, the application, coroutines, and the host's part
// (Host: the frame step, the keys the player holds, the level builders and the flag Quit clears).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
    }

    public static class Random
    {
        static System.Random generator = new System.Random(0);

        public static int seed
        {
            set { generator = new System.Random(value); }
        }

        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }
    }

    public enum KeyCode
    {
        None,
        A,
        C,
        D,
        T,
        LeftArrow,
        RightArrow
    }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer,
        OSXPlayer,
        LinuxPlayer,
        WindowsWebPlayer,
        OSXWebPlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static int loadedLevel;

        /// <summary>
        /// Only clears Host.running, which ends the host's command loop; Unity's Quit closes the
        /// player.
        /// </summary>
        public static void Quit()
        {
            Host.running = false;
        }

        public static void LoadLevel(int index)
        {
            List<Transform> all = new List<Transform>();
            foreach (GameObject go in GameObject.scene)
                all.Add(go.transform);
            GameObject.Kill(all.ToArray());
            Host.routines.Clear();
            loadedLevel = index;
            Host.levels[index]();
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal bool done;
        object wait;
        float waited;
        int frame;

        internal bool Resume()
        {
            done = !body.MoveNext();
            wait = done ? null : body.Current;
            waited = 0f;
            frame = Host.frame;
            return !done;
        }

        internal bool Waiting()
        {
            if (frame == Host.frame)
                return true;
            WaitForSeconds seconds = wait as WaitForSeconds;
            if (seconds != null)
            {
                waited += Time.deltaTime;
                return waited < seconds.seconds;
            }
            Coroutine other = wait as Coroutine;
            return other != null && !other.done;
        }
    }

    public static class Host
    {
        public static List<Action> levels = new List<Action>();
        public static bool running = true;
        internal static int frame;
        internal static List<Coroutine> routines = new List<Coroutine>();
        static HashSet<Tuple<Object, Object>> touching = new HashSet<Tuple<Object, Object>>();

        public static void SetKey(KeyCode key, bool down)
        {
            if (!down)
                Input.held.Remove(key);
            else if (Input.held.Add(key))
                Input.pressed.Add(key);
        }

        public static void Step(float seconds)
        {
            frame++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            bool woke = true;
            while (woke)
            {
                woke = false;
                foreach (MonoBehaviour b in Object.FindObjectsOfType(typeof(MonoBehaviour)))
                {
                    if (b.awoken)
                        continue;
                    // Awake and OnEnable run here, at the start of the first step after an object
                    // appears. Unity calls them as soon as the object or component is created or
                    // instantiated.
                    woke = b.awoken = true;
                    b.Send("Awake", null);
                    if (b.enabled)
                        b.Send("OnEnable", null);
                }
            }
            Send("Start");
            Send("Update");
            foreach (Coroutine c in routines.ToArray())
            {
                if (!c.owner || (!c.Waiting() && !c.Resume()))
                    routines.Remove(c);
            }
            Send("LateUpdate");
            Touch();
            Input.pressed.Clear();
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour b in Object.FindObjectsOfType(typeof(MonoBehaviour)))
            {
                if (b.enabled && b.started != (message == "Start"))
                {
                    b.started = true;
                    b.Send(message, null);
                }
            }
        }

        /// <summary>
        /// Each newly overlapping pair of boxes gets OnTriggerEnter or OnCollisionEnter even when
        /// neither has a Rigidbody, and nothing is sent while they stay or when they part. Unity
        /// needs a Rigidbody on at least one of the pair and also sends the Stay and Exit messages.
        /// </summary>
        static void Touch()
        {
            Object[] boxes = Object.FindObjectsOfType(typeof(BoxCollider));
            HashSet<Tuple<Object, Object>> now = new HashSet<Tuple<Object, Object>>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length; j++)
                {
                    if (((BoxCollider)boxes[i]).Overlaps((BoxCollider)boxes[j]))
                        now.Add(Tuple.Create(boxes[i], boxes[j]));
                }
            }
            foreach (Tuple<Object, Object> pair in now)
            {
                if (!touching.Contains(pair))
                    Enter((BoxCollider)pair.Item1, (BoxCollider)pair.Item2, ((BoxCollider)pair.Item1).isTrigger || ((BoxCollider)pair.Item2).isTrigger);
            }
            touching = now;
        }

        static void Enter(BoxCollider a, BoxCollider b, bool trigger)
        {
            if (a && b)
                a.gameObject.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)b : new Collision { collider = b });
            if (a && b)
                b.gameObject.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? (object)a : new Collision { collider = a });
        }
    }
}
