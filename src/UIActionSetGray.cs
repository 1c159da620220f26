/*
 * Grey-out action: DoAction records the current isGray of the object's UEElement and writes the
 * configured value, finishing at once; Revert writes the recorded value back.
 */
using System;
using UnityEngine;

namespace DRABELIA
{
public class UIActionSetGray : UIAction
{
	public bool isGray;

	private bool oriIsGray;
	
	public UIActionSetGray(GameObject go, bool isGray) : base(go)
	{
		this.isGray = isGray;
	}

	public override void DoAction(object param, Action call)
	{
		base.DoAction(param, call);
		if (actionGo.GetComponent<UEElement>() != null)
		{
			oriIsGray = actionGo.GetComponent<UEElement>().isGray;
			actionGo.GetComponent<UEElement>().isGray = isGray;
		}
		Debug.Log("置灰控制播放" + isGray);
		EndAction();
	}

	public override void SetParam(object param)
	{
		base.SetParam(param);
		isGray = (bool)param;
	}

	/// <summary>
	/// oriIsGray is only set by DoAction, so reverting before any DoAction writes false.
	/// </summary>
	public override void Revert()
	{
		base.Revert();
		if (actionGo.GetComponent<UEElement>() != null)
		{
			actionGo.GetComponent<UEElement>().isGray = oriIsGray;
		}
	}
}
}
