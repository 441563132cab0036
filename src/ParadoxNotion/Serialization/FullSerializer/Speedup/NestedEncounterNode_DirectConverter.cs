/*
 * Converts NestedEncounterNode graph nodes to and from an fsData dictionary field by field.
 * DoSerialize sends the node's own settings — encounter prefab container, condition list,
 * blackboard primer and check flag — and then the editor-side fields for position, name, tag,
 * comment, breakpoint and collapse state. Each value is paired with the same field of one lazily
 * built default node. DoDeserialize restores the same ten keys onto the node that CreateInstance
 * creates. Every member's fsResult is merged into one return value, so one bad entry does not halt
 * the rest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using ParadoxNotion.Serialization.FullSerializer.Speedup;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class NestedEncounterNode_DirectConverter : fsDirectConverter<NestedEncounterNode> , fsIAotConverter {
		/// <summary>
		/// This table is exposed only through fsIAotConverter, via an explicit implementation.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
		private static NestedEncounterNode _defaultModel;
		/// <summary>
		/// Ten members are listed, each with a JsonName equal to its MemberName. _position is
		/// stored as a UnityEngine.Vector2, and three of the fields are strings.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
			new fsAotVersionInfo.Member() { MemberName = "m_encounterPrefab", JsonName = "m_encounterPrefab", StorageType = "AssetBundleLinkContainer" },
			new fsAotVersionInfo.Member() { MemberName = "m_conditions", JsonName = "m_conditions", StorageType = "System.Collections.Generic.List<NodeCanvas.Framework.ConditionTask>" },
			new fsAotVersionInfo.Member() { MemberName = "m_bbPrimer", JsonName = "m_bbPrimer", StorageType = "BlackboardPrimer" },
			new fsAotVersionInfo.Member() { MemberName = "isChecked", JsonName = "isChecked", StorageType = "bool" },
			new fsAotVersionInfo.Member() { MemberName = "_position", JsonName = "_position", StorageType = "UnityEngine.Vector2" },
			new fsAotVersionInfo.Member() { MemberName = "_name", JsonName = "_name", StorageType = "string" },
			new fsAotVersionInfo.Member() { MemberName = "_tag", JsonName = "_tag", StorageType = "string" },
			new fsAotVersionInfo.Member() { MemberName = "_comment", JsonName = "_comment", StorageType = "string" },
			new fsAotVersionInfo.Member() { MemberName = "_isBreakpoint", JsonName = "_isBreakpoint", StorageType = "bool" },
			new fsAotVersionInfo.Member() { MemberName = "_collapsed", JsonName = "_collapsed", StorageType = "bool" }
		}};

		private static NestedEncounterNode defaultModel {
			get {
				// The node is constructed once, on first use, and reused by every later
				// DoSerialize call through the static field.
				if (_defaultModel == null) {
					_defaultModel = new NestedEncounterNode();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(NestedEncounterNode model, Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			// Every SerializeMember call below receives its second value from this one object.
			var reference = defaultModel;

			result += SerializeMember(serialized, null, "m_encounterPrefab", model.m_encounterPrefab, reference.m_encounterPrefab);
			// m_conditions is a List<ConditionTask> passed as a single value, together with the
			// default node's list.
			result += SerializeMember(serialized, null, "m_conditions", model.m_conditions, reference.m_conditions);
			result += SerializeMember(serialized, null, "m_bbPrimer", model.m_bbPrimer, reference.m_bbPrimer);
			result += SerializeMember(serialized, null, "isChecked", model.isChecked, reference.isChecked);
			// _position is a Vector2 struct, so the model's and the default's values are passed as
			// copies.
			result += SerializeMember(serialized, null, "_position", model._position, reference._position);
			result += SerializeMember(serialized, null, "_name", model._name, reference._name);
			result += SerializeMember(serialized, null, "_tag", model._tag, reference._tag);
			result += SerializeMember(serialized, null, "_comment", model._comment, reference._comment);
			result += SerializeMember(serialized, null, "_isBreakpoint", model._isBreakpoint, reference._isBreakpoint);
			result += SerializeMember(serialized, null, "_collapsed", model._collapsed, reference._collapsed);
			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NestedEncounterNode model) {
			var result = fsResult.Success;

			{
				// Each block copies the field into t, lets DeserializeMember overwrite t through
				// ref, and assigns t back. A missing or untouched entry therefore leaves the
				// node's existing value in place.
				var t = model.m_encounterPrefab;
				result += DeserializeMember(data, null, "m_encounterPrefab", ref t);
				model.m_encounterPrefab = t;
			}
			{
				var t = model.m_conditions;
				result += DeserializeMember(data, null, "m_conditions", ref t);
				model.m_conditions = t;
			}
			{
				var t = model.m_bbPrimer;
				result += DeserializeMember(data, null, "m_bbPrimer", ref t);
				model.m_bbPrimer = t;
			}
			{
				var t = model.isChecked;
				result += DeserializeMember(data, null, "isChecked", ref t);
				model.isChecked = t;
			}
			{
				var t = model._position;
				result += DeserializeMember(data, null, "_position", ref t);
				model._position = t;
			}
			{
				// _name, _tag and _comment are string fields. Whatever string or null
				// DeserializeMember leaves in t is stored unchanged.
				var t = model._name;
				result += DeserializeMember(data, null, "_name", ref t);
				model._name = t;
			}
			{
				var t = model._tag;
				result += DeserializeMember(data, null, "_tag", ref t);
				model._tag = t;
			}
			{
				var t = model._comment;
				result += DeserializeMember(data, null, "_comment", ref t);
				model._comment = t;
			}
			{
				var t = model._isBreakpoint;
				result += DeserializeMember(data, null, "_isBreakpoint", ref t);
				model._isBreakpoint = t;
			}
			{
				var t = model._collapsed;
				result += DeserializeMember(data, null, "_collapsed", ref t);
				model._collapsed = t;
			}

			// The merged result reports failure if any of the ten DeserializeMember calls failed.
			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) {
			// Every call returns a new node regardless of the data, and DoDeserialize then fills
			// its fields.
			return new NestedEncounterNode();
		}

	}
}
