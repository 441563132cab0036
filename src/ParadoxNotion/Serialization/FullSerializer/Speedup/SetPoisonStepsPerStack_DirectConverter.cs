/*
 * Maps SetPoisonStepsPerStack to and from a dictionary of FullSerializer data through hand-written
 * per-field calls rather than reflection. Writing covers seven fields, each given with its
 * counterpart on a cached default instance. Reading covers eight, because _node is read but never
 * written. CreateInstance supplies the empty object that reading fills, and the VersionInfo table
 * lists the eight fields with their keys and storage types.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class SetPoisonStepsPerStack_DirectConverter : fsDirectConverter<SetPoisonStepsPerStack>, fsIAotConverter
	{
		/// <summary>
		/// Implemented explicitly, so callers need an fsIAotConverter reference to get the table.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get { return _versionInfo; }
		}
		
		/// <summary>
		/// Renaming a field means changing its entry here as well as the matching string keys in
		/// DoSerialize and DoDeserialize, since all three must agree. Every JsonName here equals
		/// its MemberName.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[] {
				new fsAotVersionInfo.Member { MemberName = "Modifiable", JsonName = "Modifiable", StorageType = "SetModifiableFloatTaskTemplate.ModifiableType" },
				new fsAotVersionInfo.Member { MemberName = "Operation", JsonName = "Operation", StorageType = "ParadoxNotion.OperationMethod" },
				new fsAotVersionInfo.Member { MemberName = "valueB", JsonName = "valueB", StorageType = "NodeCanvas.Framework.BBParameter<float>" },
				new fsAotVersionInfo.Member { MemberName = "SecondOperation", JsonName = "SecondOperation", StorageType = "ParadoxNotion.OperationMethod" },
				new fsAotVersionInfo.Member { MemberName = "valueC", JsonName = "valueC", StorageType = "NodeCanvas.Framework.BBParameter<float>" },
				new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
				new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
				new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
			}
		};

		private static SetPoisonStepsPerStack _defaultModel;
		/// <summary>
		/// Lazily creates one instance on first use and keeps it in a static, so all converter
		/// instances share it. Its field values are what DoSerialize passes beside the model's own.
		/// </summary>
		static private SetPoisonStepsPerStack defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new SetPoisonStepsPerStack();
				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Results from each SerializeMember call are combined with += and the combined result is
		/// returned once all seven fields have been attempted, with no early exit on failure. _node
		/// is not among the written keys.
		/// </summary>
		protected override fsResult DoSerialize(SetPoisonStepsPerStack model, Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;

			var m = defaultModel;
			result += SerializeMember(serialized, null, "Modifiable", model.Modifiable, m.Modifiable);
			result += SerializeMember(serialized, null, "Operation", model.Operation, m.Operation);
			result += SerializeMember(serialized, null, "valueB", model.valueB, m.valueB);
			result += SerializeMember(serialized, null, "SecondOperation", model.SecondOperation, m.SecondOperation);
			result += SerializeMember(serialized, null, "valueC", model.valueC, m.valueC);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, m._isActive);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, m.overrideAgent);

			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref SetPoisonStepsPerStack model) {
			fsResult result = fsResult.Success;

			{ // model.Modifiable (Field)
				// The local-copy pattern lets DeserializeMember work through a ref argument and
				// leaves the field holding its prior value whenever DeserializeMember does not
				// overwrite the local.
				var t_Modifiable = model.Modifiable;
				result += DeserializeMember(data, null, "Modifiable", ref t_Modifiable);
				model.Modifiable = t_Modifiable;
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
				// _node is read here even though DoSerialize never writes it, so it only gets a
				// value if the data carries a _node key from elsewhere.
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
		/// Returns a new SetPoisonStepsPerStack built with the public parameterless constructor;
		/// neither argument is used.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new SetPoisonStepsPerStack();
		}
	}
}
