/*
 * Converts MoveSpiceTask objects to and from a dictionary of fsData entries by handling each field
 * by name. DoSerialize writes the fields in declaration order, and each SerializeMember call
 * receives both the model's value and the matching value from one shared default instance.
 * DoDeserialize assigns each entry back onto the instance that CreateInstance produces with the
 * public parameterless constructor. Every step's fsResult is added into a single result, so later
 * members are still handled after an earlier one fails. The converter exposes its member table
 * through fsIAotConverter.VersionInfo, which lists the same field names used as dictionary keys in
 * both methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using NodeCanvas.Framework;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using ParadoxNotion.Serialization.FullSerializer.Speedup;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class MoveSpiceTask_DirectConverter : fsDirectConverter<MoveSpiceTask> , fsIAotConverter {
		/// <summary>
		/// This is reachable only through the fsIAotConverter interface. It returns the per-object
		/// table built below.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }
		/// <summary>
		/// This static field holds the single reference instance for all
		/// MoveSpiceTask_DirectConverter objects. It stays null until defaultModel is first read.
		/// </summary>
		private static MoveSpiceTask _defaultModel;
		/// <summary>
		/// The table lists fifteen entries. Their storage types range from plain bool, through
		/// SpiceLink for m_spicePrefab, to BBParameter wrappers around Vector2, Spice.Direction and
		/// lists. Because JsonName equals MemberName throughout, renaming a field changes its key.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
			new fsAotVersionInfo.Member() { MemberName = "m_spicePrefab", JsonName = "m_spicePrefab", StorageType = "SpiceLink" },
			new fsAotVersionInfo.Member() { MemberName = "m_smartMove", JsonName = "m_smartMove", StorageType = "bool" },
			new fsAotVersionInfo.Member() { MemberName = "m_direction", JsonName = "m_direction", StorageType = @"NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>" },
			new fsAotVersionInfo.Member() { MemberName = "m_position", JsonName = "m_position", StorageType = @"NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>" },
			new fsAotVersionInfo.Member() { MemberName = "m_checkPositionX", JsonName = "m_checkPositionX", StorageType = "bool" },
			new fsAotVersionInfo.Member() { MemberName = "m_checkPositionY", JsonName = "m_checkPositionY", StorageType = "bool" },
			new fsAotVersionInfo.Member() { MemberName = "m_inverseCheckPosition", JsonName = "m_inverseCheckPosition", StorageType = "bool" },
			new fsAotVersionInfo.Member() { MemberName = "m_setRotation", JsonName = "m_setRotation", StorageType = "bool" },
			new fsAotVersionInfo.Member() { MemberName = "m_rotation", JsonName = "m_rotation", StorageType = @"NodeCanvas.Framework.BBParameter<Spice.Direction>" },
			new fsAotVersionInfo.Member() { MemberName = "m_useHeadingAsRotation", JsonName = "m_useHeadingAsRotation", StorageType = @"NodeCanvas.Framework.BBParameter<bool>" },
			new fsAotVersionInfo.Member() { MemberName = "m_blockingCards", JsonName = "m_blockingCards", StorageType = @"NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" },
			new fsAotVersionInfo.Member() { MemberName = "m_undesirablePositions", JsonName = "m_undesirablePositions", StorageType = @"NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>" },
			new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
			new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
			new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
		}};

		private static MoveSpiceTask defaultModel {
			get {
				// This is a lazy null check: the constructor runs once, on first use. For example,
				// two serializations in a row both compare against the object built by the first
				// one.
				if (_defaultModel == null) {
					_defaultModel = new MoveSpiceTask();
				}
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(MoveSpiceTask model, Dictionary<string, fsData> serialized) {
			var result = fsResult.Success;
			// Only DoSerialize uses the default instance. DoDeserialize works on the model it is
			// given.
			var reference = defaultModel;

			// The prefab link is passed as the SpiceLink value stored on the model. The matching
			// field of the default instance is passed alongside it.
			result += SerializeMember(serialized, null, "m_spicePrefab", model.m_spicePrefab, reference.m_spicePrefab);
			result += SerializeMember(serialized, null, "m_smartMove", model.m_smartMove, reference.m_smartMove);
			// m_direction and m_position are BBParameter<Vector2> objects. The parameter object is
			// handed over as a whole, not its current Vector2.
			result += SerializeMember(serialized, null, "m_direction", model.m_direction, reference.m_direction);
			result += SerializeMember(serialized, null, "m_position", model.m_position, reference.m_position);
			result += SerializeMember(serialized, null, "m_checkPositionX", model.m_checkPositionX, reference.m_checkPositionX);
			result += SerializeMember(serialized, null, "m_checkPositionY", model.m_checkPositionY, reference.m_checkPositionY);
			result += SerializeMember(serialized, null, "m_inverseCheckPosition", model.m_inverseCheckPosition, reference.m_inverseCheckPosition);
			result += SerializeMember(serialized, null, "m_setRotation", model.m_setRotation, reference.m_setRotation);
			result += SerializeMember(serialized, null, "m_rotation", model.m_rotation, reference.m_rotation);
			result += SerializeMember(serialized, null, "m_useHeadingAsRotation", model.m_useHeadingAsRotation, reference.m_useHeadingAsRotation);
			result += SerializeMember(serialized, null, "m_blockingCards", model.m_blockingCards, reference.m_blockingCards);
			result += SerializeMember(serialized, null, "m_undesirablePositions", model.m_undesirablePositions, reference.m_undesirablePositions);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, reference._isActive);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, reference.overrideAgent);
			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref MoveSpiceTask model) {
			var result = fsResult.Success;

			{
				// The same pattern repeats for each member below. The current value is copied out,
				// DeserializeMember may replace it through ref, and the result is assigned back,
				// so an untouched t leaves the field as it was.
				var t = model.m_spicePrefab;
				result += DeserializeMember(data, null, "m_spicePrefab", ref t);
				model.m_spicePrefab = t;
			}
			{
				var t = model.m_smartMove;
				result += DeserializeMember(data, null, "m_smartMove", ref t);
				model.m_smartMove = t;
			}
			{
				var t = model.m_direction;
				result += DeserializeMember(data, null, "m_direction", ref t);
				model.m_direction = t;
			}
			{
				var t = model.m_position;
				result += DeserializeMember(data, null, "m_position", ref t);
				model.m_position = t;
			}
			{
				// m_checkPositionX, m_checkPositionY and m_inverseCheckPosition are plain bools.
				// They are restored independently, and no relationship among them is enforced
				// here.
				var t = model.m_checkPositionX;
				result += DeserializeMember(data, null, "m_checkPositionX", ref t);
				model.m_checkPositionX = t;
			}
			{
				var t = model.m_checkPositionY;
				result += DeserializeMember(data, null, "m_checkPositionY", ref t);
				model.m_checkPositionY = t;
			}
			{
				var t = model.m_inverseCheckPosition;
				result += DeserializeMember(data, null, "m_inverseCheckPosition", ref t);
				model.m_inverseCheckPosition = t;
			}
			{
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
				// For the list parameters, t holds a reference to the BBParameter object. Writing
				// t back stores whichever object DeserializeMember left in it.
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

			// The accumulated result is returned whether or not individual members failed.
			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) {
			// A fresh instance is built for every call, independent of the data argument. Its
			// constructor defaults remain wherever DoDeserialize leaves a member unchanged.
			return new MoveSpiceTask();
		}

	}
}
