/*
 * Reads and writes ConditionTaskCardTraitKeywords condition tasks as named fsData entries without
 * reflection. Its task-specific members are a ConditionMode, a nested CheckType enum, a single
 * blackboard-bound keyword and a blackboard-bound list of keywords; the remaining members are the
 * invert flag, active flag, node reference and agent override. DoSerialize pairs each written
 * field with the same field on a cached default instance, DoDeserialize assigns each key's result
 * back onto the model, and CreateInstance provides the blank object to fill. Results from all
 * members are merged into one fsResult.
 */
using System;
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class ConditionTaskCardTraitKeywords_DirectConverter : fsDirectConverter<ConditionTaskCardTraitKeywords>, fsIAotConverter
	{
		/// <summary>
		/// Eight-entry layout record; the storage type strings, including the nested
		/// List&lt;Keyword&gt; parameter, must keep matching the real field types, and the JSON
		/// keys must match the strings passed to SerializeMember and DeserializeMember.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member
				{
					MemberName = "m_mode",
					JsonName = "m_mode",
					StorageType = "ConditionMode"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = "m_checkType",
					JsonName = "m_checkType",
					StorageType = "ConditionTaskCardTraitKeywords.CheckType"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = "m_keyword",
					JsonName = "m_keyword",
					StorageType = "NodeCanvas.Framework.BBParameter<Keyword>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = "m_keywords",
					JsonName = "m_keywords",
					StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<Keyword>>"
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

		private static ConditionTaskCardTraitKeywords _defaultModel;

		/// <summary>
		/// Shared default instance, created on the first call and returned unchanged afterwards;
		/// every converter of this type reads from the same object.
		/// </summary>
		private static ConditionTaskCardTraitKeywords defaultModel
		{
			get
			{
				if (ConditionTaskCardTraitKeywords_DirectConverter._defaultModel == null)
				{
					ConditionTaskCardTraitKeywords_DirectConverter._defaultModel = new ConditionTaskCardTraitKeywords();
				}
				return ConditionTaskCardTraitKeywords_DirectConverter._defaultModel;
			}
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo
		{
			get
			{
				return this._versionInfo;
			}
		}

		protected override fsResult DoSerialize(ConditionTaskCardTraitKeywords model, Dictionary<string, fsData> serialized)
		{
			fsResult fsResult = fsResult.Success;
			ConditionTaskCardTraitKeywords currentDefault = ConditionTaskCardTraitKeywords_DirectConverter.defaultModel;
			// Mode and check type are plain enums passed by value, unlike the keyword members,
			// which go through BBParameter wrappers.
			fsResult += base.SerializeMember<ConditionMode>(serialized, null, "m_mode", model.m_mode, currentDefault.m_mode, false);
			fsResult += base.SerializeMember<ConditionTaskCardTraitKeywords.CheckType>(serialized, null, "m_checkType", model.m_checkType, currentDefault.m_checkType, false);
			// The single keyword and the keyword list are written on every call regardless of
			// m_checkType; this converter does not choose between them.
			fsResult += base.SerializeMember<BBParameter<Keyword>>(serialized, null, "m_keyword", model.m_keyword, currentDefault.m_keyword, false);
			fsResult += base.SerializeMember<BBParameter<List<Keyword>>>(serialized, null, "m_keywords", model.m_keywords, currentDefault.m_keywords, false);
			fsResult += base.SerializeMember<bool>(serialized, null, "_invert", model._invert, currentDefault._invert, false);
			fsResult += base.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, currentDefault._isActive, false);
			fsResult += base.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, currentDefault.overrideAgent, false);
			return fsResult;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ConditionTaskCardTraitKeywords model)
		{
			fsResult fsResult = fsResult.Success;
			// The model's current mode seeds the local, but as an out argument it is always
			// overwritten by DeserializeMember before being assigned back.
			ConditionMode m_mode = model.m_mode;
			fsResult += base.DeserializeMember<ConditionMode>(data, null, "m_mode", out m_mode);
			model.m_mode = m_mode;
			ConditionTaskCardTraitKeywords.CheckType m_checkType = model.m_checkType;
			fsResult += base.DeserializeMember<ConditionTaskCardTraitKeywords.CheckType>(data, null, "m_checkType", out m_checkType);
			model.m_checkType = m_checkType;
			BBParameter<Keyword> valueBinding_m_keyword = model.m_keyword;
			fsResult += base.DeserializeMember<BBParameter<Keyword>>(data, null, "m_keyword", out valueBinding_m_keyword);
			model.m_keyword = valueBinding_m_keyword;
			BBParameter<List<Keyword>> valueBinding_m_keywords = model.m_keywords;
			// The list parameter is deserialized as a whole BBParameter object and replaces the
			// model's field.
			fsResult += base.DeserializeMember<BBParameter<List<Keyword>>>(data, null, "m_keywords", out valueBinding_m_keywords);
			model.m_keywords = valueBinding_m_keywords;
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
			// Returns the sum of all eight member results; a failed member does not stop the
			// members read after it.
			return fsResult;
		}

		public override object CreateInstance(fsData data, Type storageType)
		{
			// The arguments are not inspected; a new task built by its public parameterless
			// constructor is returned for DeserializeMember calls to populate.
			return new ConditionTaskCardTraitKeywords();
		}
	}
}
