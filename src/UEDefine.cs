/*
 * Lists the action kinds that UIActionData selects, plus an empty UEDefine class.
 */
using UnityEngine;

namespace DRABELIA
{
	/// <summary>
	/// 可执行的Action操作类型
	/// </summary>
	public enum UIActionType
    {
        Display = 0,
        Position = 1,
		SetGray = 2,
        PlayAudio = 3,
		PlayFrame = 4,
		PlayTransition = 5,
		PlayEffect = 6,
		PlayVideo = 7,
		PlayAnimation = 8,
		Touch = 9,
        /// <summary>
        /// Event has no explicit value, so it takes 10, one past Touch.
        /// </summary>
        Event, 
    }

    internal class UEDefine
    {

	}
}
