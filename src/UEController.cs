/*
 * Builds UIControllers from a cloned copy of ueControllerData in Awake, then plays each one at the
 * Unity lifecycle point named by its autoPlayType. Init walks controller data, then tab data, then
 * action data. It resolves each action's target by path under this transform when none is set, and
 * builds the action through UIActionFactory. Public methods find controllers by name or index and
 * forward Play, RePlay and Revert to them. Revert is refused while any controller has a
 * selectedIndex other than -1. Other methods reach into the tabs to hand out an audio playback
 * delegate or to replace an action's parameter.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRABELIA
{
    /// <summary>
    /// UIController多状态管理
    /// </summary>
    [AddComponentMenu("UE/UE Controller")]
    public class UEController : MonoBehaviour
    {
        /// <summary>
        /// Init clones this before reading it, so go references filled in from paths are written to
        /// the copy and the assigned asset stays unchanged.
        /// </summary>
        public UEControllerData ueControllerData;

        private List<UIController> controllers = new List<UIController>();
        public List<UIController> Controllers { get { return controllers; } }
	
        /// <summary>
        /// Init fills these three arrays. Awake and Start run once, but OnEnable runs on every
        /// enable, so onEnablePlayCtrl controllers play again each time the object is re-enabled.
        /// </summary>
        private UIController[] awakePlayCtrl;
        private UIController[] onEnablePlayCtrl;
        private UIController[] startPlayCtrl;

        void Awake()
        {
            // Init has to come first. Unity calls Awake before OnEnable and Start, so the three
            // arrays are filled before those callbacks read them.
            Init();
            PlayControllers(awakePlayCtrl);
        }

        void OnEnable()
        {
            PlayControllers(onEnablePlayCtrl);
        }

        void Start()
        {
            PlayControllers(startPlayCtrl);
        }

        void Init()
        {
            // With no data, the controller list stays empty and the arrays stay null, which
            // PlayControllers accepts by doing nothing.
            if (ueControllerData == null)
            {
                return;
            }
            UEControllerData data = Instantiate(ueControllerData);

            controllers.Clear();

            for (int i = 0; i < data.controllerData.Count; i++)
            {
                UIControllerData cd = data.controllerData[i];
                // AddController returns null for an empty name, and then that controller's tabs
                // and actions are skipped entirely.
                UIController controller = this.AddController(cd.ctrlName, cd.autoPlayType);
                if (controller == null)
                {
                    continue;
                }
                for (int j = 0; j < cd.controllerTabData.Count; j++)
                {
                    ControllerTabData ctd = cd.controllerTabData[j];
                    ControllerTab tab = controller.AddTab(ctd.tabName, ctd.delayTime);
                    tab.ignore = ctd.ignore;
                    for (int k = 0; k < ctd.uiActionData.Count; k++)
                    {
                        UIActionData uad = ctd.uiActionData[k];
                        // A go that is already set wins. Otherwise the target is looked up by
                        // gameObjectPath under this transform. An empty or unmatched path leaves
                        // go null, so the factory yields null for target-bound types and AddAction
                        // drops it.
                        if (uad.go == null)
                        {
                            Transform childTf = null;
                            if (!string.IsNullOrEmpty(uad.gameObjectPath))
                            {
                                childTf = transform.FindComponent<Transform>(uad.gameObjectPath);
                            }
							
                            uad.go = childTf == null ? null : childTf.gameObject;
                        }
                        //根据每个Action对应的type创建action，并添加到Tab对应的action队列里
                        tab.AddAction(UIActionFactory.CreateUIAction(uad));
                    }
                }
            }
            // A controller whose autoPlayType is none of these three values is never played
            // automatically and must be started through Play or PlayAll.
            awakePlayCtrl = controllers.Where(a=>a.autoPlayType.Equals(AutoPlayTimingType.Awake)).ToArray();
            onEnablePlayCtrl = controllers.Where(a=>a.autoPlayType.Equals(AutoPlayTimingType.OnEnable)).ToArray();
            startPlayCtrl = controllers.Where(a=>a.autoPlayType.Equals(AutoPlayTimingType.Start)).ToArray();

        }
		
        /// <summary>
        /// 添加controller
        /// </summary>
        /// <returns>返回生成的控制器.</returns>
        /// <param name="ctrlName">控制器名.</param>
        UIController AddController(string ctrlName, AutoPlayTimingType autoPlayType)
        {
            if (string.IsNullOrEmpty(ctrlName))
            {
                return null;
            }

            UIController tempController = new UIController(ctrlName, autoPlayType);
            controllers.Add(tempController);

            return tempController;
        }

        /// <summary>
        /// 使用Controller名得到某个Controller
        /// </summary>
        /// <returns>The controller.</returns>
        /// <param name="ctrlName">Ctrl name.</param>
        public UIController GetController(string ctrlName)
        {
            // When names repeat, the first controller in insertion order is returned. When nothing
            // matches, the result is null.
            return controllers.Where(a=>a.ctrlName.Equals(ctrlName)).FirstOrDefault();
        }

        /// <summary>
        /// 使用索引得到某个Controller
        /// </summary>
        /// <returns>The controller.</returns>
        /// <param name="index">Index.</param>
        public UIController GetController(int index)
        {
            // An out-of-range index gives null, and Play or RePlay by index then does nothing.
            if (index >= 0 && index < controllers.Count)
            {
                return controllers[index];
            }

            return null;
        }

        /// <summary>
        /// 播放Controller列表下所有Controller
        /// </summary>
        /// <param name="ctrls"></param>
        void PlayControllers(UIController[] ctrls)
        {
            if (ctrls != null)
            {
                for (int i = 0; i < ctrls.Length; i++)
                {
                    ctrls[i].Play();
                }
            }
        }

        /// <summary>
        /// 播放特定名字controller
        /// </summary>
        /// <param name="ctrlName">controller名</param>
        public void Play(string ctrlName)
        {
            UIController ctrl = GetController(ctrlName);
            if (ctrl != null)
            {
                ctrl.Play();
            }
        }
        
        /// <summary>
        /// 播放特定序列controller
        /// </summary>
        /// <param name="index">序列号</param>
		public void Play(int index)
		{
			UIController ctrl = GetController(index);
			if (ctrl != null)
			{
				ctrl.Play();
			}
		}
		
		public void PlayAll()
		{
			for (int i = 0; i < controllers.Count; i++)
			{
				controllers[i].Play();
			}
		}

        /// <summary>
        /// 重新播放controller
        /// </summary>
        /// <param name="ctrlName">controller名</param>
        public void RePlay(string ctrlName)
        {
            UIController ctrl = GetController(ctrlName);
            if (ctrl != null)
            {
                ctrl.RePlay();
            }
        }
        
        /// <summary>
        /// 重新播放controller
        /// </summary>
        /// <param name="index">序列号</param>
		public void RePlay(int index)
		{
			UIController ctrl = GetController(index);
			if (ctrl != null)
			{
				ctrl.RePlay();
			}
		}
		
		public void RePlayAll()
		{
			for (int i = 0; i < controllers.Count; i++)
			{
				controllers[i].RePlay();
			}
        }

        /// <summary>
        /// 所有controller状态执行完通用完后需要revert
        /// </summary>
		public void Revert()
        {
            // A selectedIndex of -1 counts as idle. If any controller is mid-play, nothing is
            // reverted, not even the idle ones.
            if (isPlaying())
            {
                Debug.LogError("UEController正在播放中，不可Revert!");
                return;
            }
			for (int i = 0; i < controllers.Count; i++)
            {
                controllers[i].Revert();
			}
        }
		
		public bool isPlaying()
		{
			for (int i = 0; i < controllers.Count; i++)
			{
				// One controller with a tab selected is enough to report the whole component as
				// playing.
				if(controllers[i].selectedIndex != -1)
				{
					return true;
				}
			}
			return false;
		}

		
        /// <summary>
        /// Visits every action in every tab of every controller and passes the delegate to each
        /// UIActionPlayAudio. It only reaches anything after Awake has run Init, because before
        /// that the list is empty.
        /// </summary>
        public void SetPlayAudioFanc(Action<string> fanction)
        {
            for (int i = 0; i < controllers.Count; i++)
            {
                for (int j = 0; j < controllers[i].ctrlTabList.Count; j++)
                {
                    for (int k = 0; k < controllers[i].ctrlTabList[j].openActions.Count; k++)
                    {
                        UIAction action = controllers[i].ctrlTabList[j].openActions[k];
                        if (action is UIActionPlayAudio)
                        {
                            (action as UIActionPlayAudio).SetPlayAudio(fanction);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 设置播放动画时，变动的action的参数（如position）
        /// </summary>
        /// <param name="ctrlName"> sheet的名字 </param>
        /// <param name="tabIndex"> tab的序列号 </param>
        /// <param name="actionIndex"> action的序列号 </param>
        /// <param name="param"> action的参数变量 </param>
        public void SetCtrlActionParam(string ctrlName, int tabIndex, int actionIndex,object param)
        {
            // The param object is passed through unchecked, so its type must match the cast in
            // that action's SetParam. For example, UIActionDisplay casts it to bool.
            UIAction action = GetUIAction(ctrlName, tabIndex, actionIndex);
            if (action != null)
            {
                action.SetParam(param);
            }
        }

        /// <summary>
        /// 获取对应的action
        /// </summary>
        /// <param name="ctrlName">sheet名字</param>
        /// <param name="tabIndex">tab序列号</param>
        /// <param name="actionIndex">action序列号</param>
        /// <returns></returns>
        public UIAction GetUIAction(string ctrlName, int tabIndex, int actionIndex)
        {
            // Each lookup level logs its own error naming the value that missed and then returns
            // null, so a caller can tell a bad name from a bad tab or action index.
            UIController ctroller = GetController(ctrlName);

            if (ctroller != null)
            {
                ControllerTab tab = ctroller.GetTab(tabIndex);
                if (tab != null)
                {
                    UIAction action = tab.GetUIAction(actionIndex);
                    if (action != null)
                    {
                        return action;
                    }

                    Debug.LogErrorFormat("Get UIAction failed,actionIndex={0}", actionIndex);
                    return null;
                }

                Debug.LogErrorFormat("Get ControllerTab failed,tabIndex={0}", tabIndex);
                return null;
            }

            Debug.LogErrorFormat("Get UEController failed,ctrlName={0}", ctrlName);
            return null;
        }

    }
}
