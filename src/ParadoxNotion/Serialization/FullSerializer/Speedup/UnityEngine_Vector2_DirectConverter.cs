/*
 * Converts a UnityEngine.Vector2 to and from two float entries, x and y. DoSerialize writes both
 * components, each beside the matching component of a cached default vector. DoDeserialize writes
 * them back into the caller's struct through the ref parameter, and CreateInstance returns a zero
 * vector.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ParadoxNotion.Serialization.FullSerializer;
using UnityEngine;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class UnityEngine_Vector2_DirectConverter : fsDirectConverter<UnityEngine.Vector2>, fsIAotConverter {
        /// <summary>
        /// Wrapped in Nullable because a Vector2 is a struct and cannot itself be null. This gives
        /// the null check in defaultModel a "not yet set" state.
        /// </summary>
        private static System.Nullable<UnityEngine.Vector2> _defaultModel;

        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member() {
                    MemberName = "x",
                    JsonName = "x",
                    StorageType = "float"
                },
                new fsAotVersionInfo.Member() {
                    MemberName = "y",
                    JsonName = "y",
                    StorageType = "float"
                },
            }
        };

        public UnityEngine_Vector2_DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return this._versionInfo; }
        }

        /// <summary>
        /// The first read stores default(Vector2), which is (0, 0), and every read returns that
        /// value. For example, for a model of (1.5, 0), x is passed as 1.5 beside 0 and y as 0
        /// beside 0.
        /// </summary>
        private static UnityEngine.Vector2 defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new Nullable<UnityEngine.Vector2>(default(UnityEngine.Vector2));
                }
                return _defaultModel.Value;
            }
        }

        protected override fsResult DoSerialize(UnityEngine.Vector2 model, Dictionary<string, fsData> serialized) {
            fsResult results = fsResult.Success;
            UnityEngine.Vector2 defaultModel = UnityEngine_Vector2_DirectConverter.defaultModel;
            results += SerializeMember(serialized, null, "x", model.x, defaultModel.x);
            results += SerializeMember(serialized, null, "y", model.y, defaultModel.y);
            return results;
        }

        /// <summary>
        /// model is passed by ref and Vector2 is a struct, so setting model.x and model.y changes
        /// the caller's vector itself rather than a copy.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref UnityEngine.Vector2 model) {
            fsResult results = fsResult.Success;
            System.Single v1;
            v1 = model.x;
            results += DeserializeMember(data, null, "x", ref v1);
            model.x = v1;
            System.Single v2;
            v2 = model.y;
            results += DeserializeMember(data, null, "y", ref v2);
            model.y = v2;
            return results;
        }

        /// <summary>
        /// new Vector2() gives (0, 0), the same value as the default model.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new UnityEngine.Vector2();
        }
    }
}
