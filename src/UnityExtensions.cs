/*
 * Gathers extension methods used across the UI code: copies of vectors and colors with one
 * component replaced or offset, tolerant vector comparison, child lookups by Transform.Find path,
 * checks for components, recursive layer setting, growing or trimming a parent's children,
 * building a scene path, reading and writing a RectTransform's real size under stretched anchors,
 * and adding or removing EventTrigger callbacks. No state is kept: the vector and color helpers
 * return new values and leave the receiver as it was, while the GameObject, Transform and trigger
 * helpers change the scene objects passed in.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System;
using UnityEngine.UI;
using System.Linq;

namespace DRABELIA
{
    public static class UnityExtensions
    {
        #region Vector functions

        /// <summary>
        /// The Vector2 overloads build a Vector3 with z 0 and rely on the implicit conversion to
        /// Vector2, which drops z; for example (1,2).SetX(5) gives (5,2).
        /// </summary>
        public static Vector2 SetX(this Vector2 v, float x)
        {
            return new Vector3(x, v.y);
        }
        public static Vector2 SetY(this Vector2 v, float y)
        {
            return new Vector3(v.x, y);
        }
        public static Vector3 SetX(this Vector3 v, float x)
        {
            return new Vector3(x, v.y, v.z);
        }
        public static Vector3 SetY(this Vector3 v, float y)
        {
            return new Vector3(v.x, y, v.z);
        }
        public static Vector3 SetZ(this Vector3 v, float z)
        {
            return new Vector3(v.x, v.y, z);
        }
        public static Vector3 SetXY(this Vector3 v, float f1, float f2)
        {
            return new Vector3(f1, f2, v.z);
        }
        public static Vector3 SetYZ(this Vector3 v, float f1, float f2)
        {
            return new Vector3(v.x, f1, f2);
        }
        public static Vector3 SetXZ(this Vector3 v, float f1, float f2)
        {
            return new Vector3(f1, v.y, f2);
        }

        /// <summary>
        /// The Add variants offset a component instead of replacing it: (1,2,3).AddXZ(1,1) gives
        /// (2,2,4).
        /// </summary>
        public static Vector2 AddX(this Vector2 v, float x)
        {
            return new Vector3(v.x + x, v.y);
        }
        public static Vector2 AddY(this Vector2 v, float y)
        {
            return new Vector3(v.x, v.y + y);
        }
        public static Vector3 AddX(this Vector3 v, float x)
        {
            return new Vector3(v.x + x, v.y, v.z);
        }
        public static Vector3 AddY(this Vector3 v, float y)
        {
            return new Vector3(v.x, v.y + y, v.z);
        }
        public static Vector3 AddZ(this Vector3 v, float z)
        {
            return new Vector3(v.x, v.y, v.z + z);
        }
        public static Vector3 AddXY(this Vector3 v, float f1, float f2)
        {
            return new Vector3(v.x + f1, v.y + f2, v.z);
        }
        public static Vector3 AddYZ(this Vector3 v, float f1, float f2)
        {
            return new Vector3(v.x, v.y + f1, v.z + f2);
        }
        public static Vector3 AddXZ(this Vector3 v, float f1, float f2)
        {
            return new Vector3(v.x + f1, v.y, v.z + f2);
        }

        /// <summary>
        /// Projects onto a plane by dropping one component: (1,2,3).XZ() is (1,3).
        /// </summary>
        public static Vector2 XZ(this Vector3 v)
        {
            return new Vector2(v.x, v.z);
        }

        public static Vector2 YZ(this Vector3 v)
        {
            return new Vector2(v.y, v.z);
        }

        #endregion


        #region Color functions

        /// <summary>
        /// Returns a copy with only alpha replaced; Color is a struct, so the original is
        /// unchanged.
        /// </summary>
        public static Color SetA(this Color c, float a)
        {
            return new Color(c.r, c.g, c.b, a);
        }
        #endregion


        #region Float functions
        /// <summary>
        /// Uses Mathf.Approximately on each component, so every axis must match within float
        /// tolerance, and one differing axis makes the result false.
        /// </summary>
        public static bool Approximately(this Vector2 v1, Vector2 v2)
        {
            return Mathf.Approximately(v1.x, v2.x) && Mathf.Approximately(v1.y, v2.y);
        }

        public static bool Approximately(this Vector3 v1, Vector3 v2)
        {
            return Mathf.Approximately(v1.x, v2.x) && Mathf.Approximately(v1.y, v2.y) && Mathf.Approximately(v1.z, v2.z);
        }
        #endregion


        #region Component functions

        /// <summary>
        /// Returns null when the transform is null, when no child matches the path, or when the
        /// match lacks T; the path may hold slash-separated names searched downward from t.
        /// </summary>
        public static T FindUEComponent<T>(this Transform t, string path) where T : UEElement
        {
            if (t == null)
            {
                return null;
            }
            var trans = t.Find(path);
            if (trans == null)
            {
                return null;
            }
            return trans.gameObject.GetComponent<T>();
        }
        public static T FindUEComponent<T>(this GameObject go, string path) where T : UEElement
        {
            return FindUEComponent<T>(go.transform, path);
        }
        /// <summary>
        /// Accepts any Component type; a missing child or a child without T gives null.
        /// </summary>
        public static T FindComponent<T>(this Transform t, string path) where T : UnityEngine.Component
        {
            var trans = t.Find(path);
            if (trans == null)
            {
                return null;
            }
            return trans.gameObject.GetComponent<T>();
        }
        public static T FindComponent<T>(this GameObject go, string path) where T : UnityEngine.Component
        {
            return FindComponent<T>(go.transform, path);
        }

        /// <summary>
        /// A null or empty path returns null before Find is called.
        /// </summary>
        public static GameObject FindGameObject(this Transform t, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            var trans = t.Find(path);
            if (trans == null)
            {
                return null;
            }
            return trans.gameObject;
        }
        public static GameObject FindGameObject(this GameObject go, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            var trans = go.transform.Find(path);
            if (trans == null)
            {
                return null;
            }
            return trans.gameObject;
        }


        #endregion

        #region Game Object functions
        /// <summary>
        /// Adds T only when GetComponent finds none, so repeated calls return the same component.
        /// </summary>
        public static T GetOrAddComponent<T>(this GameObject go) where T : UnityEngine.Component
        {
            var com = go.GetComponent<T>();
            if (com != null)
            {
                return com;
            }
            return go.AddComponent<T>();
        }

        public static bool HasComponent<T>(this GameObject go, bool checkChildren = false) where T : Component
        {
            // GetComponentsInChildren also checks go itself, so with checkChildren true a
            // component on go counts; by default it skips inactive children.
            if (checkChildren)
            {
                return go.GetComponentsInChildren<T>().FirstOrDefault() != null;
            }
            else
            {
                return go.GetComponent<T>() != null;
            }
        }
        /// <summary>
        /// The out overloads also hand back what they found, here the first match or null, so
        /// callers can test and use it in one step.
        /// </summary>
        public static bool HasComponent<T>(this GameObject go, out T component, bool checkChildren = false) where T : Component
        {
            if (checkChildren)
            {
                component = go.GetComponentsInChildren<T>().FirstOrDefault();
            }
            else
            {
                component = go.GetComponent<T>();
            }
            return component != null;
        }
        public static bool HasComponent<T>(this GameObject go, out T[] components, bool checkChildren = false) where T : Component
        {
            if (checkChildren)
            {
                components = go.GetComponentsInChildren<T>();
            }
            else
            {
                components = go.GetComponents<T>();
            }
            // GetComponents returns an empty array when none exist, so the Length test decides the
            // result.
            return components != null && components.Length > 0;
        }

        /// <summary>
        /// set layer
        /// </summary>
        /// <param name="go"></param>
        /// <param name="layer"></param>
        public static void RecurSetLayer(this GameObject go, int layer)
        {
            // Passing true to GetComponentsInChildren includes inactive objects and go itself, so
            // every descendant gets the layer.
            go.layer = layer;
            foreach (Transform trans in go.GetComponentsInChildren<Transform>(true))
            {
                trans.gameObject.layer = layer;
            }
        }
        public static void RecurSetLayer(this GameObject go, string layerName)
        {
            // LayerMask.NameToLayer returns -1 for an unknown name, and that value is passed on
            // unchanged.
            RecurSetLayer(go, LayerMask.NameToLayer(layerName));
        }
        #endregion

        #region Transform functions
        public static bool HasComponent<T>(this Transform t, bool checkChildren = false) where T : Component
        {
            if (checkChildren)
            {
                return t.GetComponentsInChildren<T>().FirstOrDefault() != null;
            }
            else
            {
                return t.GetComponent<T>() != null;
            }
        }

        public static bool HasComponent<T>(this Transform t, out T component, bool checkChildren = false) where T : Component
        {
            if (checkChildren)
            {
                component = t.GetComponentsInChildren<T>().FirstOrDefault();
            }
            else
            {
                component = t.GetComponent<T>();
            }
            return component != null;
        }

        /// <summary>
        /// GetChild throws if idx is outside 0 to childCount minus one; a child that lacks T gives
        /// null.
        /// </summary>
        public static T GetChildComponent<T>(this Transform t, int idx) where T : UnityEngine.Component
        {
            return t.GetChild(idx).GetComponent<T>();
        }
        /// <summary>
        /// 设置子物体数量
        /// </summary>
        /// <param name="t">父物体Transform</param>
        /// <param name="cnt">目标数量</param>
        /// <param name="duplicatFirst">是否复制第一个子物体</param>
        public static void SetChildCount(this Transform t, int cnt, bool duplicatFirst = true)
        {
            // The first child serves as the template for new children; if there is no child, or
            // duplicatFirst is false, empty GameObjects named child_i are made with unit local
            // scale.
            Transform fChild = t.childCount > 0 ? t.GetChild(0) : null;
            // Growth starts at the current child count, so with 2 children and cnt 5 the new ones
            // take indices 2, 3 and 4, named for example Item_2 when the first child is Item.
            for (int i = t.childCount; i < cnt; i++)
            {
                if (fChild != null && duplicatFirst)
                {
                    GameObject nChild = GameObject.Instantiate(fChild.gameObject, t);
                    nChild.name = fChild.name + "_" + i;
                }
                else
                {
                    GameObject nChild = new GameObject("child_" + i);
                    nChild.transform.SetParent(t);
                    nChild.transform.localScale = Vector3.one;
                }
            }
            // Trimming walks from the last child down, and DestroyImmediate removes each one at
            // once, so the indices stay valid; child 0 is never destroyed, so a cnt of 0 or below
            // still leaves one child.
            for (int i = t.childCount - 1; i >= cnt; i--)
            {
                if (i == 0)
                {
                    break;
                }
                GameObject.DestroyImmediate(t.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Recurses up through the parents: a Button under Panel under a root Canvas gives
        /// Canvas/Panel/Button, and null gives an empty string.
        /// </summary>
        public static string PathFromRoot(this Transform t)
        {
            if (t == null)
            {
                return "";
            }
            if (t.parent == null)
            {
                return t.name;
            }
            return string.Format("{0}/{1}", t.parent.PathFromRoot(), t.name);
        }
        #endregion

        #region RectTransform functions
        /// <summary>
        /// sizeDelta is the size beyond the anchor span, so the real size adds the anchor spread
        /// times the parent size: with x anchors 0 to 1, parent width 800 and sizeDelta.x -20, the
        /// width is 780.
        /// </summary>
        public static Vector2 GetUISize(this RectTransform t)
        {
            if (t.parent != null)
            {
                var parentSize = (t.parent as RectTransform).rect;
                return t.sizeDelta + Vector2.Scale(t.anchorMax - t.anchorMin, parentSize.size);
            }
            return t.sizeDelta;
        }
        /// <summary>
        /// Inverse of GetUISize: asking for 780 under the same anchors and parent stores -20 in
        /// sizeDelta; with no parent, the size goes straight into sizeDelta.
        /// </summary>
        public static void SetUISize(this RectTransform t, Vector2 size)
        {
            if (t.parent != null)
            {
                var parentSize = (t.parent as RectTransform).rect;
                t.sizeDelta = size - Vector2.Scale(t.anchorMax - t.anchorMin, parentSize.size);
            }
            else
            {
                t.sizeDelta = size;
            }
        }

        #endregion

        #region UI functions

        public static void AddTriggerListener(this Component com, EventTriggerType type, UnityAction<BaseEventData> action)
        {
            // The EventTrigger is created on demand, and an existing entry for the event type is
            // reused, so repeated calls for one type share an entry instead of adding more.
            var trigger = com.gameObject.GetOrAddComponent<EventTrigger>();
            if (trigger.triggers == null)
            {
                trigger.triggers = new List<EventTrigger.Entry>();
            }
            foreach (var item in trigger.triggers)
            {
                if (item.eventID == type)
                {
                    item.callback.AddListener(action);
                    return;
                }
            }
            // Only reached when no entry for this type exists yet.
            var entry = new EventTrigger.Entry();
            entry.eventID = type;
            entry.callback.AddListener(action);
            trigger.triggers.Add(entry);
        }

        /// <summary>
        /// Does nothing when there is no EventTrigger or no triggers list; only the first entry for
        /// the type is searched, and an action that was never added has no effect.
        /// </summary>
        public static void RemoveTriggerListener(this Component com, EventTriggerType type, UnityAction<BaseEventData> action)
        {
            var trigger = com.gameObject.GetComponent<EventTrigger>();
            if (trigger == null)
            {
                return;
            }
            if (trigger.triggers == null)
            {
                return;
            }
            foreach (var item in trigger.triggers)
            {
                if (item.eventID == type)
                {
                    item.callback.RemoveListener(action);
                    return;
                }
            }
        }
        #endregion
        

        #region other functions

        /// <summary>
        /// The sprite covers the whole texture with its pivot at the centre; for example a 256 by
        /// 128 texture gives a 256 by 128 rect.
        /// </summary>
        public static Sprite CreateSprite(this Texture2D texture)
        {
            var rect = new Rect(0, 0, texture.width, texture.height);
            return Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f));
        }
        #endregion
    }

}
