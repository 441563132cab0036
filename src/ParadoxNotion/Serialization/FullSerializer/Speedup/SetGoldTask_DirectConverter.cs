/*
 * Converts SetGoldTask objects to and from a dictionary of fsData entries, with one key per member
 * and no reflection. DoSerialize reads each member from the model and writes it under its name. It
 * also passes the same member of one shared default instance. DoDeserialize walks the same names
 * in the same order, reads each into a local and writes it back onto the model. CreateInstance
 * supplies the empty object that deserialization fills. The only state kept between calls is the
 * static default instance, built on first use.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class SetGoldTask_DirectConverter : fsDirectConverter<SetGoldTask>, fsIAotConverter {
        /// <summary>
        /// Static, so every converter instance shares it. It stays null until defaultModel is first
        /// read, and only DoSerialize reads it, so no SetGoldTask is built for this purpose unless
        /// something is serialized.
        /// </summary>
        private static SetGoldTask _defaultModel;
        /// <summary>
        /// Lists nine members, and each JsonName equals its MemberName, so the stored key is the
        /// member's own name. StorageType gives the declared type as text. IsConstructorPublic is
        /// true, which matches CreateInstance calling new SetGoldTask() directly.
        /// </summary>
        fsAotVersionInfo _versionInfo =
            new
            fsAotVersionInfo {
                IsConstructorPublic = true,
                Members = new fsAotVersionInfo.Member[] {
            new
            fsAotVersionInfo.Member {
                // The order here follows the order of the DeserializeMember calls below. Renaming
                // or adding a member means changing this string and the key strings in both
                // methods together.
                MemberName = "m_announce",
                JsonName = "m_announce",
                StorageType = "NodeCanvas.Framework.BBParameter<bool>"
            },
            new
            fsAotVersionInfo.Member {
                MemberName = "m_announceIconData",
                JsonName = "m_announceIconData",
                StorageType = "Announcement.IconData"
            },
            new
            fsAotVersionInfo.Member {
                MemberName = "Operation",
                JsonName = "Operation",
                StorageType = "ParadoxNotion.OperationMethod"
            },
            new
            fsAotVersionInfo.Member {
                MemberName = "valueB",
                JsonName = "valueB",
                StorageType = "NodeCanvas.Framework.BBParameter<int>"
            },
            new
            fsAotVersionInfo.Member {
                MemberName = "SecondOperation",
                JsonName = "SecondOperation",
                StorageType = "ParadoxNotion.OperationMethod"
            },
            new
            fsAotVersionInfo.Member {
                MemberName = "valueC",
                JsonName = "valueC",
                StorageType = "NodeCanvas.Framework.BBParameter<int>"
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
        /// <summary>
        /// Implemented explicitly, so VersionInfo can only be reached through an fsIAotConverter
        /// reference, not through the converter type.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { return _versionInfo; }
        }
        /// <summary>
        /// Builds one SetGoldTask on the first read and returns that same object on every later
        /// read.
        /// </summary>
        static SetGoldTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new SetGoldTask();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Every SerializeMember result is added into one fsResult and there is no early return, so
        /// all members are attempted even after one reports a problem. Eight members are written
        /// against nine in _versionInfo; _node has no call here, so this method produces no _node
        /// key.
        /// </summary>
        protected override fsResult DoSerialize(SetGoldTask model,
        System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // A local reference to the static default. Each call below passes the model's value
            // first and then the default instance's value of the same member.
            var defaultModel = SetGoldTask_DirectConverter.defaultModel;
            result += SerializeMember(serialized, null, "m_announce", model.m_announce, defaultModel.m_announce);
            result += this.SerializeMember<Announcement.IconData>(serialized, null, "m_announceIconData", model.m_announceIconData, defaultModel.m_announceIconData);
            result += this.SerializeMember<OperationMethod>(serialized, null, "Operation", model.Operation, defaultModel.Operation);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "valueB", model.valueB, defaultModel.valueB);
            result += this.SerializeMember<OperationMethod>(serialized, null, "SecondOperation", model.SecondOperation, defaultModel.SecondOperation);
            result += this.SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "valueC", model.valueC, defaultModel.valueC);
            result += this.SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += this.SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            return result;
        }
        /// <summary>
        /// Does nothing; _versionInfo is set by its field initializer when the converter is
        /// constructed.
        /// </summary>
        public SetGoldTask_DirectConverter() {

        }
        /// <summary>
        /// Fills an existing model in place. For each key, the current member value is copied into
        /// a local, passed by ref to DeserializeMember, and then written back. The local is needed
        /// because C# cannot pass a property by ref. Because the local starts from the current
        /// value, the model keeps that value if DeserializeMember leaves the ref unchanged. Unlike
        /// DoSerialize, this method also reads _node.
        /// </summary>
        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref SetGoldTask model) {
            // Results add up the same way as in DoSerialize; a failed member does not stop the
            // calls that follow it.
            fsResult result = fsResult.Success;
            var m_announce = model.m_announce;
            result += this.DeserializeMember(data, null, "m_announce", ref m_announce);
            model.m_announce = m_announce;
            var m_announceIconData = model.m_announceIconData;
            result += this.DeserializeMember(data, null, "m_announceIconData", ref m_announceIconData);
            model.m_announceIconData = m_announceIconData;
            var Operation = model.Operation;
            result += this.DeserializeMember(data, null, "Operation", ref Operation);
            model.Operation = Operation;
            var valueB = model.valueB;
            result += this.DeserializeMember(data, null, "valueB", ref valueB);
            model.valueB = valueB;
            var SecondOperation = model.SecondOperation;
            result += this.DeserializeMember(data, null, "SecondOperation", ref SecondOperation);
            model.SecondOperation = SecondOperation;
            var valueC = model.valueC;
            result += this.DeserializeMember(data, null, "valueC", ref valueC);
            model.valueC = valueC;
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
        /// Ignores both data and storageType and always returns a fresh SetGoldTask from its public
        /// parameterless constructor, which DoDeserialize then fills.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new SetGoldTask();
        }
    }
}
