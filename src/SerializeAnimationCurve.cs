/*
 * Keeps an AnimationCurve as a list of plain keyframe records that Unity can serialize, and
 * rebuilds a curve from that list on each read. Writing AnimCurve replaces the list with one
 * record per key of the given curve. SerKeyFrame copies a Keyframe's time, value, tangents and
 * weights and weighted mode when it is built, and ToKeyFrame makes a new Keyframe from those
 * fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRABELIA
{
	/// <summary>
	/// 可序列化的曲线类
	/// </summary>
	[Serializable]
	public class SerializeAnimationCurve
	{
		/// <summary>
		/// 序列化关键帧数组
		/// </summary>
		public List<SerKeyFrame> m_AnimCurveKeyFrameList;
		/// <summary>
		/// 关键帧数组变曲线
		/// </summary>
		public AnimationCurve AnimCurve
		{
			get
			{
				Keyframe[] tempkeyFrame;
				if (m_AnimCurveKeyFrameList != null)
				{
					tempkeyFrame = new Keyframe[m_AnimCurveKeyFrameList.Count];

					for (int i = 0; i < m_AnimCurveKeyFrameList.Count; i++)
					{
						tempkeyFrame[i] = m_AnimCurveKeyFrameList[i].ToKeyFrame();
					}
				}
				else
				{
					// With no list, a read falls back to a straight line from (0,0) to (1,1).
					tempkeyFrame = AnimationCurve.Linear(0, 0, 1, 1).keys;
				}

				// Each read builds a new curve, so changes made to the returned curve are kept
				// only if it is assigned back to AnimCurve.
				return new AnimationCurve(tempkeyFrame);
			}
			set {
				// The old records are dropped first, so the list holds only the keys of the
				// assigned curve.
				m_AnimCurveKeyFrameList.Clear();
				foreach (var item in value.keys)
				{
					m_AnimCurveKeyFrameList.Add(new SerKeyFrame(item));
				}
			}
		}
		/// <summary>
		/// 构造函数
		/// </summary>
		public SerializeAnimationCurve()
		{
			m_AnimCurveKeyFrameList = new List<SerKeyFrame>();
			AnimCurve = AnimationCurve.Linear(0, 0, 1, 1);
		}
	}

	/// <summary>
	/// 序列化的关键帧类
	/// </summary>
	[Serializable]
	public class SerKeyFrame
	{
		/// <summary>
		/// 时间
		/// </summary>
		public float m_Time;
		/// <summary>
		/// 值
		/// </summary>
		public float m_Value;
		/// <summary>
		/// 入切线
		/// </summary>
		public float m_InTangent;
		/// <summary>
		/// 出切线
		/// </summary>
		public float m_OutTangent;
		/// <summary>
		/// 切线模式
		/// </summary>
		public int m_TangentMode;
		/// <summary>
		/// 权重模式
		/// </summary>
		public WeightedMode m_WeightedMode;
		/// <summary>
		/// 入权重
		/// </summary>
		public float m_InWeight;
		/// <summary>
		/// 出权重
		/// </summary>
		public float m_OutWeight;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="keyframe"></param>
		public SerKeyFrame(Keyframe keyframe)
		{
			m_Time = keyframe.time;
			m_Value = keyframe.value;
			m_InTangent = keyframe.inTangent;
			m_OutTangent = keyframe.outTangent;
			m_WeightedMode = keyframe.weightedMode;
			m_InWeight = keyframe.inWeight;
			m_OutWeight = keyframe.outWeight;
			m_TangentMode = 0;
		}
		/// <summary>
		/// 转关键帧类
		/// </summary>
		/// <returns></returns>
		public Keyframe ToKeyFrame()
		{
			// The Keyframe is rebuilt from time, value, both tangents, both weights and the weighted mode.
			Keyframe keyframe = new Keyframe(m_Time, m_Value, m_InTangent, m_OutTangent, m_InWeight, m_OutWeight);
			keyframe.weightedMode = m_WeightedMode;
			return keyframe;
		}
	}
}
