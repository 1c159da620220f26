/*
 * Outside play mode, each validation in the editor rewrites every linked node's stored path from
 * where it currently sits in the hierarchy. Entries without a node keep their previous path.
 */
using System;
using UnityEngine;

/// <summary>
/// 就近原则自动根据节点路径
/// </summary>
public class AutoNodePath : MonoBehaviour
{
    /// <summary>
    /// 更新引导索引
    /// </summary>
    [Serializable]
    public class NodeInfo
    {
        public GameObject m_Node;

        public string m_Path;

        public int[] m_GuideIndex = null;
    }

    public NodeInfo[] m_nodeArray;

    private string GetFullPath(GameObject obj)
    {
        string res = obj.name;
        Transform root = obj.transform;
        while (root.parent != null)
        {
            root = root.parent;
            res = root.name + "/" + res;
            // The name check runs after the parent's name is added, so the "safetyarea" ancestor
            // is the path's first segment. For example, Button under Panel under safetyarea gives
            // "safetyarea/Panel/Button". Without that ancestor, the path runs up to the scene
            // root.
            if (root.name.Equals("safetyarea"))
                break;
        }
        return res;
    }

    /// <summary>
    /// 动态处理节点路径
    /// </summary>
    public void DynamicUpdateNodePath()
    {
        if (m_nodeArray == null)
        {
            return;
        }

        for (int i = 0; i < m_nodeArray.Length; ++i)
        {
            if (m_nodeArray[i].m_Node == null)
                continue;
            m_nodeArray[i].m_Path = GetFullPath(m_nodeArray[i].m_Node);

        }
    }

    void OnValidate()
    {
        if (!Application.isPlaying)
        {
            DynamicUpdateNodePath();
        }
    }


}
