// Stand-in for Unity's Instantiate: copies a hierarchy and its serialized fields (public or
// [SerializeField], not [NonSerialized]); [Serializable] classes, lists and arrays are deep-copied
// and references into the copied hierarchy point at their copies. Outside play mode the copies'
// OnValidate runs, as in the editor.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Cloner
    {
        internal static GameObject CloneHierarchy(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            var copy = CreateTree(original, map);
            foreach (var pair in map)
            {
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            if (!Application.isPlaying)
            {
                foreach (var c in copy.GetComponentsInChildren<Component>(true)) c.CallLifecycle("OnValidate");
            }
            copy.SyncTree();
            return copy;
        }

        internal static Component CloneComponentOwner(Component original, Transform parent)
        {
            var go = CloneHierarchy(original.gameObject, parent);
            return go.components[original.gameObject.components.IndexOf(original)];
        }

        internal static T CloneObject<T>(T original) where T : Object
        {
            var copy = (T)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>());
            copy.name = original.name + "(Clone)";
            return copy;
        }

        /// <summary>Builds the copied objects and components, inactive to the lifecycle until the copy is done.</summary>
        static GameObject CreateTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer };
            map[src] = go;
            go.SetActiveQuiet(src.activeSelf);
            if (src.transform is RectTransform) go.AddComponent<RectTransform>();
            go.transform.CopyPlacement(src.transform);
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children)
            {
                var cc = CreateTree(child.gameObject, map);
                cc.transform.SetParentQuiet(go.transform);
            }
            return go;
        }

        static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(f) && TryCopy(f.GetValue(src), f.FieldType, map, out var v)) f.SetValue(dst, v);
                }
            }
        }

        /// <summary>False when the value's type is not serialized, so the field keeps its fresh value.</summary>
        static bool TryCopy(object value, Type type, Dictionary<object, object> map, out object result)
        {
            result = value;
            // A null reference copies as null here. Unity's serializer gives a null field of a
            // [Serializable] class type a new instance in the copy.
            if (value == null) return !(type.IsValueType);
            if (value is Object o)
            {
                result = map.TryGetValue(o, out var mapped) ? mapped : o;
                return true;
            }
            var vt = value.GetType();
            if (vt.IsPrimitive || vt.IsEnum || vt == typeof(string)) return true;
            if (vt.IsArray)
            {
                var src = (Array)value;
                var arr = Array.CreateInstance(vt.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    if (TryCopy(src.GetValue(i), vt.GetElementType(), map, out var e)) arr.SetValue(e, i);
                }
                result = arr;
                return true;
            }
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(vt);
                var et = vt.GetGenericArguments()[0];
                foreach (var item in (IList)value) list.Add(TryCopy(item, et, map, out var e) ? e : null);
                result = list;
                return true;
            }
            // Any struct is copied whole here, with no [Serializable] check and without remapping
            // the object references it holds. Unity serializes only serializable structs, field by
            // field.
            if (vt.IsValueType) return true;
            if (!vt.IsDefined(typeof(SerializableAttribute), false)) return false;
            var copy = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
            CopyFields(value, copy, map);
            result = copy;
            return true;
        }
    }
}
