/*
 * Converts ConditionTaskMonsterDeckData to and from an fsData dictionary keyed by field name. It
 * covers five fields of its own plus the four task fields shared with the other converters here.
 * Three of its own fields are BBParameter wrappers, while aiClass and checkType are stored as
 * plain values. DoSerialize writes eight keys, each with the default object's value alongside.
 * DoDeserialize reads nine, _node included, into the object CreateInstance creates.
 */
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class ConditionTaskMonsterDeckData_DirectConverter : fsDirectConverter<ConditionTaskMonsterDeckData>, fsIAotConverter
	{
		/// <summary>
		/// Nine members, listed in the order DoDeserialize reads them. The deck storage type names
		/// a DeckType nested inside ConditionTaskMonsterDeckData.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member()
				{
					MemberName = "monsterDeckData",
					JsonName = "monsterDeckData",
					StorageType = "NodeCanvas.Framework.BBParameter<MonsterDeckData>"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "deck",
					JsonName = "deck",
					StorageType = "NodeCanvas.Framework.BBParameter<ConditionTaskMonsterDeckData.DeckType>"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "aiClass",
					JsonName = "aiClass",
					StorageType = "AIClassType"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "checkType",
					JsonName = "checkType",
					StorageType = "ParadoxNotion.CompareMethod"
				},
				new fsAotVersionInfo.Member()
				{
					MemberName = "valueB",
					JsonName = "valueB",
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

		private static ConditionTaskMonsterDeckData _defaultModel;

		/// <summary>
		/// A shared default object, built on the first DoSerialize call and reused by every later
		/// call.
		/// </summary>
		private static ConditionTaskMonsterDeckData defaultModel
		{
			get
			{
				if (_defaultModel == null)
				{
					_defaultModel = new ConditionTaskMonsterDeckData();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(
			ConditionTaskMonsterDeckData model,
			Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			var context = defaultModel;

			result += SerializeMember(serialized, null, "monsterDeckData", model.monsterDeckData, context.monsterDeckData, false);
			result += SerializeMember(serialized, null, "deck", model.deck, context.deck, false);
			// aiClass and checkType are passed as plain values rather than BBParameter wrappers,
			// matching their StorageType entries.
			result += SerializeMember(serialized, null, "aiClass", model.aiClass, context.aiClass, false);
			result += SerializeMember(serialized, null, "checkType", model.checkType, context.checkType, false);
			result += SerializeMember(serialized, null, "valueB", model.valueB, context.valueB, false);
			result += SerializeMember(serialized, null, "_invert", model._invert, context._invert, false);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, context._isActive, false);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, context.overrideAgent, false);

			return result;
		}

		protected override fsResult DoDeserialize(
			Dictionary<string, fsData> data,
			ref ConditionTaskMonsterDeckData model)
		{
			// Nine DeserializeMember results are merged into this one value, and none is checked
			// before the next read starts.
			fsResult result = fsResult.Success;

			var obj_monsterDeckData = model.monsterDeckData;
			result += DeserializeMember(data, null, "monsterDeckData", out obj_monsterDeckData);
			model.monsterDeckData = obj_monsterDeckData;

			var obj_deck = model.deck;
			result += DeserializeMember(data, null, "deck", out obj_deck);
			model.deck = obj_deck;

			var obj_aiClass = model.aiClass;
			// As with every step here, the out argument means model.aiClass takes whatever
			// DeserializeMember assigns, regardless of its value before the call.
			result += DeserializeMember(data, null, "aiClass", out obj_aiClass);
			model.aiClass = obj_aiClass;

			var obj_checkType = model.checkType;
			result += DeserializeMember(data, null, "checkType", out obj_checkType);
			model.checkType = obj_checkType;

			var obj_valueB = model.valueB;
			result += DeserializeMember(data, null, "valueB", out obj_valueB);
			model.valueB = obj_valueB;

			var obj__invert = model._invert;
			result += DeserializeMember(data, null, "_invert", out obj__invert);
			model._invert = obj__invert;

			var obj__node = model._node;
			// _node is read back here although DoSerialize writes no _node key, so the key is
			// absent from data produced by this converter's own DoSerialize.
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
			// Returns a new object without looking at data or storageType.
			return new ConditionTaskMonsterDeckData();
		}
	}
}
