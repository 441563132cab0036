/*
 * Reads and writes ConditionTaskMapLayoutSlotPosition as an fsData dictionary keyed by field name.
 * Its own field is a BBParameter of Vector2. DoSerialize emits four entries and leaves out _node,
 * while DoDeserialize reads five entries into an instance produced by CreateInstance. The key
 * strings in both methods must match the JsonName values in _versionInfo.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class ConditionTaskMapLayoutSlotPosition_DirectConverter : fsDirectConverter<ConditionTaskMapLayoutSlotPosition>, fsIAotConverter
	{
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member()
				{
					MemberName = "m_position",
					JsonName = "m_position",
					StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"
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

		/// <summary>
		/// This is an explicit interface implementation, so VersionInfo is reachable only through a
		/// reference typed as fsIAotConverter.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get { return this._versionInfo; }
		}

		private static ConditionTaskMapLayoutSlotPosition _defaultModel;

		/// <summary>
		/// The null check means the constructor runs once, and every later call returns the same
		/// object. Only this getter assigns the private static field.
		/// </summary>
		private static ConditionTaskMapLayoutSlotPosition defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new ConditionTaskMapLayoutSlotPosition();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(
			ConditionTaskMapLayoutSlotPosition model,
			Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			var context = defaultModel;

			// The second value passed is the default object's m_position, so SerializeMember
			// receives both the current and the default value for this key.
			result += SerializeMember(serialized, null, "m_position", model.m_position, context.m_position, false);
			result += SerializeMember(serialized, null, "_invert", model._invert, context._invert, false);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, context._isActive, false);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, context.overrideAgent, false);

			return result;
		}

		protected override fsResult DoDeserialize(
			Dictionary<string, fsData> data,
			ref ConditionTaskMapLayoutSlotPosition model)
		{
			// Starts as success, and each member's result is added with +. No step returns early,
			// so every member is attempted even after one fails.
			fsResult result = fsResult.Success;

			var obj_m_position = model.m_position;
			result += DeserializeMember(data, null, "m_position", out obj_m_position);
			model.m_position = obj_m_position;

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
			// Both parameters are ignored, so what is returned never depends on the incoming data.
			return new ConditionTaskMapLayoutSlotPosition();
		}
	}
}
