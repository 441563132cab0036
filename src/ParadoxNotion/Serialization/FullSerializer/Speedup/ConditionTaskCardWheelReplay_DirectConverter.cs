/*
 * Handles FullSerializer conversion of ConditionTaskCardWheelReplay condition tasks, which carry
 * only the invert flag, active flag, node reference and agent override. DoSerialize writes the two
 * flags and the agent override, each paired with the same field of a shared default instance.
 * DoDeserialize reads those keys plus "_node" back, and CreateInstance returns the blank task it
 * fills. All member results are merged into one fsResult.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class ConditionTaskCardWheelReplay_DirectConverter : fsDirectConverter<ConditionTaskCardWheelReplay>, fsIAotConverter
	{
		/// <summary>
		/// Four-member layout record; its JSON keys are the same literal strings used in both
		/// methods below.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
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

		private static ConditionTaskCardWheelReplay _defaultModel;

		/// <summary>
		/// Default instance created on first access and kept for the converter type's lifetime;
		/// callers only read from it.
		/// </summary>
		private static ConditionTaskCardWheelReplay defaultModel
		{
			get
			{
				if (ConditionTaskCardWheelReplay_DirectConverter._defaultModel == null)
				{
					ConditionTaskCardWheelReplay_DirectConverter._defaultModel = new ConditionTaskCardWheelReplay();
				}
				return ConditionTaskCardWheelReplay_DirectConverter._defaultModel;
			}
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get
			{
				return this._versionInfo;
			}
		}

		protected override fsResult DoSerialize(ConditionTaskCardWheelReplay model, Dictionary<string, fsData> serialized)
		{
			fsResult fsResult = fsResult.Success;
			ConditionTaskCardWheelReplay currentDefault = ConditionTaskCardWheelReplay_DirectConverter.defaultModel;
			// The default field is supplied next to each live value so the base call has a
			// baseline for the member.
			fsResult += base.SerializeMember<bool>(serialized, null, "_invert", model._invert, currentDefault._invert, false);
			fsResult += base.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, currentDefault._isActive, false);
			fsResult += base.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, currentDefault.overrideAgent, false);
			return fsResult;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskCardWheelReplay model)
		{
			fsResult fsResult = fsResult.Success;
			// DeserializeMember must assign its out argument, so the model's prior value is always
			// replaced by the deserialized one.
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
			return fsResult;
		}

		public override object CreateInstance(fsData data, Type storageType)
		{
			// Ignores both arguments and constructs a default task to be filled by DoDeserialize.
			return new ConditionTaskCardWheelReplay();
		}
	}
}
