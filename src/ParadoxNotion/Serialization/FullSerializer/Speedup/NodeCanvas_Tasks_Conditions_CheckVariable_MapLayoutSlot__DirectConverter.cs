/*
 * Turns a CheckVariable<MapLayoutSlot> condition into fsData dictionary entries and rebuilds it
 * from them, one hand-written call per member. A static default instance, created on first
 * serialization, supplies the default of each member passed to SerializeMember. Deserialization
 * copies each member to a local, passes it by ref to DeserializeMember, then assigns it back,
 * covering the five serialized members plus _node. Every per-member result is merged into a single
 * returned fsResult. CreateInstance gives the fresh object, and VersionInfo reports the member
 * table.
 */
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Conditions;
using ParadoxNotion.Serialization;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class NodeCanvas_Tasks_Conditions_CheckVariable_MapLayoutSlot__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Conditions.CheckVariable<MapLayoutSlot>>, fsIAotConverter {

		/// <summary>
		/// Cached default model; null before the first access through defaultModel.
		/// </summary>
		private static NodeCanvas.Tasks.Conditions.CheckVariable<MapLayoutSlot> _defaultModel;
		private static NodeCanvas.Tasks.Conditions.CheckVariable<MapLayoutSlot> defaultModel { 
			get {
				// The null check makes creation happen once, and then the same instance is
				// returned on every later access.
				if (_defaultModel == null) {
					_defaultModel = new NodeCanvas.Tasks.Conditions.CheckVariable<MapLayoutSlot>();
				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Six entries, including _node, each with the same string as member name and JSON key.
		/// IsConstructorPublic is true, matching the public parameterless constructor that
		/// CreateInstance calls.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[] {
				new fsAotVersionInfo.Member() { MemberName = "valueA", JsonName = "valueA", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" },
				new fsAotVersionInfo.Member() { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>" },
				new fsAotVersionInfo.Member() { MemberName = "_invert", JsonName = "_invert", StorageType = "bool" },
				new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
				new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
				new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" },
			}
		};
		/// <summary>
		/// Always hands back the same _versionInfo object, created when the converter was
		/// constructed.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get {
				return this._versionInfo;
			}
		}

		protected override fsResult DoSerialize(NodeCanvas.Tasks.Conditions.CheckVariable<MapLayoutSlot> model, Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			// This alias supplies the per-member defaults for the five SerializeMember calls.
			var defaultModel = NodeCanvas_Tasks_Conditions_CheckVariable_MapLayoutSlot__DirectConverter.defaultModel;

			// The null argument is the override converter type for this member; each call in this
			// method passes null, and false as the last argument.
			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>(serialized, null, "valueA", model.valueA, defaultModel.valueA, false);
			result += this.SerializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>(serialized, null, "valueB", model.valueB, defaultModel.valueB, false);
			result += this.SerializeMember<bool>(serialized, null, "_invert", model._invert, defaultModel._invert, false);
			result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
			result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);
			// Merged result over five members; no call is skipped when an earlier one fails.
			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Conditions.CheckVariable<MapLayoutSlot> model) {
			var result = fsResult.Success;

			// Read-modify-write per member: the current value goes in through ref, and whatever
			// comes back is stored on the model, even after a failed read.
			var t_valueA = model.valueA;

			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>(data, null, "valueA", ref t_valueA);
			model.valueA = t_valueA;
			var t_valueB = model.valueB;

			result += this.DeserializeMember<NodeCanvas.Framework.BBParameter<MapLayoutSlot>>(data, null, "valueB", ref t_valueB);
			model.valueB = t_valueB;
			var t__invert = model._invert;

			result += this.DeserializeMember<bool>(data, null, "_invert", ref t__invert);
			model._invert = t__invert;
			var t__node = model._node;

			// Only DoDeserialize touches _node; the serialize side leaves it out of the
			// dictionary.
			result += this.DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref t__node);
			model._node = t__node;
			var t__isActive = model._isActive;

			result += this.DeserializeMember<bool>(data, null, "_isActive", ref t__isActive);
			model._isActive = t__isActive;
			var t_overrideAgent = model.overrideAgent;

			result += this.DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			// Six merged outcomes; the caller sees a failure if any read fails, with every member
			// already assigned.
			return result;
		}
		/// <summary>
		/// Builds the target without reading data or storageType; all member values come later from
		/// DoDeserialize.
		/// </summary>
		public override object CreateInstance(fsData data, System.Type storageType) {
			return new NodeCanvas.Tasks.Conditions.CheckVariable<MapLayoutSlot>() { };
		}
	}
}
