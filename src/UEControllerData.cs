/*
 * Holds the designer-edited controller asset: a ScriptableObject owning named controllers, each
 * owning an ordered list of tabs, each tab holding plain serialized action records. Every level's
 * constructor seeds one child, so a fresh asset already holds controller c0 with tab tab0 and one
 * Display action. Adding with an empty name picks an auto name, prefix plus the lowest free number,
 * and any add whose name already exists is refused with a logged error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace DRABELIA
{
[CreateAssetMenu(menuName = "UE/UEControllerData",fileName = "UEControllerData",order =1)]
public class UEControllerData : ScriptableObject
{
    public const int defaultControllerCount = 1;

    public AutoPlayTimingType playTiming;

    public List<UIControllerData> controllerData = new List<UIControllerData>();

    /// <summary>
    /// Field initializers run before this body, so the list is always empty here and the loop adds
    /// defaultControllerCount controllers; with one, the empty-name call yields c0.
    /// </summary>
    public UEControllerData()
    {
        if (controllerData.Count <= 0)
        {
            for (int i = 0; i < defaultControllerCount; i++)
            {
                AddControllerData(string.Empty);
            }
        }
    }

    /// <summary>
    /// A null or empty name is replaced by GetAutoCtrlName; the record is added only if no
    /// controller has an exactly equal, case-sensitive name, otherwise nothing changes and false is
    /// returned.
    /// </summary>
    public bool AddControllerData(string ctrlName)
    {
        string name = string.IsNullOrEmpty(ctrlName) ? GetAutoCtrlName() : ctrlName;

        UIControllerData data = new UIControllerData() {
            ctrlName=name,
        };

        if (GetControllerData(name) == null)
        {
            controllerData.Add(data);
            return true;
        }
        else
        {
            Debug.LogErrorFormat("添加控制器名称重复：{0}",name);
            return false;
        }

    }

    public UIControllerData GetControllerData(string name)
    {
        // Linear scan returning the first ordinal match, or null when none, which
        // AddControllerData treats as a free name.
        return controllerData.Where(a => a.ctrlName.Equals(name)).FirstOrDefault();
    }

    /// <summary>
    /// Collects the numbers of names that are c followed by digits, then returns the lowest unused
    /// number below the largest, or the largest plus one. Example: c0, c2 and Main give [0,2], i=1
    /// is missing, so c1; c0 and c1 give c2; only c3 gives c0.
    /// </summary>
    public string GetAutoCtrlName()
    {
        Regex rgx = new Regex("^c\\d*$"); //规则：c加数值
        List<int> indexList = new List<int>();

        foreach (UIControllerData data in controllerData)
        {
            // A bare c also matches, but removing c leaves an empty string that TryParse rejects,
            // so it adds no index; digit runs too large for int are skipped the same way.
            if (rgx.IsMatch(data.ctrlName))
            {
                int index = 0;
                string str = data.ctrlName.Replace("c", "");
                if(int.TryParse(str,out index))
                {
                    indexList.Add(index);
                }
            }
        }

        if (indexList.Count > 0)
        {
            indexList.Sort();

            // Scans from 0 up to but not including the largest value, which is known to be taken.
            for (int i = 0; i < indexList[indexList.Count - 1]; i++)
            {
                if (!indexList.Contains(i))
                {
                    return "c" + i.ToString();
                }
            }
            return "c" + (indexList[indexList.Count - 1]+1).ToString();
        }

        // No matching names, including an empty list, yields c0.
        return "c" + 0;
    }

}

[Serializable]
public class UIControllerData
{
    public const int defaultTabCount = 1;

    public string ctrlName;

    public AutoPlayTimingType autoPlayType;

    public List<ControllerTabData> controllerTabData = new List<ControllerTabData>();
    
    /// <summary>
    /// As with the asset, the tab list is always empty here, so each new controller starts with one
    /// auto-named tab, tab0.
    /// </summary>
    public UIControllerData()
    {
        if (controllerTabData.Count <= 0)
        {
            AddControllerTabData(string.Empty);
        }
    }

    public int TabCount
    {
        get {
            return controllerTabData.Count;
        }
    }

    /// <summary>
    /// Same rules as AddControllerData applied to tab names: empty means auto name, and an exact
    /// duplicate logs an error and returns false.
    /// </summary>
    public bool AddControllerTabData(string tabName)
    {
        string name = string.IsNullOrEmpty(tabName) ? GetAutoTabName():tabName;

        ControllerTabData data = new ControllerTabData() {
            tabName=name,
        };

        if (GetControllerData(name) == null)
        {
            controllerTabData.Add(data);
            return true;
        }
        else
        {
            Debug.LogErrorFormat("添加页签名称重复：{0}", name);
            return false;
        }

    }


    public ControllerTabData GetControllerData(string name)
    {
        return controllerTabData.Where(a => a.tabName.Equals(name)).FirstOrDefault();
    }

    /// <summary>
    /// Mirrors GetAutoCtrlName with the prefix tab: tab0 and tab3 give tab1, tab0 and tab1 give
    /// tab2, and no matching tab gives tab0.
    /// </summary>
    public string GetAutoTabName()
    {
        Regex rgx = new Regex("^tab\\d*$"); //规则：tab加数值
        List<int> indexList = new List<int>();

        foreach (ControllerTabData data in controllerTabData)
        {
            if (rgx.IsMatch(data.tabName))
            {
                int index = 0;
                string str = data.tabName.Replace("tab", "");
                if (int.TryParse(str, out index))
                {
                    indexList.Add(index);
                }
            }
        }

        if (indexList.Count > 0)
        {
            indexList.Sort();

            for (int i = 0; i < indexList[indexList.Count-1]; i++)
            {
                if (!indexList.Contains(i))
                {
                    return "tab" + i.ToString();
                }
            }
            return "tab" + (indexList[indexList.Count - 1]+1).ToString();
        }

        return "tab" + 0;
    }

    public void MoveTabUp(int index)
    {
        UEUtility.SwapListItem(controllerTabData, index, index - 1);
    }

    public void MoveTabDown(int index)
    {
        UEUtility.SwapListItem(controllerTabData, index, index + 1);
    }

}

[Serializable]
public class ControllerTabData
{

    public string tabName;

    //存放一系列要执行的动作
    public List<UIActionData> uiActionData = new List<UIActionData>();

    public float delayTime;

    public bool ignore;

    /// <summary>
    /// Seeds one UIActionData whose actionType defaults to Display, the first enum member, so a new
    /// tab never has an empty action list.
    /// </summary>
    public ControllerTabData()
    {
        if (uiActionData.Count <= 0)
        {
            uiActionData.Add(new UIActionData());
        }
    }
}

/// <summary>
/// Flat record carrying the parameters for every action type.
/// </summary>
[Serializable]
public class UIActionData
{
    public UIActionType actionType;

    public float animTime = 1;

    public string gameObjectPath;

    /// <summary>
    /// go, target and endValueTransform are NonSerialized, so they are not stored in the asset and
    /// stay null after loading until code sets them; gameObjectPath is the stored string.
    /// </summary>
    [NonSerialized]
    public GameObject go;

    public float duration = 1;


    public bool boolParam;
    public string stringParam;

    public Vector3 vecParam;

    public bool isShow;

    //设置坐标参数
    public Vector3 posValue;
    public bool byAnim;

    //设置置灰参数
    public bool isGray;

    public string audioId;


    //动画接口
    public UEAnimationType animationType;

    public float delay = 0f;
    public DG.Tweening.Ease easeType = DG.Tweening.Ease.OutQuad;

    public SerializeAnimationCurve easeCurve = new SerializeAnimationCurve();
    public DG.Tweening.LoopType loopType;
    public int loops = 1;

    public string id = "";

    public bool isRelative;
    public bool isFrom;
    public bool isIndependentUpdate;

    //AddComponent,因非Unity原生类型，可能需要特殊处理
    [NonSerialized]
    public Component target;

    public bool useTargetAsV3;

    public bool customBeginValue;
    
    public MoveType moveType;

    public float xFloat;
    public float yFloat;

    public float beginValudeFloat;
    public float endValueFloat;

    public Vector3 beginValueV3;
    public Vector3 endValueV3;
    public Vector2 endValueV2;
    public Color beginValueColor = Color.white;
    public Color endValueColor = Color.white;

    public string endValueString = "";
    [NonSerialized]
    public Transform endValueTransform;
    public Rect endValueRect = new Rect(0, 0, 0, 0);

    public bool optionalBool0;
    public bool optionalBool1;
    public float optionalFloat0;
    public int optionalInt0;

    public DG.Tweening.RotateMode optionalRotationMode;

    public DG.Tweening.ScrambleMode optionalScrambleMode;
    public DG.Tweening.ShakeRandomnessMode optionalShakeRandomnessMode;
    public string optionalString;

    public bool isTouch;

}

}
