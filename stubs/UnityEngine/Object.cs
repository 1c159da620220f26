// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, ScriptableObject): no renderer, lifecycle run by EngineLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value ?? ""; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : (other == null && !this);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is GameObject go) return Cloner.CloneHierarchy(go, parent) as T;
            if (original is Component c) return Cloner.CloneComponentOwner(c, parent) as T;
            return Cloner.CloneObject(original);
        }

        /// <summary>Destroys at the end of the current frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) EngineLoop.destroyQueue.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component.");
            else if (obj is Component c) c.gameObject.RemoveComponent(c);
            else obj.destroyed = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _activeSelf = true;
        /// <summary>
        /// A plain field here, so any int is kept; Unity's layer setter rejects values outside 0 to
        /// 31 with an error.
        /// </summary>
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            var t = new Transform();
            t.Attach(this);
            components.Add(t);
            transform = t;
            EngineLoop.objects.Add(this);
        }

        public Transform transform { get; internal set; }
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            SyncTree();
        }

        internal void SetActiveQuiet(bool value) => _activeSelf = value;

        /// <summary>Raises Awake, OnEnable and OnDisable for this object and its children as their state now asks.</summary>
        internal void SyncTree()
        {
            foreach (var c in components.ToArray()) c.SyncState();
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.SyncTree();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform))
            {
                if (!(transform is RectTransform) && type == typeof(RectTransform)) ReplaceTransform(new RectTransform());
                return transform;
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (var need in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (need == null || need.IsAbstract || need.IsAssignableFrom(type)) continue;
                    if (GetComponent(need) == null) AddComponent(need);
                }
            }
            if (type.IsDefined(typeof(DisallowMultipleComponent), true) && GetComponent(type) != null)
            {
                Debug.LogError("Can't add component '" + type.Name + "' because it is already added to " + name);
                return null;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            components.Add(c);
            if (!Application.isPlaying) c.CallLifecycle("OnValidate");
            c.SyncState();
            return c;
        }

        void ReplaceTransform(Transform nt)
        {
            var old = transform;
            nt.Attach(this);
            nt.TakeOver(old);
            components[components.IndexOf(old)] = nt;
            transform = nt;
            old.destroyed = true;
        }

        internal void RemoveComponent(Component c)
        {
            if (!components.Contains(c)) return;
            c.Kill();
            components.Remove(c);
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            for (int i = transform.childCount - 1; i >= 0; i--) transform.GetChild(i).gameObject.DestroyNow();
            foreach (var c in components.ToArray()) c.Kill();
            transform.SetParent(null, false);
            destroyed = true;
            EngineLoop.objects.Remove(this);
        }

        internal Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            list.AddRange(GetComponents<T>());
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.CollectChildren(list, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        internal bool awoken, enabledCalled, started;
        GameObject _gameObject;

        internal void Attach(GameObject go) => _gameObject = go;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual bool Runs => gameObject.activeInHierarchy;

        internal void SyncState()
        {
            if (destroyed) return;
            if (!awoken && gameObject.activeInHierarchy)
            {
                awoken = true;
                CallLifecycle("Awake");
            }
            if (destroyed) return;
            if (this is Behaviour && Runs != enabledCalled)
            {
                enabledCalled = !enabledCalled;
                CallLifecycle(enabledCalled ? "OnEnable" : "OnDisable");
            }
        }

        internal void Kill()
        {
            if (destroyed) return;
            if (enabledCalled) { enabledCalled = false; CallLifecycle("OnDisable"); }
            if (awoken) CallLifecycle("OnDestroy");
            destroyed = true;
            EngineLoop.StopAll(this);
        }

        internal void CallLifecycle(string method) => EngineLoop.Call(this, method);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (!destroyed && awoken) SyncState();
            }
        }

        public bool isActiveAndEnabled => !destroyed && enabled && gameObject.activeInHierarchy;
        internal override bool Runs => isActiveAndEnabled;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => EngineLoop.coroutines.Remove(routine);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
        public void CancelInvoke(string methodName) => EngineLoop.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only constructs the object; Unity also calls Awake and OnEnable on a newly created
        /// ScriptableObject, which this stub never does.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
