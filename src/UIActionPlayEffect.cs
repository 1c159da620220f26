/*
 * Defines the animation kinds that a play-animation action can choose from. Also defines an action
 * that activates its target, plays a ParticleSystem found through HasComponent, and then ends at
 * once. The prior active state is stored in oriActive so Revert can restore it.
 */
using UnityEngine;



namespace DRABELIA
{
    /// <summary>
    /// 动画曲线类型
    /// </summary>
    public enum UIActionAnimationType
    {
        Position = 0,
        Position_X,
        Position_Y,
        Alpha,
        Rotaion,
        Rotaion_X,
        Rotaion_Y,
        Rotaion_Z,
        LocalPosition,
        LocalPosition_X,
        LocalPosition_Y,
        LocalPosition_Z,
        LocalMove_X,
        LocalMove_Y,
        LocalMove_Z,
        LocalScale,
        LocalScale_X,
        LocalScale_Y,
        LocalScale_Z,
        ColorChange,
    }
	
	
	/// <summary>
	/// 播放特效类型
	/// </summary>
	public class UIActionPlayEffect : UIAction
	{
		
		public string effectID;
		public bool oriActive;
		
		public UIActionPlayEffect(GameObject go) : base(go)
		{

		}

		public override void DoAction(object param, System.Action call)
		{
			base.DoAction(param, call);
			oriActive = actionGo.activeSelf;
			actionGo.SetActive(true);
			ParticleSystem particle = null;
			// When no ParticleSystem is found, the object is still activated and the action still
			// ends.
			if (actionGo.HasComponent(out particle, false))
			{
				particle.Play();
			}

			EndAction();
		}
        
		public override void Revert()
		{
			base.Revert();
			// This restores the active state recorded at the most recent DoAction, so an inactive
			// effect object is switched off again.
			actionGo.SetActive(oriActive);
		}
	}
}
