/*
 * Converts a TrialCampfirePowerEncounterNode to and from a dictionary of fsData values keyed by
 * member name, for FullSerializer's direct converter path. DoSerialize walks the ten members in a
 * fixed order and writes each under its key. It passes each value together with the matching value
 * from one cached default node. DoDeserialize reads the same ten keys back in the same order and
 * stores them on the model. CreateInstance supplies the blank node that deserialization fills, and
 * the version table lists the same member, key and storage type triples that the two methods use.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ParadoxNotion.Serialization.FullSerializer;
using UnityEngine;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Also implements fsIAotConverter, so besides converting it can report the member layout it
    /// was written against.
    /// </summary>
    public class TrialCampfirePowerEncounterNode_DirectConverter : fsDirectConverter<TrialCampfirePowerEncounterNode>, fsIAotConverter {
        /// <summary>
        /// Static, so one default node is shared by every instance of this converter. It is only
        /// assigned inside the defaultModel getter, and only while it is still null.
        /// </summary>
        private static TrialCampfirePowerEncounterNode _defaultModel;

        /// <summary>
        /// The table and both methods must agree. Adding, renaming or retyping a member of the node
        /// means changing its entry here and its lines in DoSerialize and DoDeserialize together.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() {
                    // JsonName equals MemberName in every entry, so the JSON keys are the raw
                    // field names with their prefixes. Renaming a field changes its key, and JSON
                    // written under the old key is not read under the new one.
                    MemberName = "m_trialCard",
                    JsonName = "m_trialCard",
                    StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "m_conditions",
                    JsonName = "m_conditions",
                    StorageType = "System.Collections.Generic.List<NodeCanvas.Framework.ConditionTask>"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "m_bbPrimer",
                    JsonName = "m_bbPrimer",
                    StorageType = "BlackboardPrimer"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "isChecked",
                    JsonName = "isChecked",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_position",
                    JsonName = "_position",
                    StorageType = "UnityEngine.Vector2"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_name",
                    JsonName = "_name",
                    StorageType = "string"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_tag",
                    JsonName = "_tag",
                    StorageType = "string"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_comment",
                    JsonName = "_comment",
                    StorageType = "string"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_isBreakpoint",
                    JsonName = "_isBreakpoint",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "_collapsed",
                    JsonName = "_collapsed",
                    StorageType = "bool"
                },
            }
        };

        public TrialCampfirePowerEncounterNode_DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// On the first call this creates the default node with the public parameterless
        /// constructor, then returns that same object on every later call. The values the
        /// constructor leaves in its members are the defaults handed to SerializeMember.
        /// </summary>
        private static TrialCampfirePowerEncounterNode defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new TrialCampfirePowerEncounterNode();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Copies the static default into a local so the getter runs once per call rather than ten
        /// times. Each SerializeMember result is added into results and nothing returns early, so a
        /// failing member still lets the remaining nine be written.
        /// </summary>
        protected override fsResult DoSerialize(TrialCampfirePowerEncounterNode model, Dictionary<string, fsData> serialized) {
            fsResult results = fsResult.Success;
            TrialCampfirePowerEncounterNode defaultModel = TrialCampfirePowerEncounterNode_DirectConverter.defaultModel;
            // null is passed as the override converter type, which leaves the choice of converter
            // for each member to the serializer.
            results += SerializeMember(serialized, null, "m_trialCard", model.m_trialCard, defaultModel.m_trialCard);
            results += SerializeMember(serialized, null, "m_conditions", model.m_conditions, defaultModel.m_conditions);
            results += SerializeMember(serialized, null, "m_bbPrimer", model.m_bbPrimer, defaultModel.m_bbPrimer);
            results += SerializeMember(serialized, null, "isChecked", model.isChecked, defaultModel.isChecked);
            results += SerializeMember(serialized, null, "_position", model._position, defaultModel._position);
            results += SerializeMember(serialized, null, "_name", model._name, defaultModel._name);
            results += SerializeMember(serialized, null, "_tag", model._tag, defaultModel._tag);
            results += SerializeMember(serialized, null, "_comment", model._comment, defaultModel._comment);
            results += SerializeMember(serialized, null, "_isBreakpoint", model._isBreakpoint, defaultModel._isBreakpoint);
            results += SerializeMember(serialized, null, "_collapsed", model._collapsed, defaultModel._collapsed);
            return results;
        }

        /// <summary>
        /// Each member goes through a local: it is seeded from the model, passed by ref, then
        /// stored back. This works whether the member is a field or a property. If a call leaves
        /// its local untouched, the member keeps its current value, such as the one the constructor
        /// gave it in CreateInstance.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref TrialCampfirePowerEncounterNode model) {
            fsResult results = fsResult.Success;
            NodeCanvas.Framework.BBParameter<CardLink> v1;
            v1 = model.m_trialCard;
            results += DeserializeMember(data, null, "m_trialCard", ref v1);
            // The store back runs even when the call reported a failure, so whatever the call left
            // in v1 ends up on the model.
            model.m_trialCard = v1;
            System.Collections.Generic.List<NodeCanvas.Framework.ConditionTask> v2;
            v2 = model.m_conditions;
            results += DeserializeMember(data, null, "m_conditions", ref v2);
            model.m_conditions = v2;
            BlackboardPrimer v3;
            v3 = model.m_bbPrimer;
            results += DeserializeMember(data, null, "m_bbPrimer", ref v3);
            model.m_bbPrimer = v3;
            System.Boolean v4;
            v4 = model.isChecked;
            results += DeserializeMember(data, null, "isChecked", ref v4);
            model.isChecked = v4;
            UnityEngine.Vector2 v5;
            v5 = model._position;
            results += DeserializeMember(data, null, "_position", ref v5);
            model._position = v5;
            System.String v6;
            v6 = model._name;
            results += DeserializeMember(data, null, "_name", ref v6);
            model._name = v6;
            System.String v7;
            v7 = model._tag;
            results += DeserializeMember(data, null, "_tag", ref v7);
            model._tag = v7;
            System.String v8;
            v8 = model._comment;
            results += DeserializeMember(data, null, "_comment", ref v8);
            model._comment = v8;
            System.Boolean v9;
            v9 = model._isBreakpoint;
            results += DeserializeMember(data, null, "_isBreakpoint", ref v9);
            model._isBreakpoint = v9;
            System.Boolean v10;
            v10 = model._collapsed;
            results += DeserializeMember(data, null, "_collapsed", ref v10);
            model._collapsed = v10;
            return results;
        }

        /// <summary>
        /// Ignores data and storageType and returns a new node from the public constructor, which
        /// matches IsConstructorPublic in the table. DoDeserialize then fills this instance.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new TrialCampfirePowerEncounterNode();
        }
    }
}
