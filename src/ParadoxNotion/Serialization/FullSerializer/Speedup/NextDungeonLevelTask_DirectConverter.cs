/*
 * Converts NextDungeonLevelTask objects to and from an fsData dictionary, handling only the base
 * task fields listed in its version table. DoSerialize pairs the active flag and agent override
 * with the values of a lazily built default instance. DoDeserialize writes the stored entries back
 * onto the instance from CreateInstance, and both methods merge every step's fsResult.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using ParadoxNotion.Serialization.FullSerializer.Speedup;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class NextDungeonLevelTask_DirectConverter : fsDirectConverter<NextDungeonLevelTask> , fsIAotConverter {
		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
		private static NextDungeonLevelTask _defaultModel;
		/// <summary>
		/// The keys are identical to the member names. No members specific to NextDungeonLevelTask
		/// appear in this table.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
			new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
			new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
			new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
		}};

		private static NextDungeonLevelTask defaultModel {
			get {
				// The null check builds the shared default instance once. Later calls reuse it
				// through the static field.
				if (_defaultModel == null) {
					_defaultModel = new NextDungeonLevelTask();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(NextDungeonLevelTask model, Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			var reference = defaultModel;

			// Each call adds its fsResult into result, so a failure here does not skip the
			// overrideAgent step.
			result += SerializeMember(serialized, null, "_isActive", model._isActive, reference._isActive);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, reference.overrideAgent);
			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NextDungeonLevelTask model) {
			var result = fsResult.Success;

			{
				// The local copy is passed by ref and written back, so the field is unchanged if
				// DeserializeMember does not assign t.
				var t = model._node;
				result += DeserializeMember(data, null, "_node", ref t);
				model._node = t;
			}
			{
				var t = model._isActive;
				result += DeserializeMember(data, null, "_isActive", ref t);
				model._isActive = t;
			}
			{
				var t = model.overrideAgent;
				result += DeserializeMember(data, null, "overrideAgent", ref t);
				model.overrideAgent = t;
			}

			return result;
		}

		/// <summary>
		/// This ignores its arguments and relies on the public parameterless constructor.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new NextDungeonLevelTask();
		}

	}
}
