/*
 * Converts ConditionTaskMapLayoutSlotSteps to and from an fsData dictionary keyed by field name.
 * Its own fields are m_minSteps and m_maxSteps, both BBParameter<int>. DoSerialize writes both
 * plus three task fields, each paired with the default object's value. DoDeserialize reads the
 * same keys plus _node into the object from CreateInstance. A field added to the class must be
 * added to _versionInfo and to both methods to be carried through.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class ConditionTaskMapLayoutSlotSteps_DirectConverter : fsDirectConverter<ConditionTaskMapLayoutSlotSteps>, fsIAotConverter
	{
		/// <summary>
		/// Six entries, in the same order as the reads in DoDeserialize, with the two step fields
		/// first.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_minSteps",
					JsonName = "m_minSteps",
					StorageType = "NodeCanvas.Framework.BBParameter<int>"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_maxSteps",
					JsonName = "m_maxSteps",
					StorageType = "NodeCanvas.Framework.BBParameter<int>"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "_invert",
					JsonName = "_invert",
					StorageType = "bool"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "_node",
					JsonName = "_node",
					StorageType = "NodeCanvas.Framework.Node"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "_isActive",
					JsonName = "_isActive",
					StorageType = "bool"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "overrideAgent",
					JsonName = "overrideAgent",
					StorageType = "NodeCanvas.Framework.Task.TaskAgent"
				}
			}
		};

		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get { return this._versionInfo; }
		}

		private static ConditionTaskMapLayoutSlotSteps _defaultModel;

		/// <summary>
		/// Lazily constructed: the getter assigns only while the static field is still null, so the
		/// reference object is built once and shared.
		/// </summary>
		private static ConditionTaskMapLayoutSlotSteps defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new ConditionTaskMapLayoutSlotSteps();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(
			ConditionTaskMapLayoutSlotSteps model,
			Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			var context = defaultModel;

			// Each step count goes under its own key, paired with the default instance's
			// corresponding BBParameter.
			result += SerializeMember(serialized, null, "m_minSteps", model.m_minSteps, context.m_minSteps, false);
			result += SerializeMember(serialized, null, "m_maxSteps", model.m_maxSteps, context.m_maxSteps, false);
			result += SerializeMember(serialized, null, "_invert", model._invert, context._invert, false);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, context._isActive, false);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, context.overrideAgent, false);

			return result;
		}

		protected override fsResult DoDeserialize(
			Dictionary<string, fsData> data,
			ref ConditionTaskMapLayoutSlotSteps model)
		{
			// Results accumulate through +. Since nothing returns early, all six members are read
			// and the caller gets one combined fsResult.
			fsResult result = fsResult.Success;

			var obj_m_minSteps = model.m_minSteps;
			// Because obj_m_minSteps is an out argument, the field is set to whatever
			// DeserializeMember assigns, whether or not data has the key. The copy taken just
			// above does not reach the call.
			result += DeserializeMember(data, null, "m_minSteps", out obj_m_minSteps);
			model.m_minSteps = obj_m_minSteps;

			var obj_m_maxSteps = model.m_maxSteps;
			result += DeserializeMember(data, null, "m_maxSteps", out obj_m_maxSteps);
			model.m_maxSteps = obj_m_maxSteps;

			var obj__invert = model._invert;
			result += DeserializeMember(data, null, "_invert", out obj__invert);
			model._invert = obj__invert;

			var obj__node = model._node;
			result += DeserializeMember(data, null, "_node", out obj__node);
			model._node = obj__node;

			var obj__isActive = model._isActive;
			result += DeserializeMember(data, null, "_isActive", out obj__isActive);
			model._isActive = obj__isActive;

			var obj_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, "overrideAgent", out obj_overrideAgent);
			model.overrideAgent = obj_overrideAgent;

			return result;
		}

		public override object CreateInstance(fsData data, Type storageType)
		{
			// data and storageType are unused, and a fresh instance is returned on each call for
			// DoDeserialize to fill.
			return new ConditionTaskMapLayoutSlotSteps();
		}
	}
}
