/*
 * Serializes SetSpiceRarityTask by writing m_rarity, _isActive and overrideAgent under fixed keys,
 * each alongside the matching field of a cached default instance. Deserializing reads those three
 * fields plus _node into an object made by CreateInstance. VersionInfo lists the four fields that
 * reading handles.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class SetSpiceRarityTask_DirectConverter : fsDirectConverter<SetSpiceRarityTask>, fsIAotConverter
	{
		/// <summary>
		/// Explicit interface member, so it is visible only through fsIAotConverter.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get { return _versionInfo; }
		}
		
		/// <summary>
		/// Four entries, each with JsonName equal to MemberName. m_rarity is stored as
		/// BBParameter&lt;CardRarity&gt;.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[] {
				new fsAotVersionInfo.Member { MemberName = "m_rarity", JsonName = "m_rarity", StorageType = "NodeCanvas.Framework.BBParameter<CardRarity>" },
				new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
				new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
				new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
			}
		};

		private static SetSpiceRarityTask _defaultModel;
		/// <summary>
		/// Created once on first use and shared through a static field by every instance of this
		/// converter.
		/// </summary>
		static private SetSpiceRarityTask defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new SetSpiceRarityTask();
				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Three fields are written and their results are summed, so a failure on one does not skip
		/// the rest. _node is not written here.
		/// </summary>
		protected override fsResult DoSerialize(SetSpiceRarityTask model, Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;

			var m = defaultModel;
			result += SerializeMember(serialized, null, "m_rarity", model.m_rarity, m.m_rarity);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, m._isActive);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, m.overrideAgent);

			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref SetSpiceRarityTask model) {
			fsResult result = fsResult.Success;

			{ // model.m_rarity (Field)
				// The current value is copied into a local, passed by ref and written back, so the
				// field stays as it was unless DeserializeMember changes the local.
				var t_m_rarity = model.m_rarity;
				result += DeserializeMember(data, null, "m_rarity", ref t_m_rarity);
				model.m_rarity = t_m_rarity;
			}
			{ // model._node (Field)
				// Reading _node has no counterpart in DoSerialize, so this key is only present in
				// data produced some other way.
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
		/// Always returns a new instance; the data and storage type are unused.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new SetSpiceRarityTask();
		}
	}
}
