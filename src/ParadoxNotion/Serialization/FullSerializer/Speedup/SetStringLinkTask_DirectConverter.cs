/*
 * Moves SetStringLinkTask between object and FullSerializer data through explicit per-key calls.
 * On write it emits m_target, m_value, _isActive and overrideAgent, each with its counterpart on a
 * static default instance. On read it fills those four fields and _node on the object from
 * CreateInstance. VersionInfo lists all five fields, and both m_target and m_value are stored as
 * BBParameter<StringLink>.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
	public class SetStringLinkTask_DirectConverter : fsDirectConverter<SetStringLinkTask>, fsIAotConverter
	{
		/// <summary>
		/// Only reachable through an fsIAotConverter reference, because it is implemented
		/// explicitly.
		/// </summary>
		fsAotVersionInfo fsIAotConverter.VersionInfo {
			get { return _versionInfo; }
		}
		
		/// <summary>
		/// Five entries whose JsonName values match the string keys in DoSerialize and
		/// DoDeserialize; a rename has to change all three places.
		/// </summary>
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[] {
				new fsAotVersionInfo.Member { MemberName = "m_target", JsonName = "m_target", StorageType = "NodeCanvas.Framework.BBParameter<StringLink>" },
				new fsAotVersionInfo.Member { MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<StringLink>" },
				new fsAotVersionInfo.Member { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" },
				new fsAotVersionInfo.Member { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" },
				new fsAotVersionInfo.Member { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" }
			}
		};

		private static SetStringLinkTask _defaultModel;
		/// <summary>
		/// Lazy, shared default: the first access builds it, and later accesses from any instance
		/// of this converter reuse the same object.
		/// </summary>
		static private SetStringLinkTask defaultModel {
			get {
				if (_defaultModel == null) {
					_defaultModel = new SetStringLinkTask();
				}
				return _defaultModel;
			}
		}

		/// <summary>
		/// Four SerializeMember calls, one per written field, with their results summed by +=;
		/// there is no early return, and _node is not written.
		/// </summary>
		protected override fsResult DoSerialize(SetStringLinkTask model, Dictionary<string, fsData> serialized) {
			fsResult result = fsResult.Success;

			var m = defaultModel;
			result += SerializeMember(serialized, null, "m_target", model.m_target, m.m_target);
			result += SerializeMember(serialized, null, "m_value", model.m_value, m.m_value);
			result += SerializeMember(serialized, null, "_isActive", model._isActive, m._isActive);
			result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, m.overrideAgent);

			return result;
		}

		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref SetStringLinkTask model) {
			fsResult result = fsResult.Success;

			{ // model.m_target (Field)
				// Local copy, ref update, write back. The field keeps its earlier value whenever
				// DeserializeMember leaves the local unchanged.
				var t_m_target = model.m_target;
				result += DeserializeMember(data, null, "m_target", ref t_m_target);
				model.m_target = t_m_target;
			}
			{ // model.m_value (Field)
				var t_m_value = model.m_value;
				result += DeserializeMember(data, null, "m_value", ref t_m_value);
				model.m_value = t_m_value;
			}
			{ // model._node (Field)
				// _node is read here but never written by DoSerialize.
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
		/// Builds a new SetStringLinkTask on every call without looking at either argument.
		/// </summary>
		public override object CreateInstance(fsData data, Type storageType) {
			return new SetStringLinkTask();
		}
	}
}
