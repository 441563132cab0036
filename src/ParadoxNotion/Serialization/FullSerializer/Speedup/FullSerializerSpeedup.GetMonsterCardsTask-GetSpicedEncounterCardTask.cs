using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class GetMonsterCardsTask_DirectConverter : fsDirectConverter<GetMonsterCardsTask>, fsIAotConverter
	{
		private static GetMonsterCardsTask _defaultModel;
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_condition",
					JsonName = @"m_condition",
					StorageType = @"NodeCanvas.Framework.ConditionTask"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_includeFallback",
					JsonName = @"m_includeFallback",
					StorageType = @"NodeCanvas.Framework.BBParameter<bool>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_num",
					JsonName = @"m_num",
					StorageType = @"NodeCanvas.Framework.BBParameter<int>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_target",
					JsonName = @"m_target",
					StorageType = @"NodeCanvas.Framework.BBParameter<CardLink>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_targetList",
					JsonName = @"m_targetList",
					StorageType = @"NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_optimisedSearch",
					JsonName = @"m_optimisedSearch",
					StorageType = @"NodeCanvas.Framework.BBParameter<bool>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_resultFilters",
					JsonName = @"m_resultFilters",
					StorageType = @"System.Collections.Generic.List<GetCardsTask.ResultFilter>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_node",
					JsonName = @"_node",
					StorageType = @"NodeCanvas.Framework.Node"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_isActive",
					JsonName = @"_isActive",
					StorageType = @"bool"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"overrideAgent",
					JsonName = @"overrideAgent",
					StorageType = @"NodeCanvas.Framework.Task.TaskAgent"
				}
			}
		};

		public GetMonsterCardsTask_DirectConverter() // Default constructor.
		{
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static GetMonsterCardsTask defaultModel
		{
			get
			{
                if (_defaultModel == null)
                {
                    _defaultModel = new GetMonsterCardsTask();
                }
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(GetMonsterCardsTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			var resolved = defaultModel;
			result += SerializeMember(serialized, null, @"m_condition", model.m_condition, resolved.m_condition);
			result += SerializeMember(serialized, null, @"m_includeFallback", model.m_includeFallback, resolved.m_includeFallback);
			result += SerializeMember(serialized, null, @"m_num", model.m_num, resolved.m_num);
			result += SerializeMember(serialized, null, @"m_target", model.m_target, resolved.m_target);
			result += SerializeMember(serialized, null, @"m_targetList", model.m_targetList, resolved.m_targetList);
			result += SerializeMember(serialized, null, @"m_optimisedSearch", model.m_optimisedSearch, resolved.m_optimisedSearch);
			result += SerializeMember(serialized, null, @"m_resultFilters", model.m_resultFilters, resolved.m_resultFilters);
			result += SerializeMember(serialized, null, @"_isActive", model._isActive, resolved._isActive);
			result += SerializeMember(serialized, null, @"overrideAgent", model.overrideAgent, resolved.overrideAgent);
			return result;
		}
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref GetMonsterCardsTask model)
		{
			fsResult result = fsResult.Success;
			var t_condition = model.m_condition;
			result += DeserializeMember(data, null, @"m_condition", ref t_condition);
			model.m_condition = t_condition;
			var t_includeFallback = model.m_includeFallback;
			result += DeserializeMember(data, null, @"m_includeFallback", ref t_includeFallback);
			model.m_includeFallback = t_includeFallback;
			var t_num = model.m_num;
			result += DeserializeMember(data, null, @"m_num", ref t_num);
			model.m_num = t_num;
			var t_target = model.m_target;
			result += DeserializeMember(data, null, @"m_target", ref t_target);
			model.m_target = t_target;
			var t_targetList = model.m_targetList;
			result += DeserializeMember(data, null, @"m_targetList", ref t_targetList);
			model.m_targetList = t_targetList;
			var t_optimisedSearch = model.m_optimisedSearch;
			result += DeserializeMember(data, null, @"m_optimisedSearch", ref t_optimisedSearch);
			model.m_optimisedSearch = t_optimisedSearch;
            List<GetCardsTask.ResultFilter> t_resultFilters = model.m_resultFilters;
			result += DeserializeMember(data, null, @"m_resultFilters", ref t_resultFilters);
			model.m_resultFilters = t_resultFilters;
			var t__node = model._node;
			result += DeserializeMember(data, null, @"_node", ref t__node);
			model._node = t__node;
			var t__isActive = model._isActive;
			result += DeserializeMember(data, null, @"_isActive", ref t__isActive);
			model._isActive = t__isActive;
			var t_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, @"overrideAgent", ref t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) { return new GetMonsterCardsTask(); }
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class GetMonsterDeckData_DirectConverter : fsDirectConverter<GetMonsterDeckData>, fsIAotConverter
	{
		private static GetMonsterDeckData _defaultModel;
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_creatureType",
					JsonName = @"m_creatureType",
					StorageType = @"NodeCanvas.Framework.BBParameter<CreatureType>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_result",
					JsonName = @"m_result",
					StorageType = @"NodeCanvas.Framework.BBParameter<MonsterDeckData>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_node",
					JsonName = @"_node",
					StorageType = @"NodeCanvas.Framework.Node"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_isActive",
					JsonName = @"_isActive",
					StorageType = @"bool"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"overrideAgent",
					JsonName = @"overrideAgent",
					StorageType = @"NodeCanvas.Framework.Task.TaskAgent"
				}
			}
		};

		public GetMonsterDeckData_DirectConverter() // Default constructor.
		{
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static GetMonsterDeckData defaultModel
		{
			get
			{
                if (_defaultModel == null)
                {
                    _defaultModel = new GetMonsterDeckData();
                }
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(GetMonsterDeckData model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			var resolved = defaultModel;
			result += SerializeMember(serialized, null, @"m_creatureType", model.m_creatureType, resolved.m_creatureType);
			result += SerializeMember(serialized, null, @"m_result", model.m_result, resolved.m_result);
			result += SerializeMember(serialized, null, @"_isActive", model._isActive, resolved._isActive);
			result += SerializeMember(serialized, null, @"overrideAgent", model.overrideAgent, resolved.overrideAgent);
			return result;
		}
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref GetMonsterDeckData model)
		{
			fsResult result = fsResult.Success;
			var t_creatureType = model.m_creatureType;
			result += DeserializeMember(data, null, @"m_creatureType", ref t_creatureType);
			model.m_creatureType = t_creatureType;
			var t_result = model.m_result;
			result += DeserializeMember(data, null, @"m_result", ref t_result);
			model.m_result = t_result;
			var t__node = model._node;
			result += DeserializeMember(data, null, @"_node", ref t__node);
			model._node = t__node;
			var t__isActive = model._isActive;
			result += DeserializeMember(data, null, @"_isActive", ref t__isActive);
			model._isActive = t__isActive;
			var t_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, @"overrideAgent", ref t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) { return new GetMonsterDeckData(); }
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class GetObjectiveIndexTask_DirectConverter : fsDirectConverter<GetObjectiveIndexTask>, fsIAotConverter
	{
		private static GetObjectiveIndexTask _defaultModel;
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_channel",
					JsonName = @"m_channel",
					StorageType = @"NodeCanvas.Framework.BBParameter<ObjectiveChannel>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_storeIn",
					JsonName = @"m_storeIn",
					StorageType = @"NodeCanvas.Framework.BBParameter<int>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_node",
					JsonName = @"_node",
					StorageType = @"NodeCanvas.Framework.Node"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_isActive",
					JsonName = @"_isActive",
					StorageType = @"bool"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"overrideAgent",
					JsonName = @"overrideAgent",
					StorageType = @"NodeCanvas.Framework.Task.TaskAgent"
				}
			}
		};

		public GetObjectiveIndexTask_DirectConverter() // Default constructor.
		{
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static GetObjectiveIndexTask defaultModel
		{
			get
			{
                if (_defaultModel == null)
                {
                    _defaultModel = new GetObjectiveIndexTask();
                }
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(GetObjectiveIndexTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			var resolved = defaultModel;
			result += SerializeMember(serialized, null, @"m_channel", model.m_channel, resolved.m_channel);
			result += SerializeMember(serialized, null, @"m_storeIn", model.m_storeIn, resolved.m_storeIn);
			result += SerializeMember(serialized, null, @"_isActive", model._isActive, resolved._isActive);
			result += SerializeMember(serialized, null, @"overrideAgent", model.overrideAgent, resolved.overrideAgent);
			return result;
		}
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref GetObjectiveIndexTask model)
		{
			fsResult result = fsResult.Success;
			var t_channel = model.m_channel;
			result += DeserializeMember(data, null, @"m_channel", ref t_channel);
			model.m_channel = t_channel;
			var t_storeIn = model.m_storeIn;
			result += DeserializeMember(data, null, @"m_storeIn", ref t_storeIn);
			model.m_storeIn = t_storeIn;
			var t__node = model._node;
			result += DeserializeMember(data, null, @"_node", ref t__node);
			model._node = t__node;
			var t__isActive = model._isActive;
			result += DeserializeMember(data, null, @"_isActive", ref t__isActive);
			model._isActive = t__isActive;
			var t_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, @"overrideAgent", ref t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) { return new GetObjectiveIndexTask(); }
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class GetPathTask_DirectConverter : fsDirectConverter<GetPathTask>, fsIAotConverter
	{
		private static GetPathTask _defaultModel;
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_from",
					JsonName = @"m_from",
					StorageType = @"NodeCanvas.Framework.BBParameter<MapLayoutSlot>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_to",
					JsonName = @"m_to",
					StorageType = @"NodeCanvas.Framework.BBParameter<MapLayoutSlot>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_path",
					JsonName = @"m_path",
					StorageType = @"NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<MapLayoutSlot>>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_avoidSpices",
					JsonName = @"m_avoidSpices",
					StorageType = @"NodeCanvas.Framework.BBParameter<bool>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_avoidPlayer",
					JsonName = @"m_avoidPlayer",
					StorageType = @"NodeCanvas.Framework.BBParameter<bool>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_ignoreWalls",
					JsonName = @"m_ignoreWalls",
					StorageType = @"NodeCanvas.Framework.BBParameter<bool>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_node",
					JsonName = @"_node",
					StorageType = @"NodeCanvas.Framework.Node"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_isActive",
					JsonName = @"_isActive",
					StorageType = @"bool"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"overrideAgent",
					JsonName = @"overrideAgent",
					StorageType = @"NodeCanvas.Framework.Task.TaskAgent"
				}
			}
		};

		public GetPathTask_DirectConverter() // Default constructor.
		{
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static GetPathTask defaultModel
		{
			get
			{
                if (_defaultModel == null)
                {
                    _defaultModel = new GetPathTask();
                }
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(GetPathTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			var resolved = defaultModel;
			result += SerializeMember(serialized, null, @"m_from", model.m_from, resolved.m_from);
			result += SerializeMember(serialized, null, @"m_to", model.m_to, resolved.m_to);
			result += SerializeMember(serialized, null, @"m_path", model.m_path, resolved.m_path);
			result += SerializeMember(serialized, null, @"m_avoidSpices", model.m_avoidSpices, resolved.m_avoidSpices);
			result += SerializeMember(serialized, null, @"m_avoidPlayer", model.m_avoidPlayer, resolved.m_avoidPlayer);
			result += SerializeMember(serialized, null, @"m_ignoreWalls", model.m_ignoreWalls, resolved.m_ignoreWalls);
			result += SerializeMember(serialized, null, @"_isActive", model._isActive, resolved._isActive);
			result += SerializeMember(serialized, null, @"overrideAgent", model.overrideAgent, resolved.overrideAgent);
			return result;
		}
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref GetPathTask model)
		{
			fsResult result = fsResult.Success;
			var t_from = model.m_from;
			result += DeserializeMember(data, null, @"m_from", ref t_from);
			model.m_from = t_from;
			var t_to = model.m_to;
			result += DeserializeMember(data, null, @"m_to", ref t_to);
			model.m_to = t_to;
			var t_path = model.m_path;
			result += DeserializeMember(data, null, @"m_path", ref t_path);
			model.m_path = t_path;
			var t_avoidSpices = model.m_avoidSpices;
			result += DeserializeMember(data, null, @"m_avoidSpices", ref t_avoidSpices);
			model.m_avoidSpices = t_avoidSpices;
			var t_avoidPlayer = model.m_avoidPlayer;
			result += DeserializeMember(data, null, @"m_avoidPlayer", ref t_avoidPlayer);
			model.m_avoidPlayer = t_avoidPlayer;
			var t_ignoreWalls = model.m_ignoreWalls;
			result += DeserializeMember(data, null, @"m_ignoreWalls", ref t_ignoreWalls);
			model.m_ignoreWalls = t_ignoreWalls;
			var t__node = model._node;
			result += DeserializeMember(data, null, @"_node", ref t__node);
			model._node = t__node;
			var t__isActive = model._isActive;
			result += DeserializeMember(data, null, @"_isActive", ref t__isActive);
			model._isActive = t__isActive;
			var t_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, @"overrideAgent", ref t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) { return new GetPathTask(); }
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class GetPlayerIntStatModification_DirectConverter : fsDirectConverter<GetPlayerIntStatModification>, fsIAotConverter
	{
		private static GetPlayerIntStatModification _defaultModel;
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_value",
					JsonName = @"m_value",
					StorageType = @"NodeCanvas.Framework.BBParameter<int>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_node",
					JsonName = @"_node",
					StorageType = @"NodeCanvas.Framework.Node"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_isActive",
					JsonName = @"_isActive",
					StorageType = @"bool"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"overrideAgent",
					JsonName = @"overrideAgent",
					StorageType = @"NodeCanvas.Framework.Task.TaskAgent"
				}
			}
		};

		public GetPlayerIntStatModification_DirectConverter() // Default constructor.
		{
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static GetPlayerIntStatModification defaultModel
		{
			get
			{
                if (_defaultModel == null)
                {
                    _defaultModel = new GetPlayerIntStatModification();
                }
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(GetPlayerIntStatModification model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			var resolved = defaultModel;
			result += SerializeMember(serialized, null, @"m_value", model.m_value, resolved.m_value);
			result += SerializeMember(serialized, null, @"_isActive", model._isActive, resolved._isActive);
			result += SerializeMember(serialized, null, @"overrideAgent", model.overrideAgent, resolved.overrideAgent);
			return result;
		}
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref GetPlayerIntStatModification model)
		{
			fsResult result = fsResult.Success;
			var t_value = model.m_value;
			result += DeserializeMember(data, null, @"m_value", ref t_value);
			model.m_value = t_value;
			var t__node = model._node;
			result += DeserializeMember(data, null, @"_node", ref t__node);
			model._node = t__node;
			var t__isActive = model._isActive;
			result += DeserializeMember(data, null, @"_isActive", ref t__isActive);
			model._isActive = t__isActive;
			var t_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, @"overrideAgent", ref t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) { return new GetPlayerIntStatModification(); }
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class GetSpiceCardActivationOwnerTask_DirectConverter : fsDirectConverter<GetSpiceCardActivationOwnerTask>, fsIAotConverter
	{
		private static GetSpiceCardActivationOwnerTask _defaultModel;
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_target",
					JsonName = @"m_target",
					StorageType = @"NodeCanvas.Framework.BBParameter<SpiceLink>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_node",
					JsonName = @"_node",
					StorageType = @"NodeCanvas.Framework.Node"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_isActive",
					JsonName = @"_isActive",
					StorageType = @"bool"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"overrideAgent",
					JsonName = @"overrideAgent",
					StorageType = @"NodeCanvas.Framework.Task.TaskAgent"
				}
			}
		};

		public GetSpiceCardActivationOwnerTask_DirectConverter() // Default constructor.
		{
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static GetSpiceCardActivationOwnerTask defaultModel
		{
			get
			{
                if (_defaultModel == null)
                {
                    _defaultModel = new GetSpiceCardActivationOwnerTask();
                }
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(GetSpiceCardActivationOwnerTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			var resolved = defaultModel;
			result += SerializeMember(serialized, null, @"m_target", model.m_target, resolved.m_target);
			result += SerializeMember(serialized, null, @"_isActive", model._isActive, resolved._isActive);
			result += SerializeMember(serialized, null, @"overrideAgent", model.overrideAgent, resolved.overrideAgent);
			return result;
		}
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref GetSpiceCardActivationOwnerTask model)
		{
			fsResult result = fsResult.Success;
			var t_target = model.m_target;
			result += DeserializeMember(data, null, @"m_target", ref t_target);
			model.m_target = t_target;
			var t__node = model._node;
			result += DeserializeMember(data, null, @"_node", ref t__node);
			model._node = t__node;
			var t__isActive = model._isActive;
			result += DeserializeMember(data, null, @"_isActive", ref t__isActive);
			model._isActive = t__isActive;
			var t_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, @"overrideAgent", ref t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) { return new GetSpiceCardActivationOwnerTask(); }
	}
}
namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
	public class GetSpicedEncounterCardTask_DirectConverter : fsDirectConverter<GetSpicedEncounterCardTask>, fsIAotConverter
	{
		private static GetSpicedEncounterCardTask _defaultModel;
		private fsAotVersionInfo _versionInfo = new fsAotVersionInfo()
		{
			IsConstructorPublic = true,
			Members = new fsAotVersionInfo.Member[]
			{
				new fsAotVersionInfo.Member
				{
					MemberName = @"m_targetCard",
					JsonName = @"m_targetCard",
					StorageType = @"NodeCanvas.Framework.BBParameter<CardLink>"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_node",
					JsonName = @"_node",
					StorageType = @"NodeCanvas.Framework.Node"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"_isActive",
					JsonName = @"_isActive",
					StorageType = @"bool"
				},
				new fsAotVersionInfo.Member
				{
					MemberName = @"overrideAgent",
					JsonName = @"overrideAgent",
					StorageType = @"NodeCanvas.Framework.Task.TaskAgent"
				}
			}
		};

		public GetSpicedEncounterCardTask_DirectConverter() // Default constructor.
		{
		}

		fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

		private static GetSpicedEncounterCardTask defaultModel
		{
			get
			{
                if (_defaultModel == null)
                {
                    _defaultModel = new GetSpicedEncounterCardTask();
                }
				return _defaultModel;
			}
		}

		protected override fsResult DoSerialize(GetSpicedEncounterCardTask model, Dictionary<string, fsData> serialized)
		{
			fsResult result = fsResult.Success;
			var resolved = defaultModel;
			result += SerializeMember(serialized, null, @"m_targetCard", model.m_targetCard, resolved.m_targetCard);
			result += SerializeMember(serialized, null, @"_isActive", model._isActive, resolved._isActive);
			result += SerializeMember(serialized, null, @"overrideAgent", model.overrideAgent, resolved.overrideAgent);
			return result;
		}
		protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref GetSpicedEncounterCardTask model)
		{
			fsResult result = fsResult.Success;
			var t_targetCard = model.m_targetCard;
			result += DeserializeMember(data, null, @"m_targetCard", ref t_targetCard);
			model.m_targetCard = t_targetCard;
			var t__node = model._node;
			result += DeserializeMember(data, null, @"_node", ref t__node);
			model._node = t__node;
			var t__isActive = model._isActive;
			result += DeserializeMember(data, null, @"_isActive", ref t__isActive);
			model._isActive = t__isActive;
			var t_overrideAgent = model.overrideAgent;
			result += DeserializeMember(data, null, @"overrideAgent", ref t_overrideAgent);
			model.overrideAgent = t_overrideAgent;
			return result;
		}

		public override object CreateInstance(fsData data, Type storageType) { return new GetSpicedEncounterCardTask(); }
	}
}
