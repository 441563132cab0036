/*
 * Maps ConditionTaskCardScore condition tasks to and from named fsData entries with hand-written
 * member access. Besides the invert flag, active flag and agent override shared by the other task
 * converters here, it handles three score-specific members: a blackboard-bound bool for the
 * original score value, a nested CheckType enum and a blackboard-bound int value. DoSerialize
 * writes these members next to the field of a lazily built default instance, and DoDeserialize
 * reads the same keys plus "_node" into the model. All per-member results are summed into the
 * returned fsResult.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class ConditionTaskCardScore_DirectConverter : fsDirectConverter<ConditionTaskCardScore>, fsIAotConverter
	{
		/// <summary>
		/// Describes the seven members this converter expects, in the order DoDeserialize reads
		/// them; a new or renamed field on the task needs a matching entry here and matching calls
		/// below.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member
				{
					MemberName = "m_getOriginalScoreValue",
					JsonName = "m_getOriginalScoreValue",
					StorageType = "NodeCanvas.Framework.BBParameter<bool>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = "m_checkType",
					JsonName = "m_checkType",
					StorageType = "ConditionTaskCardScore.CheckType"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = "m_value",
					JsonName = "m_value",
					StorageType = "NodeCanvas.Framework.BBParameter<int>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = "_invert",
					JsonName = "_invert",
					StorageType = "bool"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = "_node",
					JsonName = "_node",
					StorageType = "NodeCanvas.Framework.Node"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = "_isActive",
					JsonName = "_isActive",
					StorageType = "bool"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = "overrideAgent",
					JsonName = "overrideAgent",
					StorageType = "NodeCanvas.Framework.Task.TaskAgent"
				}
			}
		};

		private static ConditionTaskCardScore _defaultModel;

		/// <summary>
		/// Lazily creates one default ConditionTaskCardScore and reuses it for every serialization;
		/// nothing here resets it, so it must stay unmodified.
		/// </summary>
		private static ConditionTaskCardScore defaultModel
		{
			get
			{
				if (ConditionTaskCardScore_DirectConverter._defaultModel == null)
				{
					ConditionTaskCardScore_DirectConverter._defaultModel = new ConditionTaskCardScore();
				}
				return ConditionTaskCardScore_DirectConverter._defaultModel;
			}
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get
			{
				return this._versionInfo;
			}
		}

		protected override fsResult DoSerialize(ConditionTaskCardScore model, Dictionary<string, fsData> serialized)
		{
			fsResult fsResult = fsResult.Success;
			ConditionTaskCardScore currentDefault = ConditionTaskCardScore_DirectConverter.defaultModel;
			// Both BBParameter members are passed as whole parameter objects, not as their current
			// values, so any blackboard binding they carry is serialized through the BBParameter
			// type rather than flattened here.
			fsResult += base.SerializeMember<BBParameter<bool>>(serialized, null, "m_getOriginalScoreValue", model.m_getOriginalScoreValue, currentDefault.m_getOriginalScoreValue, false);
			// The check type is a plain nested enum, not a blackboard parameter, so it is written
			// directly.
			fsResult += base.SerializeMember<ConditionTaskCardScore.CheckType>(serialized, null, "m_checkType", model.m_checkType, currentDefault.m_checkType, false);
			fsResult += base.SerializeMember<BBParameter<int>>(serialized, null, "m_value", model.m_value, currentDefault.m_value, false);
			fsResult += base.SerializeMember<bool>(serialized, null, "_invert", model._invert, currentDefault._invert, false);
			fsResult += base.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, currentDefault._isActive, false);
			fsResult += base.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, currentDefault.overrideAgent, false);
			return fsResult;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskCardScore model)
		{
			fsResult fsResult = fsResult.Success;
			BBParameter<bool> valueBinding_m_getOriginalScoreValue = model.m_getOriginalScoreValue;
			fsResult += base.DeserializeMember<BBParameter<bool>>(data, null, "m_getOriginalScoreValue", out valueBinding_m_getOriginalScoreValue);
			model.m_getOriginalScoreValue = valueBinding_m_getOriginalScoreValue;
			// Same out-parameter pattern as the other members: the starting value from the model
			// is replaced by whatever DeserializeMember assigns, and its result is added even if
			// it reports a failure.
			ConditionTaskCardScore.CheckType m_checkType = model.m_checkType;
			fsResult += base.DeserializeMember<ConditionTaskCardScore.CheckType>(data, null, "m_checkType", out m_checkType);
			model.m_checkType = m_checkType;
			BBParameter<int> valueBinding_m_value = model.m_value;
			fsResult += base.DeserializeMember<BBParameter<int>>(data, null, "m_value", out valueBinding_m_value);
			model.m_value = valueBinding_m_value;
			bool value = model._invert;
			fsResult += base.DeserializeMember<bool>(data, null, "_invert", out value);
			model._invert = value;
			Node value2 = model._node;
			fsResult += base.DeserializeMember<Node>(data, null, "_node", out value2);
			model._node = value2;
			bool value3 = model._isActive;
			fsResult += base.DeserializeMember<bool>(data, null, "_isActive", out value3);
			model._isActive = value3;
			NodeCanvas.Framework.Task.TaskAgent value4 = model.overrideAgent;
			fsResult += base.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", out value4);
			model.overrideAgent = value4;
			// The accumulated result carries messages from every member read; the method never
			// returns early.
			return fsResult;
		}

		public override object CreateInstance(fsData data, Type storageType)
		{
			// The incoming data and storage type are ignored; a parameterless public constructor
			// is used, as IsConstructorPublic in the layout record states.
			return new ConditionTaskCardScore();
		}
	}
}
