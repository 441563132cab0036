/*
 * Direct FullSerializer converter for CombatTask, a task type with many settings. Most of them are
 * wrapped as NodeCanvas BBParameter values, and a few (_node, _isActive, overrideAgent) carry
 * names without the m_ prefix. DoSerialize writes members into the output dictionary, passing each
 * one next to the same member of a lazily built default CombatTask. DoDeserialize copies each
 * stored key back into an existing instance through a local variable. CreateInstance supplies that
 * instance from the parameterless constructor. Keys are plain string literals repeated in
 * _versionInfo, DoSerialize and DoDeserialize, so renaming a member means editing every
 * occurrence, or previously saved data will no longer be found under the new key.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    // Template for automatically generating the direct converter for
    // CombatTask.
    // The following type parameters must be replaced:
    //   CombatTask -> IdentifierName of the type we generate a
    //                  converter for.
    // Always perform a global replace if you are modifying this template.
    //
    // The template makes the following assumptions:
    //   - Default ctor
    public class CombatTask_DirectConverter : fsDirectConverter<CombatTask>, fsIAotConverter {

        /// <summary>
        /// Lists each member as name, JSON key and type string, in the same order the deserializer
        /// reads them. Types include generic wrappers such as BBParameter&lt;SceneLink&gt;, a list,
        /// plain values such as bool, and dotted nested names such as
        /// CombatEncounter.ObjectiveRequirementType. These strings are only recorded here. Reading
        /// and writing is done by the methods below.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    // Every entry uses the member name as its JSON key. Changing JsonName alone
                    // would leave DoSerialize and DoDeserialize still using the old key.
                    MemberName = "m_successVar",
                    JsonName = "m_successVar",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_objectives",
                    JsonName = "m_objectives",
                    StorageType = "System.Collections.Generic.List<CombatObjective>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_scene",
                    JsonName = "m_scene",
                    StorageType = "SceneLink"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_sceneLink",
                    JsonName = "m_sceneLink",
                    StorageType = "NodeCanvas.Framework.BBParameter<SceneLink>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_sceneSet",
                    JsonName = "m_sceneSet",
                    StorageType = "SceneSetLink"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_sceneSetLink",
                    JsonName = "m_sceneSetLink",
                    StorageType = "NodeCanvas.Framework.BBParameter<SceneSetLink>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_environmentStateType",
                    JsonName = "m_environmentStateType",
                    StorageType = "NodeCanvas.Framework.BBParameter<Defiant.EnvironmentalStates.EnvironmentStateType>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_environmentStateRandom",
                    JsonName = "m_environmentStateRandom",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_environmentStateFaction",
                    JsonName = "m_environmentStateFaction",
                    StorageType = "NodeCanvas.Framework.BBParameter<Defiant.EnvironmentalStates.EnvironmentStateFaction>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_questPrefab",
                    JsonName = "m_questPrefab",
                    StorageType = "NodeCanvas.Framework.BBParameter<LevelPropAssetBundleLink>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_autoUseCompanion",
                    JsonName = "m_autoUseCompanion",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_suppressCompanionVoice",
                    JsonName = "m_suppressCompanionVoice",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_companionVoiceIndex",
                    JsonName = "m_companionVoiceIndex",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_isStairCombatEncounter",
                    JsonName = "m_isStairCombatEncounter",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_showTutorialHints",
                    JsonName = "m_showTutorialHints",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_tutorialUIDialoguePrefab",
                    JsonName = "m_tutorialUIDialoguePrefab",
                    StorageType = "UIDialogue"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_duration",
                    JsonName = "m_duration",
                    StorageType = "NodeCanvas.Framework.BBParameter<float>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_timerText",
                    JsonName = "m_timerText",
                    StorageType = "VariableString"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_timeElapsed",
                    JsonName = "m_timeElapsed",
                    StorageType = "NodeCanvas.Framework.BBParameter<float>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_objectiveRequirement",
                    JsonName = "m_objectiveRequirement",
                    StorageType = "NodeCanvas.Framework.BBParameter<CombatEncounter.ObjectiveRequirementType>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_changeCaravanEnvironmentPostCombat",
                    JsonName = "m_changeCaravanEnvironmentPostCombat",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_chooseSpecificCaravanEnvironment",
                    JsonName = "m_chooseSpecificCaravanEnvironment",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_postCombatCaravanEnvironment",
                    JsonName = "m_postCombatCaravanEnvironment",
                    StorageType = "NodeCanvas.Framework.BBParameter<Defiant.EnvironmentalStates.EnvironmentStateCaravanType>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }            }
        };

        /// <summary>
        /// Returns the table above through the fsIAotConverter interface only. The explicit
        /// implementation keeps it off the converter's public surface.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        /// <summary>
        /// Shared across every instance of this converter because it is static. It stays null until
        /// defaultModel is first read.
        /// </summary>
        private static CombatTask _defaultModel;
        private static CombatTask defaultModel {
            get {
                // The first read constructs a CombatTask, so the initial values set by its
                // constructor and field initializers become the reference values passed to
                // SerializeMember for every later call.
                if (_defaultModel == null) {
                    _defaultModel = new CombatTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes members one after another in a fixed order, each with the model's value and the
        /// default instance's value for the same member. The fsResult values are summed, so a
        /// failure on one member still lets the remaining members be written, and the returned
        /// result collects every member's outcome.
        /// </summary>
        protected override fsResult DoSerialize(CombatTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            // Fetched once so the lazy check in defaultModel runs a single time per serialization
            // instead of once per member.
            var m = defaultModel;

            // m_successVar is a BBParameter<bool>, so the whole parameter object is handed over,
            // not just a bool.
            result += SerializeMember(serialized, null, "m_successVar", model.m_successVar, m.m_successVar);
            // The objectives list is passed as a single value. How its CombatObjective elements
            // are written is left to the serializer.
            result += SerializeMember(serialized, null, "m_objectives", model.m_objectives, m.m_objectives);
            // m_scene and m_sceneLink are written under separate keys, and so are m_sceneSet and
            // m_sceneSetLink. Each pair member is converted on its own, and neither replaces the
            // other in the output.
            result += SerializeMember(serialized, null, "m_scene", model.m_scene, m.m_scene);
            result += SerializeMember(serialized, null, "m_sceneLink", model.m_sceneLink, m.m_sceneLink);
            result += SerializeMember(serialized, null, "m_sceneSet", model.m_sceneSet, m.m_sceneSet);
            result += SerializeMember(serialized, null, "m_sceneSetLink", model.m_sceneSetLink, m.m_sceneSetLink);
            result += SerializeMember(serialized, null, "m_environmentStateType", model.m_environmentStateType, m.m_environmentStateType);
            result += SerializeMember(serialized, null, "m_environmentStateRandom", model.m_environmentStateRandom, m.m_environmentStateRandom);
            result += SerializeMember(serialized, null, "m_environmentStateFaction", model.m_environmentStateFaction, m.m_environmentStateFaction);
            result += SerializeMember(serialized, null, "m_questPrefab", model.m_questPrefab, m.m_questPrefab);
            result += SerializeMember(serialized, null, "m_autoUseCompanion", model.m_autoUseCompanion, m.m_autoUseCompanion);
            result += SerializeMember(serialized, null, "m_suppressCompanionVoice", model.m_suppressCompanionVoice, m.m_suppressCompanionVoice);
            result += SerializeMember(serialized, null, "m_companionVoiceIndex", model.m_companionVoiceIndex, m.m_companionVoiceIndex);
            // m_isStairCombatEncounter is a plain bool, unlike most neighbouring flags, which are
            // BBParameter<bool>.
            result += SerializeMember(serialized, null, "m_isStairCombatEncounter", model.m_isStairCombatEncounter, m.m_isStairCombatEncounter);
            result += SerializeMember(serialized, null, "m_showTutorialHints", model.m_showTutorialHints, m.m_showTutorialHints);
            result += SerializeMember(serialized, null, "m_tutorialUIDialoguePrefab", model.m_tutorialUIDialoguePrefab, m.m_tutorialUIDialoguePrefab);
            result += SerializeMember(serialized, null, "m_duration", model.m_duration, m.m_duration);
            result += SerializeMember(serialized, null, "m_timerText", model.m_timerText, m.m_timerText);
            result += SerializeMember(serialized, null, "m_timeElapsed", model.m_timeElapsed, m.m_timeElapsed);
            result += SerializeMember(serialized, null, "m_objectiveRequirement", model.m_objectiveRequirement, m.m_objectiveRequirement);
            result += SerializeMember(serialized, null, "m_changeCaravanEnvironmentPostCombat", model.m_changeCaravanEnvironmentPostCombat, m.m_changeCaravanEnvironmentPostCombat);
            result += SerializeMember(serialized, null, "m_chooseSpecificCaravanEnvironment", model.m_chooseSpecificCaravanEnvironment, m.m_chooseSpecificCaravanEnvironment);
            result += SerializeMember(serialized, null, "m_postCombatCaravanEnvironment", model.m_postCombatCaravanEnvironment, m.m_postCombatCaravanEnvironment);
            // These keys use the member names as they are, without the m_ prefix, so their JSON
            // keys are "_isActive" and "overrideAgent".
            result += SerializeMember(serialized, null, "_isActive", model._isActive, m._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, m.overrideAgent);
    
            // The summed result is returned to the base converter, with failures from any member
            // included.
            return result;
        }

        /// <summary>
        /// Updates the model passed by ref in the same key order as _versionInfo. Every
        /// DeserializeMember call runs even after an earlier one fails, because each result is only
        /// added to the total.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CombatTask model) {
            // Starts from success so that a model whose keys all convert without error returns
            // success.
            var result = fsResult.Success;

            // Each member is copied into a t_ local, updated by reference and then assigned back.
            // This works whether the member is a field or a property, since a property cannot be
            // passed by ref. It also keeps the model's existing value if DeserializeMember leaves
            // the local unchanged.
            var t_successVar = model.m_successVar;
            result += DeserializeMember(data, null, "m_successVar", ref t_successVar);
            model.m_successVar = t_successVar;
            // t_objectives starts as the model's current list reference. After the call, whatever
            // list the local holds, the same one or a replacement, is stored back into
            // m_objectives.
            var t_objectives = model.m_objectives;
            result += DeserializeMember(data, null, "m_objectives", ref t_objectives);
            model.m_objectives = t_objectives;
            var t_scene = model.m_scene;
            result += DeserializeMember(data, null, "m_scene", ref t_scene);
            model.m_scene = t_scene;
            var t_sceneLink = model.m_sceneLink;
            result += DeserializeMember(data, null, "m_sceneLink", ref t_sceneLink);
            model.m_sceneLink = t_sceneLink;
            var t_sceneSet = model.m_sceneSet;
            result += DeserializeMember(data, null, "m_sceneSet", ref t_sceneSet);
            model.m_sceneSet = t_sceneSet;
            var t_sceneSetLink = model.m_sceneSetLink;
            result += DeserializeMember(data, null, "m_sceneSetLink", ref t_sceneSetLink);
            model.m_sceneSetLink = t_sceneSetLink;
            var t_environmentStateType = model.m_environmentStateType;
            result += DeserializeMember(data, null, "m_environmentStateType", ref t_environmentStateType);
            model.m_environmentStateType = t_environmentStateType;
            var t_environmentStateRandom = model.m_environmentStateRandom;
            result += DeserializeMember(data, null, "m_environmentStateRandom", ref t_environmentStateRandom);
            model.m_environmentStateRandom = t_environmentStateRandom;
            var t_environmentStateFaction = model.m_environmentStateFaction;
            result += DeserializeMember(data, null, "m_environmentStateFaction", ref t_environmentStateFaction);
            model.m_environmentStateFaction = t_environmentStateFaction;
            var t_questPrefab = model.m_questPrefab;
            result += DeserializeMember(data, null, "m_questPrefab", ref t_questPrefab);
            model.m_questPrefab = t_questPrefab;
            var t_autoUseCompanion = model.m_autoUseCompanion;
            result += DeserializeMember(data, null, "m_autoUseCompanion", ref t_autoUseCompanion);
            model.m_autoUseCompanion = t_autoUseCompanion;
            var t_suppressCompanionVoice = model.m_suppressCompanionVoice;
            result += DeserializeMember(data, null, "m_suppressCompanionVoice", ref t_suppressCompanionVoice);
            model.m_suppressCompanionVoice = t_suppressCompanionVoice;
            var t_companionVoiceIndex = model.m_companionVoiceIndex;
            result += DeserializeMember(data, null, "m_companionVoiceIndex", ref t_companionVoiceIndex);
            model.m_companionVoiceIndex = t_companionVoiceIndex;
            var t_isStairCombatEncounter = model.m_isStairCombatEncounter;
            result += DeserializeMember(data, null, "m_isStairCombatEncounter", ref t_isStairCombatEncounter);
            model.m_isStairCombatEncounter = t_isStairCombatEncounter;
            var t_showTutorialHints = model.m_showTutorialHints;
            result += DeserializeMember(data, null, "m_showTutorialHints", ref t_showTutorialHints);
            model.m_showTutorialHints = t_showTutorialHints;
            var t_tutorialUIDialoguePrefab = model.m_tutorialUIDialoguePrefab;
            result += DeserializeMember(data, null, "m_tutorialUIDialoguePrefab", ref t_tutorialUIDialoguePrefab);
            model.m_tutorialUIDialoguePrefab = t_tutorialUIDialoguePrefab;
            var t_duration = model.m_duration;
            result += DeserializeMember(data, null, "m_duration", ref t_duration);
            model.m_duration = t_duration;
            var t_timerText = model.m_timerText;
            result += DeserializeMember(data, null, "m_timerText", ref t_timerText);
            model.m_timerText = t_timerText;
            var t_timeElapsed = model.m_timeElapsed;
            result += DeserializeMember(data, null, "m_timeElapsed", ref t_timeElapsed);
            model.m_timeElapsed = t_timeElapsed;
            var t_objectiveRequirement = model.m_objectiveRequirement;
            result += DeserializeMember(data, null, "m_objectiveRequirement", ref t_objectiveRequirement);
            model.m_objectiveRequirement = t_objectiveRequirement;
            var t_changeCaravanEnvironmentPostCombat = model.m_changeCaravanEnvironmentPostCombat;
            result += DeserializeMember(data, null, "m_changeCaravanEnvironmentPostCombat", ref t_changeCaravanEnvironmentPostCombat);
            model.m_changeCaravanEnvironmentPostCombat = t_changeCaravanEnvironmentPostCombat;
            var t_chooseSpecificCaravanEnvironment = model.m_chooseSpecificCaravanEnvironment;
            result += DeserializeMember(data, null, "m_chooseSpecificCaravanEnvironment", ref t_chooseSpecificCaravanEnvironment);
            model.m_chooseSpecificCaravanEnvironment = t_chooseSpecificCaravanEnvironment;
            var t_postCombatCaravanEnvironment = model.m_postCombatCaravanEnvironment;
            result += DeserializeMember(data, null, "m_postCombatCaravanEnvironment", ref t_postCombatCaravanEnvironment);
            model.m_postCombatCaravanEnvironment = t_postCombatCaravanEnvironment;
            // The _node key goes through the same copy, update and store steps as the m_ members.
            var t__node = model._node;
            result += DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;
            var t__isActive = model._isActive;
            result += DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;
            var t_overrideAgent = model.overrideAgent;
            result += DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
    
            // Returns the combined outcome. The model has already been modified in place member by
            // member, including members read before any failing one.
            return result;
        }

        /// <summary>
        /// Both parameters are unused. A new CombatTask from the parameterless constructor is
        /// returned every time, and its members are overwritten by DoDeserialize where data
        /// supplies them.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new CombatTask();
        }
    }
}
