/*
 * Provides FullSerializer direct converters for seven types: three NodeCanvas condition tasks,
 * OverrideCardRarityTask, Page, its nested Page.Option, and PageNode. Every converter has the same
 * shape. An fsAotVersionInfo table names the members, and a lazily built static default instance
 * is shared by each call. DoSerialize writes members by key, each paired with the default's field,
 * and DoDeserialize reads keys back through out locals into the model. CreateInstance builds the
 * object with its public parameterless constructor before DoDeserialize fills it. Member results
 * are summed into one fsResult with no early return, so a failing member never stops the ones
 * after it.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    using System;
    using System.Collections.Generic;
    
    
    
    /// <summary>
    /// Handles only the closed type ListContainsElement&lt;UnityEngine.Vector2&gt;, because the
    /// generic argument is fixed in the base class. The same condition over another element type
    /// would need its own converter class of this shape.
    /// </summary>
    public class NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Vector2__DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector2>>, fsIAotConverter {
        /// <summary>
        /// Describes the six members this converter knows, in the same order DoDeserialize reads
        /// them. Each entry uses the field name as its JSON key and has no MemberInfo and no
        /// override converter. The table is marked Version 0, not the default version, with a
        /// public constructor.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            Version = 0, IsDefaultVersion = false, IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        // StorageType is text naming the field's declared type, here a blackboard
                        // parameter wrapping List<Vector2>, not a Type object. Changing the
                        // field's type leaves this string stale unless it is edited as well.
                        MemberName = "targetList", JsonName = "targetList", MemberInfo = null, StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "checkElement", JsonName = "checkElement", MemberInfo = null, StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_invert", JsonName = "_invert", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_node", JsonName = "_node", MemberInfo = null, StorageType = "NodeCanvas.Framework.Node", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_isActive", JsonName = "_isActive", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent", JsonName = "overrideAgent", MemberInfo = null, StorageType = "NodeCanvas.Framework.Task.TaskAgent", OverrideConverterType = null
                    }}
        };
        
        /// <summary>
        /// Explicit interface implementation, so the table is reachable only through an
        /// fsIAotConverter reference and never as a public member of the converter.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Backing store for defaultModel. It is null until first read, then holds one instance
        /// that every instance of this converter class shares, because the field is static.
        /// </summary>
        private static NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector2> _defaultModel;
        
        private static NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector2> defaultModel {
            get {
                // The first read builds the instance and later reads return the same object.
                // DoSerialize therefore always pairs model values with one fixed set of
                // constructor-time field values, and changing that object would change what every
                // later call receives.
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector2>();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes five keys into serialized: "targetList", "checkElement", "_invert", "_isActive"
        /// and "overrideAgent". Each call gets the model's value and the same field of the shared
        /// default. The version table lists six members and DoDeserialize reads six, but "_node" is
        /// not among the keys written here.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector2> model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            // This local hides the static property of the same name, so the five calls below read
            // one fetched reference.
            NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector2> defaultModel = NodeCanvas_Tasks_Conditions_ListContainsElement_UnityEngine_Vector2__DirectConverter.defaultModel;
            // Each += folds one member's fsResult into the running total. Suppose targetList fails
            // and the other four succeed: all five are still attempted and written, and the
            // returned result carries the failure.
            result += this.SerializeMember(serialized, null, "targetList", model.targetList, defaultModel.targetList, false);
            result += this.SerializeMember(serialized, null, "checkElement", model.checkElement, defaultModel.checkElement, false);
            result += this.SerializeMember(serialized, null, "_invert", model._invert, defaultModel._invert, false);
            result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
            result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);
            return result;
        }
        
        /// <summary>
        /// Reads six keys, "_node" included, in table order, and replaces each model field with the
        /// value its DeserializeMember call assigns. model is passed by ref, but only its fields
        /// change, never the reference itself.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector2> model) {
            fsResult result = fsResult.Success;
            // Loading the field into k first has no effect on the call: an out argument is always
            // assigned by the callee, and the callee never sees the prior value. Whenever the call
            // returns, the field receives whatever DeserializeMember assigned.
            NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>> k = model.targetList;
            result += this.DeserializeMember(data, null, "targetList", out k);
            // Each field is written back right after its own call. If a later call throws, the
            // fields already assigned keep their new values.
            model.targetList = k;
            NodeCanvas.Framework.BBParameter<UnityEngine.Vector2> k0 = model.checkElement;
            result += this.DeserializeMember(data, null, "checkElement", out k0);
            model.checkElement = k0;
            bool k1 = model._invert;
            result += this.DeserializeMember(data, null, "_invert", out k1);
            model._invert = k1;
            NodeCanvas.Framework.Node k2 = model._node;
            // "_node" is read here even though this converter's DoSerialize never writes that key.
            result += this.DeserializeMember(data, null, "_node", out k2);
            model._node = k2;
            bool k3 = model._isActive;
            result += this.DeserializeMember(data, null, "_isActive", out k3);
            model._isActive = k3;
            NodeCanvas.Framework.Task.TaskAgent k4 = model.overrideAgent;
            result += this.DeserializeMember(data, null, "overrideAgent", out k4);
            model.overrideAgent = k4;
            return result;
        }
        
        /// <summary>
        /// Ignores both data and storageType and always returns a new instance from the public
        /// parameterless constructor, which matches IsConstructorPublic = true in the table.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Conditions.ListContainsElement<UnityEngine.Vector2>();
        }
    }
    
    /// <summary>
    /// Converter for ListIsEmpty. Its member set is the list condition's set minus checkElement:
    /// five members in the table, four written and five read.
    /// </summary>
    public class NodeCanvas_Tasks_Conditions_ListIsEmpty_DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Conditions.ListIsEmpty>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            Version = 0, IsDefaultVersion = false, IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        // The list parameter is typed with the non-generic
                        // System.Collections.IList, unlike the List<Vector2> used by
                        // ListContainsElement, so this one converter is not tied to an element
                        // type.
                        MemberName = "targetList", JsonName = "targetList", MemberInfo = null, StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.IList>", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_invert", JsonName = "_invert", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_node", JsonName = "_node", MemberInfo = null, StorageType = "NodeCanvas.Framework.Node", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_isActive", JsonName = "_isActive", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent", JsonName = "overrideAgent", MemberInfo = null, StorageType = "NodeCanvas.Framework.Task.TaskAgent", OverrideConverterType = null
                    }}
        };
        
        /// <summary>
        /// Same explicit interface access as the other converters: only callers holding an
        /// fsIAotConverter reference see this table.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Static backing field shared by all instances of this converter. It stays null until
        /// defaultModel is first read.
        /// </summary>
        private static NodeCanvas.Tasks.Conditions.ListIsEmpty _defaultModel;
        
        private static NodeCanvas.Tasks.Conditions.ListIsEmpty defaultModel {
            get {
                // Builds the default ListIsEmpty on the first read only, and every later
                // serialization is paired with that same object.
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Tasks.Conditions.ListIsEmpty();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes four keys: "targetList", "_invert", "_isActive" and "overrideAgent". "_node" is
        /// listed in the table and read by DoDeserialize, but is not written here.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Conditions.ListIsEmpty model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Tasks.Conditions.ListIsEmpty defaultModel = NodeCanvas_Tasks_Conditions_ListIsEmpty_DirectConverter.defaultModel;
            // Summing with += keeps going after a failed member, so the later three keys are still
            // attempted and the combined result reports any failure.
            result += this.SerializeMember(serialized, null, "targetList", model.targetList, defaultModel.targetList, false);
            result += this.SerializeMember(serialized, null, "_invert", model._invert, defaultModel._invert, false);
            result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
            result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);
            return result;
        }
        
        /// <summary>
        /// Reads five keys in table order, with the same out-local pattern as the other converters,
        /// and assigns each result straight back to the model.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Conditions.ListIsEmpty model) {
            fsResult result = fsResult.Success;
            // The value copied from model.targetList is discarded by the out call. The field ends
            // up with whatever DeserializeMember assigns for "targetList".
            NodeCanvas.Framework.BBParameter<System.Collections.IList> k = model.targetList;
            result += this.DeserializeMember(data, null, "targetList", out k);
            model.targetList = k;
            bool k0 = model._invert;
            result += this.DeserializeMember(data, null, "_invert", out k0);
            model._invert = k0;
            NodeCanvas.Framework.Node k1 = model._node;
            result += this.DeserializeMember(data, null, "_node", out k1);
            model._node = k1;
            bool k2 = model._isActive;
            result += this.DeserializeMember(data, null, "_isActive", out k2);
            model._isActive = k2;
            NodeCanvas.Framework.Task.TaskAgent k3 = model.overrideAgent;
            result += this.DeserializeMember(data, null, "overrideAgent", out k3);
            model.overrideAgent = k3;
            return result;
        }
        
        /// <summary>
        /// Always builds a fresh ListIsEmpty with the public constructor. The incoming fsData is
        /// not inspected here.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Conditions.ListIsEmpty();
        }
    }
    
    /// <summary>
    /// Converter for StringContains. It has the same six-member layout as ListContainsElement, with
    /// two string blackboard parameters in place of the list and element.
    /// </summary>
    public class NodeCanvas_Tasks_Conditions_StringContains_DirectConverter : fsDirectConverter<NodeCanvas.Tasks.Conditions.StringContains>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            Version = 0, IsDefaultVersion = false, IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        // Both string members share the storage type BBParameter<string>, so only
                        // the key tells them apart in the serialized data.
                        MemberName = "targetString", JsonName = "targetString", MemberInfo = null, StorageType = "NodeCanvas.Framework.BBParameter<string>", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "checkString", JsonName = "checkString", MemberInfo = null, StorageType = "NodeCanvas.Framework.BBParameter<string>", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_invert", JsonName = "_invert", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_node", JsonName = "_node", MemberInfo = null, StorageType = "NodeCanvas.Framework.Node", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_isActive", JsonName = "_isActive", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent", JsonName = "overrideAgent", MemberInfo = null, StorageType = "NodeCanvas.Framework.Task.TaskAgent", OverrideConverterType = null
                    }}
        };
        
        /// <summary>
        /// Table access through the fsIAotConverter interface only, as in the other converters.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Static, lazily filled default shared across every StringContains serialization.
        /// </summary>
        private static NodeCanvas.Tasks.Conditions.StringContains _defaultModel;
        
        private static NodeCanvas.Tasks.Conditions.StringContains defaultModel {
            get {
                // Null check runs the constructor once; later reads reuse that instance.
                if ((_defaultModel == null)) {
                    _defaultModel = new NodeCanvas.Tasks.Conditions.StringContains();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes five keys: "targetString", "checkString", "_invert", "_isActive" and
        /// "overrideAgent". As with the other condition converters, "_node" is read back but never
        /// written here.
        /// </summary>
        protected override fsResult DoSerialize(NodeCanvas.Tasks.Conditions.StringContains model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            NodeCanvas.Tasks.Conditions.StringContains defaultModel = NodeCanvas_Tasks_Conditions_StringContains_DirectConverter.defaultModel;
            // targetString and checkString are both BBParameter<string>. Swapping the two keys
            // would still compile and would exchange the fields' data without any error.
            result += this.SerializeMember(serialized, null, "targetString", model.targetString, defaultModel.targetString, false);
            result += this.SerializeMember(serialized, null, "checkString", model.checkString, defaultModel.checkString, false);
            result += this.SerializeMember(serialized, null, "_invert", model._invert, defaultModel._invert, false);
            result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
            result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);
            return result;
        }
        
        /// <summary>
        /// Reads six keys in table order, including "_node", and overwrites each field with the
        /// value assigned through the out argument.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref NodeCanvas.Tasks.Conditions.StringContains model) {
            fsResult result = fsResult.Success;
            // k and k0 have the same type, so each key must stay paired with the field it is
            // written back to.
            NodeCanvas.Framework.BBParameter<string> k = model.targetString;
            result += this.DeserializeMember(data, null, "targetString", out k);
            model.targetString = k;
            NodeCanvas.Framework.BBParameter<string> k0 = model.checkString;
            result += this.DeserializeMember(data, null, "checkString", out k0);
            model.checkString = k0;
            bool k1 = model._invert;
            result += this.DeserializeMember(data, null, "_invert", out k1);
            model._invert = k1;
            // Reads "_node", a key that this converter's DoSerialize does not produce.
            NodeCanvas.Framework.Node k2 = model._node;
            result += this.DeserializeMember(data, null, "_node", out k2);
            model._node = k2;
            bool k3 = model._isActive;
            result += this.DeserializeMember(data, null, "_isActive", out k3);
            model._isActive = k3;
            NodeCanvas.Framework.Task.TaskAgent k4 = model.overrideAgent;
            result += this.DeserializeMember(data, null, "overrideAgent", out k4);
            model.overrideAgent = k4;
            return result;
        }
        
        /// <summary>
        /// Returns a new StringContains from the public constructor no matter what data or storage
        /// type is passed in.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new NodeCanvas.Tasks.Conditions.StringContains();
        }
    }
    
    /// <summary>
    /// Converter for OverrideCardRarityTask, a type named without a namespace. It has the three
    /// task members _node, _isActive and overrideAgent but no _invert, plus its own m_rarity,
    /// m_triggerSting and m_resetOnDiscard.
    /// </summary>
    public class OverrideCardRarityTask_DirectConverter : fsDirectConverter<OverrideCardRarityTask>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            Version = 0, IsDefaultVersion = false, IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        // CardRarity is written unqualified here, just as the type is referenced
                        // in DoDeserialize.
                        MemberName = "m_rarity", JsonName = "m_rarity", MemberInfo = null, StorageType = "CardRarity", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "m_triggerSting", JsonName = "m_triggerSting", MemberInfo = null, StorageType = "NodeCanvas.Framework.BBParameter<bool>", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "m_resetOnDiscard", JsonName = "m_resetOnDiscard", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_node", JsonName = "_node", MemberInfo = null, StorageType = "NodeCanvas.Framework.Node", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_isActive", JsonName = "_isActive", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "overrideAgent", JsonName = "overrideAgent", MemberInfo = null, StorageType = "NodeCanvas.Framework.Task.TaskAgent", OverrideConverterType = null
                    }}
        };
        
        /// <summary>
        /// Exposes the member table only through the fsIAotConverter interface.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Shared default instance, built on first use by the property below.
        /// </summary>
        private static OverrideCardRarityTask _defaultModel;
        
        private static OverrideCardRarityTask defaultModel {
            get {
                // Runs the constructor once. Every later DoSerialize call pairs values with this
                // same object.
                if ((_defaultModel == null)) {
                    _defaultModel = new OverrideCardRarityTask();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes five keys: "m_rarity", "m_triggerSting", "m_resetOnDiscard", "_isActive" and
        /// "overrideAgent". The sixth table member, "_node", is read but not written.
        /// </summary>
        protected override fsResult DoSerialize(OverrideCardRarityTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            OverrideCardRarityTask defaultModel = OverrideCardRarityTask_DirectConverter.defaultModel;
            // m_rarity has the CardRarity type, and the default's m_rarity is whatever the
            // OverrideCardRarityTask constructor leaves there.
            result += this.SerializeMember(serialized, null, "m_rarity", model.m_rarity, defaultModel.m_rarity, false);
            result += this.SerializeMember(serialized, null, "m_triggerSting", model.m_triggerSting, defaultModel.m_triggerSting, false);
            // m_resetOnDiscard is a plain bool, while m_triggerSting above is a BBParameter<bool>.
            // The two are stored with different shapes even though both hold a bool.
            result += this.SerializeMember(serialized, null, "m_resetOnDiscard", model.m_resetOnDiscard, defaultModel.m_resetOnDiscard, false);
            result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive, false);
            result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent, false);
            return result;
        }
        
        /// <summary>
        /// Reads all six table members in order, with the same copy, out call and write-back steps
        /// for each.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref OverrideCardRarityTask model) {
            fsResult result = fsResult.Success;
            // The out call replaces the copied rarity. The field takes whatever DeserializeMember
            // assigns for "m_rarity".
            CardRarity k = model.m_rarity;
            result += this.DeserializeMember(data, null, "m_rarity", out k);
            model.m_rarity = k;
            NodeCanvas.Framework.BBParameter<bool> k0 = model.m_triggerSting;
            result += this.DeserializeMember(data, null, "m_triggerSting", out k0);
            model.m_triggerSting = k0;
            bool k1 = model.m_resetOnDiscard;
            result += this.DeserializeMember(data, null, "m_resetOnDiscard", out k1);
            model.m_resetOnDiscard = k1;
            NodeCanvas.Framework.Node k2 = model._node;
            // "_node" is read here although DoSerialize above never writes it.
            result += this.DeserializeMember(data, null, "_node", out k2);
            model._node = k2;
            bool k3 = model._isActive;
            result += this.DeserializeMember(data, null, "_isActive", out k3);
            model._isActive = k3;
            NodeCanvas.Framework.Task.TaskAgent k4 = model.overrideAgent;
            result += this.DeserializeMember(data, null, "overrideAgent", out k4);
            model.overrideAgent = k4;
            return result;
        }
        
        /// <summary>
        /// Builds a new OverrideCardRarityTask with its public constructor and ignores the
        /// arguments.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new OverrideCardRarityTask();
        }
    }
    
    /// <summary>
    /// Converter for Page. Its five members are the content list, text mode, use-all flag, option
    /// list and inventory flag. It has no _node, _isActive or overrideAgent, and every table member
    /// is both written and read.
    /// </summary>
    public class Page_DirectConverter : fsDirectConverter<Page>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            Version = 0, IsDefaultVersion = false, IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        // A generic list of VariableString. The storage type string names the
                        // element type as written, without a namespace.
                        MemberName = "m_contentList", JsonName = "m_contentList", MemberInfo = null, StorageType = "System.Collections.Generic.List<VariableString>", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "m_textMode", JsonName = "m_textMode", MemberInfo = null, StorageType = "Page.TextVariationMode", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "m_useAllContent", JsonName = "m_useAllContent", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "m_options", JsonName = "m_options", MemberInfo = null, StorageType = "System.Collections.Generic.List<Page.Option>", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "m_canShowInventory", JsonName = "m_canShowInventory", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }}
        };
        
        /// <summary>
        /// Table reachable only via the fsIAotConverter interface.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Static default Page, shared by every Page_DirectConverter instance once built.
        /// </summary>
        private static Page _defaultModel;
        
        private static Page defaultModel {
            get {
                // Constructs the default Page on first access only.
                if ((_defaultModel == null)) {
                    _defaultModel = new Page();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes all five table members, so a Page written here carries every key that
        /// DoDeserialize reads.
        /// </summary>
        protected override fsResult DoSerialize(Page model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            Page defaultModel = Page_DirectConverter.defaultModel;
            // The default's m_contentList is whatever the Page constructor sets, and that list
            // object is the one shared by every call.
            result += this.SerializeMember(serialized, null, "m_contentList", model.m_contentList, defaultModel.m_contentList, false);
            result += this.SerializeMember(serialized, null, "m_textMode", model.m_textMode, defaultModel.m_textMode, false);
            result += this.SerializeMember(serialized, null, "m_useAllContent", model.m_useAllContent, defaultModel.m_useAllContent, false);
            // m_options holds Page.Option elements, the type that Page_Option_DirectConverter
            // below is declared for.
            result += this.SerializeMember(serialized, null, "m_options", model.m_options, defaultModel.m_options, false);
            result += this.SerializeMember(serialized, null, "m_canShowInventory", model.m_canShowInventory, defaultModel.m_canShowInventory, false);
            return result;
        }
        
        /// <summary>
        /// Reads the five members in table order and assigns each back to the model immediately.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref Page model) {
            fsResult result = fsResult.Success;
            // The out call replaces the list reference outright, so any list the constructor
            // placed in m_contentList is no longer referenced by the field afterwards.
            System.Collections.Generic.List<VariableString> k = model.m_contentList;
            result += this.DeserializeMember(data, null, "m_contentList", out k);
            model.m_contentList = k;
            // m_textMode uses the nested enum-like type Page.TextVariationMode.
            Page.TextVariationMode k0 = model.m_textMode;
            result += this.DeserializeMember(data, null, "m_textMode", out k0);
            model.m_textMode = k0;
            bool k1 = model.m_useAllContent;
            result += this.DeserializeMember(data, null, "m_useAllContent", out k1);
            model.m_useAllContent = k1;
            // m_options is replaced wholesale in the same way as m_contentList above.
            System.Collections.Generic.List<Page.Option> k2 = model.m_options;
            result += this.DeserializeMember(data, null, "m_options", out k2);
            model.m_options = k2;
            bool k3 = model.m_canShowInventory;
            result += this.DeserializeMember(data, null, "m_canShowInventory", out k3);
            model.m_canShowInventory = k3;
            return result;
        }
        
        /// <summary>
        /// Returns a new Page from the public constructor. The fsData argument is not consulted.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new Page();
        }
    }
    
    /// <summary>
    /// Converter for the nested Page.Option type, whose five members use PascalCase names. Every
    /// member in the table is both written and read.
    /// </summary>
    public class Page_Option_DirectConverter : fsDirectConverter<Page.Option>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            Version = 0, IsDefaultVersion = false, IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        // JSON keys here are the PascalCase member names exactly, for example
                        // "IsUnfolded", so renaming a field changes the key it is stored under.
                        MemberName = "IsUnfolded", JsonName = "IsUnfolded", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "ConditionTask", JsonName = "ConditionTask", MemberInfo = null, StorageType = "NodeCanvas.Framework.ConditionTask", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "Content", JsonName = "Content", MemberInfo = null, StorageType = "VariableString", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "UtilityText", JsonName = "UtilityText", MemberInfo = null, StorageType = "VariableString", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "HideOnFailure", JsonName = "HideOnFailure", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }}
        };
        
        /// <summary>
        /// Member table exposed only through fsIAotConverter.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Shared static default Option, created lazily by the property below.
        /// </summary>
        private static Page.Option _defaultModel;
        
        private static Page.Option defaultModel {
            get {
                // One constructor call on first use; the result is then reused for every
                // serialization.
                if ((_defaultModel == null)) {
                    _defaultModel = new Page.Option();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes all five members: "IsUnfolded", "ConditionTask", "Content", "UtilityText" and
        /// "HideOnFailure".
        /// </summary>
        protected override fsResult DoSerialize(Page.Option model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            Page.Option defaultModel = Page_Option_DirectConverter.defaultModel;
            result += this.SerializeMember(serialized, null, "IsUnfolded", model.IsUnfolded, defaultModel.IsUnfolded, false);
            // ConditionTask is declared as NodeCanvas.Framework.ConditionTask and is paired with
            // the default Option's ConditionTask.
            result += this.SerializeMember(serialized, null, "ConditionTask", model.ConditionTask, defaultModel.ConditionTask, false);
            // Content and UtilityText are both VariableString, so only their keys keep them apart;
            // swapping the names would silently exchange the two texts.
            result += this.SerializeMember(serialized, null, "Content", model.Content, defaultModel.Content, false);
            result += this.SerializeMember(serialized, null, "UtilityText", model.UtilityText, defaultModel.UtilityText, false);
            result += this.SerializeMember(serialized, null, "HideOnFailure", model.HideOnFailure, defaultModel.HideOnFailure, false);
            return result;
        }
        
        /// <summary>
        /// Reads the five members in table order, overwriting each field through an out local.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref Page.Option model) {
            fsResult result = fsResult.Success;
            bool k = model.IsUnfolded;
            result += this.DeserializeMember(data, null, "IsUnfolded", out k);
            model.IsUnfolded = k;
            NodeCanvas.Framework.ConditionTask k0 = model.ConditionTask;
            result += this.DeserializeMember(data, null, "ConditionTask", out k0);
            model.ConditionTask = k0;
            // k1 and k2 share the VariableString type, and each must be written back to the field
            // whose key it read.
            VariableString k1 = model.Content;
            result += this.DeserializeMember(data, null, "Content", out k1);
            model.Content = k1;
            VariableString k2 = model.UtilityText;
            result += this.DeserializeMember(data, null, "UtilityText", out k2);
            model.UtilityText = k2;
            bool k3 = model.HideOnFailure;
            result += this.DeserializeMember(data, null, "HideOnFailure", out k3);
            model.HideOnFailure = k3;
            return result;
        }
        
        /// <summary>
        /// Builds a new Page.Option with its public constructor, regardless of the data passed in.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new Page.Option();
        }
    }
    
    /// <summary>
    /// Converter for PageNode, with nine members. m_page, m_pageNodeId and isChecked come first,
    /// followed by node fields for position, name, tag, comment, breakpoint and collapsed state.
    /// </summary>
    public class PageNode_DirectConverter : fsDirectConverter<PageNode>, fsIAotConverter {
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() {
            Version = 0, IsDefaultVersion = false, IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] {
                    new fsAotVersionInfo.Member() {
                        // m_page is stored with the Page type, the same type Page_DirectConverter
                        // above is declared for.
                        MemberName = "m_page", JsonName = "m_page", MemberInfo = null, StorageType = "Page", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "m_pageNodeId", JsonName = "m_pageNodeId", MemberInfo = null, StorageType = "int", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "isChecked", JsonName = "isChecked", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_position", JsonName = "_position", MemberInfo = null, StorageType = "UnityEngine.Vector2", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_name", JsonName = "_name", MemberInfo = null, StorageType = "string", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_tag", JsonName = "_tag", MemberInfo = null, StorageType = "string", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_comment", JsonName = "_comment", MemberInfo = null, StorageType = "string", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_isBreakpoint", JsonName = "_isBreakpoint", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }, 
                    new fsAotVersionInfo.Member() {
                        MemberName = "_collapsed", JsonName = "_collapsed", MemberInfo = null, StorageType = "bool", OverrideConverterType = null
                    }}
        };
        
        /// <summary>
        /// Explicit fsIAotConverter implementation, as in every converter here.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return this._versionInfo;
            }
        }
        
        /// <summary>
        /// Static default PageNode, shared by all instances and built on first use.
        /// </summary>
        private static PageNode _defaultModel;
        
        private static PageNode defaultModel {
            get {
                // Runs the PageNode constructor once; every later call reuses that object.
                if ((_defaultModel == null)) {
                    _defaultModel = new PageNode();
                }
                return _defaultModel;
            }
        }
        
        /// <summary>
        /// Writes all nine table members, so the key set written here matches the set DoDeserialize
        /// reads.
        /// </summary>
        protected override fsResult DoSerialize(PageNode model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            PageNode defaultModel = PageNode_DirectConverter.defaultModel;
            result += this.SerializeMember(serialized, null, "m_page", model.m_page, defaultModel.m_page, false);
            // m_pageNodeId is an int, paired with the value the PageNode constructor gives the
            // default.
            result += this.SerializeMember(serialized, null, "m_pageNodeId", model.m_pageNodeId, defaultModel.m_pageNodeId, false);
            result += this.SerializeMember(serialized, null, "isChecked", model.isChecked, defaultModel.isChecked, false);
            // _position is a UnityEngine.Vector2, the same struct type that ListContainsElement
            // above is closed over.
            result += this.SerializeMember(serialized, null, "_position", model._position, defaultModel._position, false);
            // _name, _tag and _comment are all strings, so only the key distinguishes them.
            result += this.SerializeMember(serialized, null, "_name", model._name, defaultModel._name, false);
            result += this.SerializeMember(serialized, null, "_tag", model._tag, defaultModel._tag, false);
            result += this.SerializeMember(serialized, null, "_comment", model._comment, defaultModel._comment, false);
            result += this.SerializeMember(serialized, null, "_isBreakpoint", model._isBreakpoint, defaultModel._isBreakpoint, false);
            result += this.SerializeMember(serialized, null, "_collapsed", model._collapsed, defaultModel._collapsed, false);
            return result;
        }
        
        /// <summary>
        /// Reads all nine members in table order. Each is assigned back right after its call, and
        /// failures are merged into result.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref PageNode model) {
            fsResult result = fsResult.Success;
            // m_page is replaced by whatever DeserializeMember assigns, so a Page the constructor
            // created is not kept in the field.
            Page k = model.m_page;
            result += this.DeserializeMember(data, null, "m_page", out k);
            model.m_page = k;
            // Even though k0 is an int copied from the model, the out call always overwrites it
            // before the value reaches model.m_pageNodeId.
            int k0 = model.m_pageNodeId;
            result += this.DeserializeMember(data, null, "m_pageNodeId", out k0);
            model.m_pageNodeId = k0;
            bool k1 = model.isChecked;
            result += this.DeserializeMember(data, null, "isChecked", out k1);
            model.isChecked = k1;
            // Vector2 is a struct, so the assignment on the next step stores a copy in _position.
            UnityEngine.Vector2 k2 = model._position;
            result += this.DeserializeMember(data, null, "_position", out k2);
            model._position = k2;
            // Three string reads follow: keep each key paired with its own field when editing.
            string k3 = model._name;
            result += this.DeserializeMember(data, null, "_name", out k3);
            model._name = k3;
            string k4 = model._tag;
            result += this.DeserializeMember(data, null, "_tag", out k4);
            model._tag = k4;
            string k5 = model._comment;
            result += this.DeserializeMember(data, null, "_comment", out k5);
            model._comment = k5;
            bool k6 = model._isBreakpoint;
            result += this.DeserializeMember(data, null, "_isBreakpoint", out k6);
            model._isBreakpoint = k6;
            bool k7 = model._collapsed;
            result += this.DeserializeMember(data, null, "_collapsed", out k7);
            model._collapsed = k7;
            return result;
        }
        
        /// <summary>
        /// Returns a new PageNode from the public constructor; the fsData and storage type
        /// arguments are unused.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new PageNode();
        }
    }
}
