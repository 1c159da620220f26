using System.Collections.Generic;
using DRABELIA;
using UnityEngine;

namespace UE.Tests
{
    /// <summary>What a scene would hold, built in code: each test starts from a cleared engine.</summary>
    static class Host
    {
        public static List<string> Sounds;

        public static void Reset()
        {
            EngineLoop.Clear();
            Sounds = new List<string>();
            UEDelegate.OnPlayUISound = key => { Sounds.Add(key); return 0; };
        }

        public static GameObject Node(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            go.SetActive(active);
            go.AddComponent<RectTransform>();
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null) where T : Component => Node(name, parent).AddComponent<T>();

        /// <summary>A click delivered straight to the object, as the event system would.</summary>
        public static void Click(Component c) =>
            UnityEngine.EventSystems.ExecuteEvents.Execute(c.gameObject, new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current), UnityEngine.EventSystems.ExecuteEvents.pointerClickHandler);

        /// <summary>What the action writes to the console (where Debug writes).</summary>
        public static string Log(System.Action action)
        {
            var output = new System.IO.StringWriter();
            var old = System.Console.Out;
            System.Console.SetOut(output);
            try { action(); }
            finally { System.Console.SetOut(old); }
            return output.ToString();
        }

        /// <summary>Compares as Unity's == does, within float error.</summary>
        public static void Near(Vector3 expected, Vector3 actual) => Xunit.Assert.True(expected == actual, $"expected {expected}, got {actual}");

        public static void Run(float seconds, float step = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += step) EngineLoop.Tick(step);
        }
    }
}
