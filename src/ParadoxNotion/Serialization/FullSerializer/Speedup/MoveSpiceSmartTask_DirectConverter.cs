/*
 * Converts MoveSpiceSmartTask objects to and from a dictionary of fsData entries, reading and
 * writing each field by its name rather than through reflection. DoSerialize walks the model's
 * fields in a fixed order and pairs each one with the same field from a single, lazily built
 * default instance. DoDeserialize copies each entry back onto an instance that CreateInstance
 * builds with the public constructor. Both methods fold every member's fsResult into one value, so
 * a member that fails does not stop the remaining members from being processed. The VersionInfo
 * table lists the member names, JSON keys and storage types that the converter handles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using ParadoxNotion.Serialization.FullSerializer.Speedup;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class MoveSpiceSmartTask_DirectConverter : fsDirectConverter<MoveSpiceSmartTask> , fsIAotConverter {
		/// <summary>
		/// This is an explicit interface implementation, so VersionInfo can only be reached through
		/// an fsIAotConverter reference and not on the converter type itself.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
		/// <summary>
		/// This is the backing store for defaultModel. Because it is static, one instance is shared
		/// by every MoveSpiceSmartTask_DirectConverter object.
		/// </summary>
		private static MoveSpiceSmartTask _defaultModel;
		/// <summary>
		/// Every JsonName equals its MemberName, so the dictionary keys are the field names exactly
		/// as written. IsConstructorPublic matches CreateInstance, which calls new
		/// MoveSpiceSmartTask() directly.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
			new fsAotVersionInfo.Member() { MemberName = "m_setRotation", JsonName = "m_setRotation", StorageType = "bool" },
			new fsAotVersionInfo.Member() { MemberName = "m_rotation", JsonName = "m_rotation", StorageType = @"NodeCanvas.Framework.BBParameter<Spice.Direction>" },
			new fsAotVersionInfo.Member() { MemberName = "m_useHeadingAsRotation", JsonName = "m_useHeadingAsRotation", StorageType = @"NodeCanvas.Framework.BBParameter<bool>" },
			new fsAotVersionInfo.Member() { MemberName = "m_blockingCards", JsonName = "m_blockingCards", StorageType = @"NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" },
			new fsAotVersionInfo.Member() { MemberName = "m_undesirablePositions", JsonName = "m_undesirablePositions", StorageType = @"NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>" },
			new fsAotVersionInfo.Member() { MemberName = "m_destroyOnFail", JsonName = "m_destroyOnFail", StorageType = @"NodeCanvas.Framework.BBParameter<bool>" },
			new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
			new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
			new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
		}};

		private static MoveSpiceSmartTask defaultModel {
			get {
				// The instance is built on the first read: the first DoSerialize call constructs
				// it and later calls reuse it. Nothing in this class resets or replaces it.
				if (_defaultModel == null) {
					_defaultModel = new MoveSpiceSmartTask();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(MoveSpiceSmartTask model, Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			// The default model is read once so that every SerializeMember call below takes its
			// second value from the same object.
			var reference = defaultModel;

			result += SerializeMember(serialized, null, "m_setRotation", model.m_setRotation, reference.m_setRotation);
			result += SerializeMember(serialized, null, "m_rotation", model.m_rotation, reference.m_rotation);
			result += SerializeMember(serialized, null, "m_useHeadingAsRotation", model.m_useHeadingAsRotation, reference.m_useHeadingAsRotation);
			result += SerializeMember(serialized, null, "m_blockingCards", model.m_blockingCards, reference.m_blockingCards);
			result += SerializeMember(serialized, null, "m_undesirablePositions", model.m_undesirablePositions, reference.m_undesirablePositions);
			result += SerializeMember(serialized, null, "m_destroyOnFail", model.m_destroyOnFail, reference.m_destroyOnFail);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, reference._isActive);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, reference.overrideAgent);
			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref MoveSpiceSmartTask model) {
			var result = fsResult.Success;

			{
				// Copying into a local and writing it back lets the member be passed by ref even
				// if it is a property. If DeserializeMember leaves t untouched, the write-back
				// stores the value the model already held.
				var t = model.m_setRotation;
				result += DeserializeMember(data, null, "m_setRotation", ref t);
				model.m_setRotation = t;
			}
			{
				var t = model.m_rotation;
				result += DeserializeMember(data, null, "m_rotation", ref t);
				model.m_rotation = t;
			}
			{
				var t = model.m_useHeadingAsRotation;
				result += DeserializeMember(data, null, "m_useHeadingAsRotation", ref t);
				model.m_useHeadingAsRotation = t;
			}
			{
				var t = model.m_blockingCards;
				result += DeserializeMember(data, null, "m_blockingCards", ref t);
				model.m_blockingCards = t;
			}
			{
				var t = model.m_undesirablePositions;
				result += DeserializeMember(data, null, "m_undesirablePositions", ref t);
				model.m_undesirablePositions = t;
			}
			{
				var t = model.m_destroyOnFail;
				result += DeserializeMember(data, null, "m_destroyOnFail", ref t);
				model.m_destroyOnFail = t;
			}
			{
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

			// This is the merged outcome of every member above. It carries a failure if any single
			// DeserializeMember call reported one.
			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) {
			// The data and storageType arguments are ignored. DoDeserialize then fills the fields
			// of the object returned here.
			return new MoveSpiceSmartTask();
		}

	}
}
