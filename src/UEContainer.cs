/*
 * Extends the base element with one serialized inspector flag, exportDerivedUGUIBase.
 */
using UnityEngine;

namespace DRABELIA
{
	public class UEContainer : UEElement
	{
		[Tooltip("单独导出时，派生于UGUIBase")]
		public bool exportDerivedUGUIBase;
	}
}
