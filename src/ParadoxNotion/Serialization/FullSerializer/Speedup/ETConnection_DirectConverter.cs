/*
 * Converts an ETConnection to and from a dictionary of fsData entries by hand, one named member at
 * a time, so the serializer does not have to reflect over the type. DoSerialize writes the two
 * node references and the two flags, and passes each one with the value held by a shared default
 * instance. DoDeserialize reads the same four keys back into the instance that CreateInstance
 * supplies. The _versionInfo table describes those four members for the ahead-of-time converter
 * path.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class ETConnection_DirectConverter : fsDirectConverter<ETConnection>, fsIAotConverter {

        private static ETConnection _defaultModel;
        /// <summary>
        /// Each JsonName must equal the key string used in DoSerialize and DoDeserialize. If one is
        /// renamed without the others, the table describes a key the converter never reads or
        /// writes. IsConstructorPublic matches CreateInstance, which calls the public parameterless
        /// constructor.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    MemberName = "_sourceNode",
                    JsonName = "_sourceNode",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_targetNode",
                    JsonName = "_targetNode",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_infoExpanded",
                    JsonName = "_infoExpanded",
                    StorageType = "bool"
                }
            }
        };
        fsAotVersionInfo fsIAotConverter.VersionInfo => _versionInfo;

        /// <summary>
        /// The default instance is created on first use and then reused, so each DoSerialize call
        /// draws its comparison values from the same ETConnection instead of allocating a new one
        /// per call.
        /// </summary>
        private static ETConnection defaultModel => _defaultModel ??= new ETConnection();

        protected override fsResult DoSerialize(ETConnection model, Dictionary<string, fsData> serialized) {
            // Each SerializeMember result is merged in with +=, so a failure on one member does
            // not stop the later ones, and the returned result covers all four.
            fsResult fsResult = fsResult.Success;
            ETConnection eTConnection = defaultModel;
            fsResult += SerializeMember(serialized, null, "_sourceNode", model._sourceNode, eTConnection._sourceNode, false);
            fsResult += SerializeMember(serialized, null, "_targetNode", model._targetNode, eTConnection._targetNode, false);
            fsResult += SerializeMember(serialized, null, "_isActive", model._isActive, eTConnection._isActive, false);
            fsResult += SerializeMember(serialized, null, "_infoExpanded", model._infoExpanded, eTConnection._infoExpanded, false);
            return fsResult;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ETConnection model) {
            fsResult fsResult = fsResult.Success;
            // The field is copied into a local because DeserializeMember takes it by ref. The
            // model's current _sourceNode is the starting value, and the local is always stored
            // back after the call.
            Node node = model._sourceNode;
            fsResult += DeserializeMember(data, null, "_sourceNode", ref node);
            model._sourceNode = node;
            Node node2 = model._targetNode;
            fsResult += DeserializeMember(data, null, "_targetNode", ref node2);
            model._targetNode = node2;
            bool isActive = model._isActive;
            fsResult += DeserializeMember(data, null, "_isActive", ref isActive);
            model._isActive = isActive;
            bool infoExpanded = model._infoExpanded;
            fsResult += DeserializeMember(data, null, "_infoExpanded", ref infoExpanded);
            model._infoExpanded = infoExpanded;
            return fsResult;
        }

        public override object CreateInstance(fsData data, Type storageType) {
            return new ETConnection();
        }
    }
}
