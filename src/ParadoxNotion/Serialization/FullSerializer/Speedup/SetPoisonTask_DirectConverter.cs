/*
 * Reads and writes SetPoisonTask through FullSerializer's direct-converter path, naming each field
 * explicitly. Serialization covers nine fields and passes the value of each one from a shared,
 * lazily built default instance. Deserialization covers ten, the same nine plus _node, and fills
 * an object produced by CreateInstance. The VersionInfo table describes those ten fields. Unlike
 * the float-based SetModifiable converters, valueB and valueC here are stored as BBParameter<int>,
 * and the three m_ announcement fields come first.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class SetPoisonTask_DirectConverter : fsDirectConverter<SetPoisonTask>, fsIAotConverter
	{
		/// <summary>
		/// Available only through the fsIAotConverter interface because it is implemented
		/// explicitly.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get { return _versionInfo; }
		}
		
		/// <summary>
		/// Ten entries, one per field handled by DoDeserialize. Each entry's JsonName equals its
		/// MemberName and has to match the literal key strings used below. Each StorageType is
		/// written out as a type-name string.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[] {
				new fsAotVersionInfo.Member { MemberName = "m_suppressKeyword", JsonName = "m_suppressKeyword", StorageType = "bool" },
				new fsAotVersionInfo.Member { MemberName = "m_announce", JsonName = "m_announce", StorageType = "NodeCanvas.Framework.BBParameter<bool>" },
				new fsAotVersionInfo.Member { MemberName = "m_announceIconData", JsonName = "m_announceIconData", StorageType = "Announcement.IconData" },
				new fsAotVersionInfo.Member { MemberName = "Operation", JsonName = "Operation", StorageType = "ParadoxNotion.OperationMethod" },
				new fsAotVersionInfo.Member { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<int>" },
				new fsAotVersionInfo.Member { MemberName = "SecondOperation", JsonName = "SecondOperation", StorageType = "ParadoxNotion.OperationMethod" },
				new fsAotVersionInfo.Member { MemberName = "valueC", JsonName = "valueC", StorageType = "NodeCanvas.Framework.BBParameter<int>" },
				new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
				new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
				new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
			}
		};

		private static SetPoisonTask _defaultModel;
		/// <summary>
		/// The cached default is created the first time it is needed and lives in a static field,
		/// so it is shared by every instance of this converter and built at most once unless the
		/// field is reset to null.
		/// </summary>
		static private SetPoisonTask defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new SetPoisonTask();
				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Each of the nine SerializeMember calls adds the field under its key together with the
		/// same field from the default instance. The results are summed with +=, so every field is
		/// attempted even after a failure. _node is left out, so it never appears in the output of
		/// this method.
		/// </summary>
		protected override fsResult DoSerialize(SetPoisonTask model, Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;

			var m = defaultModel;
			// The order of these calls follows the member table with _node skipped. Only the
			// string key ties each value to its JSON entry.
			result += SerializeMember(serialized, null, "m_suppressKeyword", model.m_suppressKeyword, m.m_suppressKeyword);
			result += SerializeMember(serialized, null, "m_announce", model.m_announce, m.m_announce);
			result += SerializeMember(serialized, null, "m_announceIconData", model.m_announceIconData, m.m_announceIconData);
			result += SerializeMember(serialized, null, "Operation", model.Operation, m.Operation);
			result += SerializeMember(serialized, null, "valueB", model.valueB, m.valueB);
			result += SerializeMember(serialized, null, "SecondOperation", model.SecondOperation, m.SecondOperation);
			result += SerializeMember(serialized, null, "valueC", model.valueC, m.valueC);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, m._isActive);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, m.overrideAgent);

			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref SetPoisonTask model) {
			fsResult result = fsResult.Success;

			{ // model.m_suppressKeyword (Field)
				// The pattern is repeated for all ten fields: read the current value into a local,
				// pass it by ref, and assign it back. A field whose key DeserializeMember leaves
				// untouched keeps what the model already held.
				var t_m_suppressKeyword = model.m_suppressKeyword;
				result += DeserializeMember(data, null, "m_suppressKeyword", ref t_m_suppressKeyword);
				model.m_suppressKeyword = t_m_suppressKeyword;
			}
			{ // model.m_announce (Field)
				var t_m_announce = model.m_announce;
				result += DeserializeMember(data, null, "m_announce", ref t_m_announce);
				model.m_announce = t_m_announce;
			}
			{ // model.m_announceIconData (Field)
				var t_m_announceIconData = model.m_announceIconData;
				result += DeserializeMember(data, null, "m_announceIconData", ref t_m_announceIconData);
				model.m_announceIconData = t_m_announceIconData;
			}
			{ // model.Operation (Field)
				var t_Operation = model.Operation;
				result += DeserializeMember(data, null, "Operation", ref t_Operation);
				model.Operation = t_Operation;
			}
			{ // model.valueB (Field)
				var t_valueB = model.valueB;
				result += DeserializeMember(data, null, "valueB", ref t_valueB);
				model.valueB = t_valueB;
			}
			{ // model.SecondOperation (Field)
				var t_SecondOperation = model.SecondOperation;
				result += DeserializeMember(data, null, "SecondOperation", ref t_SecondOperation);
				model.SecondOperation = t_SecondOperation;
			}
			{ // model.valueC (Field)
				var t_valueC = model.valueC;
				result += DeserializeMember(data, null, "valueC", ref t_valueC);
				model.valueC = t_valueC;
			}
			{ // model._node (Field)
				// _node is read here although DoSerialize does not write it, so it only gets a
				// value from data whose _node key came from outside this converter.
				var t__node = model._node;
				result += DeserializeMember(data, null, "_node", ref t__node);
				model._node = t__node;
			}
			{ // model._isActive (Field)
				var t__isActive = model._isActive;
				result += DeserializeMember(data, null, "_isActive", ref t__isActive);
				model._isActive = t__isActive;
			}
			{ // model.overrideAgent (Field)
				var t_overrideAgent = model.overrideAgent;
				result += DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
				model.overrideAgent = t_overrideAgent;
			}

			return result;
		}

		/// <summary>
		/// Constructs a fresh SetPoisonTask every time and ignores the incoming data and storage
		/// type. DoDeserialize fills in the fields afterwards.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new SetPoisonTask();
		}
	}
}
