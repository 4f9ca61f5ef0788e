// Stand-in for Unity's player loop, part of the engine stand-in: it holds the scene's objects, loads
// scenes through a callback that the host gives (no scene files), runs frames that call the message
// methods, Invoke timers and coroutines, and sends collisions and triggers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Builds the objects of the scene with this name.</summary>
        public static Action<string> build;

        internal static string scene = "", pending;
        internal static AsyncOperation loading;
        internal static double time;
        static int frames;
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        const double Tolerance = 1e-4;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        /// <summary>Switches to the scene now: the old objects are destroyed and the new ones built.</summary>
        public static void Load(string sceneName)
        {
            foreach (var go in objects.ToArray())
                Object.Destroy(go);
            invokes.Clear();
            routines.Clear();
            pending = null;
            loading = null;
            scene = sceneName;
            build?.Invoke(sceneName);
        }

        /// <summary>
        /// One frame of this length: a requested scene switch, async progress, Start, FixedUpdate,
        /// Update, due Invokes and coroutines, LateUpdate, then each camera renders.
        /// </summary>
        public static void Frame(float seconds)
        {
            if (pending != null)
                Load(pending);
            if (loading != null && (loading.progress = Math.Min(1, loading.progress + 0.25f)) >= 1)
                pending = loading.scene;

            frames++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;

            foreach (var b in Live<MonoBehaviour>(objects).Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            Send("FixedUpdate");
            Send("Update");
            foreach (var call in invokes.Where(i => time >= i.due - Tolerance).ToArray())
            {
                invokes.Remove(call);
                if (!call.owner.destroyed)
                    call.owner.Send(call.method);
            }
            foreach (var r in routines.ToArray())
                if (r.owner.destroyed)
                    routines.Remove(r);
                else if (r.frame != frames && (r.body.Current is AsyncOperation op ? op.progress >= 1 : time >= r.until - Tolerance))
                    Step(r);
            Send("LateUpdate");
            foreach (var cam in Live<Camera>(objects))
                foreach (var b in Live<MonoBehaviour>(new[] { cam.gameObject }))
                    b.Send("OnPostRender");
            Input.EndFrame();
        }

        public static void Collide(GameObject self, GameObject other) => Send(self, "OnCollisionEnter", new Collision { gameObject = other });

        public static void Trigger(GameObject self, GameObject other) => Send(self, "OnTriggerEnter", new Collider { gameObject = other });

        /// <summary>Runs a coroutine to its next yield and keeps it while it has more.</summary>
        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext())
                return;
            r.until = time + (r.body.Current is WaitForSeconds w ? w.seconds : 0);
            r.frame = frames;
            routines.Add(r);
        }

        static void Send(GameObject self, string message, object arg)
        {
            foreach (var b in Live<MonoBehaviour>(new[] { self }))
                b.Send(message, arg);
        }

        static void Send(string message)
        {
            foreach (var b in Live<MonoBehaviour>(objects).Where(b => b.started))
                b.Send(message);
        }

        internal static T[] Live<T>(IEnumerable<GameObject> within) where T : Behaviour =>
            within.Where(go => go.activeSelf).SelectMany(go => go.components).OfType<T>().Where(b => b.enabled && !b.destroyed).ToArray();
    }
}
