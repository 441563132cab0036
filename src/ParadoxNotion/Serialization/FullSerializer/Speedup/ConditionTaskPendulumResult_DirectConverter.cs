/*
 * Converts ConditionTaskPendulumResult to and from an fsData dictionary keyed by field name. Its
 * own field m_result is a BBParameter over ChanceType. DoSerialize writes four keys, each with the
 * default object's value beside it. DoDeserialize reads those four plus _node into the object from
 * CreateInstance. The key strings in both methods must stay in step with _versionInfo.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class ConditionTaskPendulumResult_DirectConverter : fsDirectConverter<ConditionTaskPendulumResult>, fsIAotConverter
	{
		/// <summary>
		/// The five entries mirror the reads in DoDeserialize, in the same order.
		/// IsConstructorPublic matches the parameterless construction used below.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_result",
					JsonName = "m_result",
					StorageType = "NodeCanvas.Framework.BBParameter<ChanceType>"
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

		private static ConditionTaskPendulumResult _defaultModel;

		/// <summary>
		/// The default instance is made the first time serialization asks for it and kept in the
		/// static field afterward.
		/// </summary>
		private static ConditionTaskPendulumResult defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new ConditionTaskPendulumResult();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(
			ConditionTaskPendulumResult model,
			Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			var context = defaultModel;

			// m_result is the first key written, and its key string must stay equal to the
			// JsonName in _versionInfo.
			result += SerializeMember(serialized, null, "m_result", model.m_result, context.m_result, false);
			result += SerializeMember(serialized, null, "_invert", model._invert, context._invert, false);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, context._isActive, false);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, context.overrideAgent, false);

			return result;
		}

		protected override fsResult DoDeserialize(
			Dictionary<string, fsData> data,
			ref ConditionTaskPendulumResult model)
		{
			fsResult result = fsResult.Success;

			var obj_m_result = model.m_result;
			// model.m_result is overwritten with whatever DeserializeMember assigns to the out
			// local, whether or not the key is present.
			result += DeserializeMember(data, null, "m_result", out obj_m_result);
			model.m_result = obj_m_result;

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

			// The returned fsResult combines the five reads' results through +.
			return result;
		}

		public override object CreateInstance(fsData data, Type storageType)
		{
			// Ignores both arguments and returns a fresh object.
			return new ConditionTaskPendulumResult();
		}
	}
}
