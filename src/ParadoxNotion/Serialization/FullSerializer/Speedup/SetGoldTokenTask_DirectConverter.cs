/*
 * Reads and writes a SetGoldTokenTask as a dictionary of fsData keyed by member name, following
 * the same pattern as the other direct converters but with only four listed members. DoSerialize
 * writes m_winToken, _isActive and overrideAgent, each alongside the same member of a lazily built
 * default instance. DoDeserialize reads those three plus _node back into the model. CreateInstance
 * provides the empty object to fill.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class SetGoldTokenTask_DirectConverter : fsDirectConverter<SetGoldTokenTask>, fsIAotConverter {
        /// <summary>
        /// Static and created on first use by defaultModel; only DoSerialize reads it, through that
        /// property.
        /// </summary>
        private static SetGoldTokenTask _defaultModel;
        /// <summary>
        /// Four members, each with JsonName equal to MemberName. These strings must match the key
        /// strings used in DoSerialize and DoDeserialize.
        /// </summary>
        fsAotVersionInfo _versionInfo =
            new
            fsAotVersionInfo {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[] {
            new
            fsAotVersionInfo.Member {
                MemberName = "m_winToken",
                JsonName = "m_winToken",
                StorageType = "NodeCanvas.Framework.BBParameter<bool>"
            },
            new
            fsAotVersionInfo.Member {
                MemberName = "_node",
                JsonName = "_node",
                StorageType = "NodeCanvas.Framework.Node"
            },
            new
            fsAotVersionInfo.Member {
                MemberName = "_isActive",
                JsonName = "_isActive",
                StorageType = "bool"
            },
            new
            fsAotVersionInfo.Member {
                MemberName = "overrideAgent",
                JsonName = "overrideAgent",
                StorageType = "NodeCanvas.Framework.Task.TaskAgent"
            }
                }
            };
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }
        /// <summary>
        /// Creates the default SetGoldTokenTask once and returns the same object on every later
        /// call.
        /// </summary>
        static SetGoldTokenTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new SetGoldTokenTask();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Writes three members against four listed in _versionInfo, because _node is not written
        /// here. All three results add into one fsResult, so each call runs whatever the earlier
        /// ones returned.
        /// </summary>
        protected override fsResult DoSerialize(SetGoldTokenTask model,
        System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            var defaultModel = SetGoldTokenTask_DirectConverter.defaultModel;
            result += SerializeMember(serialized, null, "m_winToken", model.m_winToken, defaultModel.m_winToken);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }
        public SetGoldTokenTask_DirectConverter() {

        }
        /// <summary>
        /// For each of the four keys: copy the value in, make the ref call, write the value back.
        /// The local lets this work even if a member is a property, and the model keeps its old
        /// value if the ref comes back unchanged.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref SetGoldTokenTask model) {
            fsResult result = fsResult.Success;
            var m_winToken = model.m_winToken;
            result += this.DeserializeMember(data, null, "m_winToken", ref m_winToken);
            model.m_winToken = m_winToken;
            var _node = model._node;
            result += this.DeserializeMember(data, null, "_node", ref _node);
            model._node = _node;
            var _isActive = model._isActive;
            result += this.DeserializeMember(data, null, "_isActive", ref _isActive);
            model._isActive = _isActive;
            var overrideAgent = model.overrideAgent;
            result += this.DeserializeMember(data, null, "overrideAgent", ref overrideAgent);
            model.overrideAgent = overrideAgent;
            return result;
        }
        /// <summary>
        /// Always returns a new SetGoldTokenTask; data and storageType are not consulted.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new SetGoldTokenTask();
        }
    }
}
