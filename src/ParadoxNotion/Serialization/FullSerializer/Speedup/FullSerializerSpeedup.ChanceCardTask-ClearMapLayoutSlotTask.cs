/*
 * Converts five NodeCanvas task types and the nested ChanceCardTask.ChanceTypeDescriptor to and
 * from FullSerializer dictionaries, with one fsDirectConverter subclass per type that reads and
 * writes each member through explicit calls keyed by string. Every converter has the same shape. A
 * lazily built static default instance supplies the comparison values used in DoSerialize. An
 * fsAotVersionInfo lists the member names, JSON keys and storage-type names the converter was
 * built against. DoDeserialize copies each keyed value back into the model, and CreateInstance
 * builds a new object with the public parameterless constructor. The key strings in the member
 * list, the serialize calls and the deserialize calls must stay identical, or a value written
 * under one name is never read back.
 */
using ParadoxNotion.Serialization.FullSerializer.Speedup;
using System.Collections.Generic;
using NodeCanvas.Framework;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter for ChanceCardTask, the widest type in this file: card lists, shuffle and clear
    /// flags, a chance variable, a descriptor list, difficulty settings, a card container and
    /// several further card lists, most of them held in NodeCanvas BBParameter wrappers.
    /// </summary>
    public class ChanceCardTask_DirectConverter : fsDirectConverter<ChanceCardTask>, fsIAotConverter {
        /// <summary>
        /// Backing store for defaultModel. It stays null until DoSerialize first runs, and because
        /// it is static it is then shared by every instance of this converter class.
        /// </summary>
        private static ChanceCardTask _defaultModel;
        /// <summary>
        /// Lists 18 members in exactly the order DoDeserialize reads them, with each JsonName equal
        /// to its MemberName. StorageType holds the declared type as a plain string, so renaming a
        /// member or changing its type in ChanceCardTask leaves this entry describing the old shape
        /// until it is edited by hand. IsConstructorPublic = true agrees with CreateInstance
        /// calling the public parameterless constructor.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_useBBCards", JsonName = "m_useBBCards", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "m_bbCards", JsonName = "m_bbCards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member() { MemberName = "m_clearList", JsonName = "m_clearList", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "m_shuffleAtStart", JsonName = "m_shuffleAtStart", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "m_chanceVar", JsonName = "m_chanceVar", StorageType = "NodeCanvas.Framework.BBParameter<ChanceType>" }, new fsAotVersionInfo.Member() { MemberName = "m_chanceTypeDescriptors", JsonName = "m_chanceTypeDescriptors", StorageType = "System.Collections.Generic.List<ChanceCardTask.ChanceTypeDescriptor>" }, new fsAotVersionInfo.Member() { MemberName = "m_difficulty", JsonName = "m_difficulty", StorageType = "ChanceDifficulty" }, new fsAotVersionInfo.Member() { MemberName = "m_difficultyShuffleCountOffset", JsonName = "m_difficultyShuffleCountOffset", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member() { MemberName = "m_difficultyShuffleSpeedOffset", JsonName = "m_difficultyShuffleSpeedOffset", StorageType = "NodeCanvas.Framework.BBParameter<float>" }, new fsAotVersionInfo.Member() { MemberName = "m_bbCardsChosen", JsonName = "m_bbCardsChosen", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member() { MemberName = "m_container", JsonName = "m_container", StorageType = "NodeCanvas.Framework.BBParameter<CardContainer>" }, new fsAotVersionInfo.Member() { MemberName = "m_bbCardsRemaining", JsonName = "m_bbCardsRemaining", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member() { MemberName = "m_discardRemainingOnComplete", JsonName = "m_discardRemainingOnComplete", StorageType = "NodeCanvas.Framework.BBParameter<bool>" }, new fsAotVersionInfo.Member() { MemberName = "m_remainingChanceCards", JsonName = "m_remainingChanceCards", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member() { MemberName = "m_duplicatedCardsTarget", JsonName = "m_duplicatedCardsTarget", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        /// <summary>
        /// Implemented explicitly, so the version info is reachable only through an fsIAotConverter
        /// reference. It hands back the same fsAotVersionInfo object on every call.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { 
                return _versionInfo;
            }
        }

        /// <summary>
        /// Builds the default task on first access and reuses it afterwards. One object serves
        /// every later serialization, so its fields must not be modified; otherwise later calls
        /// would compare against altered defaults.
        /// </summary>
        private static ChanceCardTask defaultModel {
            get {
                if ( _defaultModel == null ) {
                    _defaultModel = new ChanceCardTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Fills the serialized dictionary one key at a time, passing each model value together
        /// with the same field of the default instance. Each call's fsResult is added into result
        /// and nothing returns early, so a member that fails still lets the later members be
        /// written before the combined result is returned.
        /// </summary>
        protected override fsResult DoSerialize(ChanceCardTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            ChanceCardTask defaults = defaultModel;
            // The null argument names no override converter type. The key string is the JSON name
            // that DoDeserialize later looks up.
            result += SerializeMember<bool>(serialized, null, "m_useBBCards", model.m_useBBCards, defaults.m_useBBCards); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(serialized, null, "m_bbCards", model.m_bbCards, defaults.m_bbCards); ;
            result += SerializeMember<bool>(serialized, null, "m_clearList", model.m_clearList, defaults.m_clearList); ;
            result += SerializeMember<bool>(serialized, null, "m_shuffleAtStart", model.m_shuffleAtStart, defaults.m_shuffleAtStart); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<ChanceType>>(serialized, null, "m_chanceVar", model.m_chanceVar, defaults.m_chanceVar); ;
            // The element type of this list is ChanceCardTask.ChanceTypeDescriptor, the type
            // handled by the second converter in this file.
            result += SerializeMember<System.Collections.Generic.List<ChanceCardTask.ChanceTypeDescriptor>>(serialized, null, "m_chanceTypeDescriptors", model.m_chanceTypeDescriptors, defaults.m_chanceTypeDescriptors); ;
            result += SerializeMember<ChanceDifficulty>(serialized, null, "m_difficulty", model.m_difficulty, defaults.m_difficulty); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "m_difficultyShuffleCountOffset", model.m_difficultyShuffleCountOffset, defaults.m_difficultyShuffleCountOffset); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<float>>(serialized, null, "m_difficultyShuffleSpeedOffset", model.m_difficultyShuffleSpeedOffset, defaults.m_difficultyShuffleSpeedOffset); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(serialized, null, "m_bbCardsChosen", model.m_bbCardsChosen, defaults.m_bbCardsChosen); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<CardContainer>>(serialized, null, "m_container", model.m_container, defaults.m_container); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(serialized, null, "m_bbCardsRemaining", model.m_bbCardsRemaining, defaults.m_bbCardsRemaining); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<bool>>(serialized, null, "m_discardRemainingOnComplete", model.m_discardRemainingOnComplete, defaults.m_discardRemainingOnComplete); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(serialized, null, "m_remainingChanceCards", model.m_remainingChanceCards, defaults.m_remainingChanceCards); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(serialized, null, "m_duplicatedCardsTarget", model.m_duplicatedCardsTarget, defaults.m_duplicatedCardsTarget); ;
            // _isActive and overrideAgent end the list here, as they do in each task converter in
            // this file.
            result += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaults._isActive); ;
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent); ;
            return result;
        }

        /// <summary>
        /// Reads the 18 keys of _versionInfo, in the same order, back into the model it is given.
        /// The model is passed by ref but never reassigned here; only its members change. Like
        /// DoSerialize, it adds each fsResult into result and continues after a failure.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ChanceCardTask model) {
            fsResult result = fsResult.Success;
            // Each member is copied into a local, passed by ref and then assigned back, because C#
            // cannot pass a property by ref and this form works for fields as well. Because the
            // local starts with the current value, the member keeps that value whenever
            // DeserializeMember leaves the local unchanged.
            var tempField = model.m_useBBCards;
            result += DeserializeMember<bool>(data, null, "m_useBBCards", ref tempField);
            model.m_useBBCards = tempField;
            var tempField1 = model.m_bbCards;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(data, null, "m_bbCards", ref tempField1);
            model.m_bbCards = tempField1;
            var tempField2 = model.m_clearList;
            result += DeserializeMember<bool>(data, null, "m_clearList", ref tempField2);
            model.m_clearList = tempField2;
            var tempField3 = model.m_shuffleAtStart;
            result += DeserializeMember<bool>(data, null, "m_shuffleAtStart", ref tempField3);
            model.m_shuffleAtStart = tempField3;
            var tempField4 = model.m_chanceVar;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<ChanceType>>(data, null, "m_chanceVar", ref tempField4);
            model.m_chanceVar = tempField4;
            var tempField5 = model.m_chanceTypeDescriptors;
            // The descriptor list is read as a whole list under a single key, in the same way the
            // other list-valued members are read.
            result += DeserializeMember<System.Collections.Generic.List<ChanceCardTask.ChanceTypeDescriptor>>(data, null, "m_chanceTypeDescriptors", ref tempField5);
            model.m_chanceTypeDescriptors = tempField5;
            var tempField6 = model.m_difficulty;
            result += DeserializeMember<ChanceDifficulty>(data, null, "m_difficulty", ref tempField6);
            model.m_difficulty = tempField6;
            var tempField7 = model.m_difficultyShuffleCountOffset;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "m_difficultyShuffleCountOffset", ref tempField7);
            model.m_difficultyShuffleCountOffset = tempField7;
            var tempField8 = model.m_difficultyShuffleSpeedOffset;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<float>>(data, null, "m_difficultyShuffleSpeedOffset", ref tempField8);
            model.m_difficultyShuffleSpeedOffset = tempField8;
            var tempField9 = model.m_bbCardsChosen;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(data, null, "m_bbCardsChosen", ref tempField9);
            model.m_bbCardsChosen = tempField9;
            var tempField10 = model.m_container;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<CardContainer>>(data, null, "m_container", ref tempField10);
            model.m_container = tempField10;
            var tempField11 = model.m_bbCardsRemaining;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(data, null, "m_bbCardsRemaining", ref tempField11);
            model.m_bbCardsRemaining = tempField11;
            var tempField12 = model.m_discardRemainingOnComplete;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<bool>>(data, null, "m_discardRemainingOnComplete", ref tempField12);
            model.m_discardRemainingOnComplete = tempField12;
            var tempField13 = model.m_remainingChanceCards;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(data, null, "m_remainingChanceCards", ref tempField13);
            model.m_remainingChanceCards = tempField13;
            var tempField14 = model.m_duplicatedCardsTarget;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(data, null, "m_duplicatedCardsTarget", ref tempField14);
            model.m_duplicatedCardsTarget = tempField14;
            // _node is read after all of the task-specific members and just before _isActive and
            // overrideAgent, following the order of _versionInfo.
            var tempField15 = model._node;
            result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tempField15);
            model._node = tempField15;
            var tempField16 = model._isActive;
            result += DeserializeMember<bool>(data, null, "_isActive", ref tempField16);
            model._isActive = tempField16;
            var tempField17 = model.overrideAgent;
            result += DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tempField17);
            model.overrideAgent = tempField17;
            return result;
        }

        /// <summary>
        /// Ignores both the data and storageType and returns a new ChanceCardTask from its public
        /// parameterless constructor. Even if storageType names a derived type, the result is still
        /// a plain ChanceCardTask.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ChanceCardTask();
        }
    }
    /// <summary>
    /// Converter for ChanceCardTask.ChanceTypeDescriptor, which pairs a ChanceType value with a
    /// Count held as BBParameter&lt;int&gt;. Unlike the task converters in this file, it lists no
    /// _node, _isActive or overrideAgent members.
    /// </summary>
    public class ChanceCardTask_ChanceTypeDescriptor_DirectConverter : fsDirectConverter<ChanceCardTask.ChanceTypeDescriptor>, fsIAotConverter {
        /// <summary>
        /// Static backing store for the descriptor defaults. It is filled on the first DoSerialize
        /// call and then shared across every instance of this converter.
        /// </summary>
        private static ChanceCardTask.ChanceTypeDescriptor _defaultModel;
        /// <summary>
        /// Describes just two members, ChanceType and Count. Their JSON keys are identical to their
        /// member names, and their storage types are recorded as strings.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "ChanceType", JsonName = "ChanceType", StorageType = "ChanceType" }, new fsAotVersionInfo.Member() { MemberName = "Count", JsonName = "Count", StorageType = "NodeCanvas.Framework.BBParameter<int>" } } };
        /// <summary>
        /// Explicit fsIAotConverter implementation that returns the same stored version info on
        /// every call.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { 
                return _versionInfo;
            }
        }

        /// <summary>
        /// Lazily creates one descriptor whose field values serve as the defaults for all
        /// serializations. Because the instance is shared, it must stay unmodified.
        /// </summary>
        private static ChanceCardTask.ChanceTypeDescriptor defaultModel {
            get {
                if ( _defaultModel == null ) {
                    _defaultModel = new ChanceCardTask.ChanceTypeDescriptor();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes ChanceType and then Count. Each value is passed alongside the matching field of
        /// the default descriptor, and the two results are added together before returning.
        /// </summary>
        protected override fsResult DoSerialize(ChanceCardTask.ChanceTypeDescriptor model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            ChanceCardTask.ChanceTypeDescriptor defaults = defaultModel;
            // The key ChanceType is the same word as the member's type name. Only the string
            // matters for lookup, so it must stay equal to the key read in DoDeserialize.
            result += SerializeMember<ChanceType>(serialized, null, "ChanceType", model.ChanceType, defaults.ChanceType); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "Count", model.Count, defaults.Count); ;
            return result;
        }

        /// <summary>
        /// Restores ChanceType and then Count into the given descriptor. Both calls run even if the
        /// first one fails, and their results are combined.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ChanceCardTask.ChanceTypeDescriptor model) {
            fsResult result = fsResult.Success;
            // The copy, ref call and write-back sequence means a value that DeserializeMember does
            // not assign keeps whatever the descriptor already held.
            var tempField = model.ChanceType;
            result += DeserializeMember<ChanceType>(data, null, "ChanceType", ref tempField);
            model.ChanceType = tempField;
            var tempField1 = model.Count;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "Count", ref tempField1);
            model.Count = tempField1;
            return result;
        }

        /// <summary>
        /// Always returns a fresh descriptor from its public parameterless constructor, which
        /// agrees with IsConstructorPublic in _versionInfo.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ChanceCardTask.ChanceTypeDescriptor();
        }
    }
    /// <summary>
    /// Converter for ChangeCardTeamTask. Its only task-specific member is m_targetTeam, of type
    /// TeamType, which is followed by the three members shared by each task converter here.
    /// </summary>
    public class ChangeCardTeamTask_DirectConverter : fsDirectConverter<ChangeCardTeamTask>, fsIAotConverter {
        /// <summary>
        /// Static default ChangeCardTeamTask, created on first serialization and then reused.
        /// </summary>
        private static ChangeCardTeamTask _defaultModel;
        /// <summary>
        /// Lists four members in read order: m_targetTeam, _node, _isActive and overrideAgent.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_targetTeam", JsonName = "m_targetTeam", StorageType = "TeamType" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { 
                return _versionInfo;
            }
        }

        /// <summary>
        /// The first access constructs the default task. Later accesses return that same object, so
        /// nothing should modify it.
        /// </summary>
        private static ChangeCardTeamTask defaultModel {
            get {
                if ( _defaultModel == null ) {
                    _defaultModel = new ChangeCardTeamTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes m_targetTeam, _isActive and overrideAgent, in that order, each beside its default
        /// value, and adds up their results without stopping early.
        /// </summary>
        protected override fsResult DoSerialize(ChangeCardTeamTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            ChangeCardTeamTask defaults = defaultModel;
            result += SerializeMember<TeamType>(serialized, null, "m_targetTeam", model.m_targetTeam, defaults.m_targetTeam); ;
            result += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaults._isActive); ;
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent); ;
            return result;
        }

        /// <summary>
        /// Reads back the four keys of _versionInfo in their listed order, using the same local
        /// copy and write-back pattern for each member.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ChangeCardTeamTask model) {
            fsResult result = fsResult.Success;
            var tempField = model.m_targetTeam;
            result += DeserializeMember<TeamType>(data, null, "m_targetTeam", ref tempField);
            model.m_targetTeam = tempField;
            var tempField1 = model._node;
            result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tempField1);
            model._node = tempField1;
            var tempField2 = model._isActive;
            result += DeserializeMember<bool>(data, null, "_isActive", ref tempField2);
            model._isActive = tempField2;
            var tempField3 = model.overrideAgent;
            result += DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tempField3);
            model.overrideAgent = tempField3;
            return result;
        }

        /// <summary>
        /// Returns a new ChangeCardTeamTask and ignores both arguments.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ChangeCardTeamTask();
        }
    }
    /// <summary>
    /// Converter for ChooseAdventureTask. Its own members are a card list held as
    /// BBParameter&lt;List&lt;CardLink&gt;&gt; and two BBParameter&lt;int&gt; values,
    /// m_baseDifficulty and m_diffcultyOffset.
    /// </summary>
    public class ChooseAdventureTask_DirectConverter : fsDirectConverter<ChooseAdventureTask>, fsIAotConverter {
        private static ChooseAdventureTask _defaultModel;
        /// <summary>
        /// Six members in read order. The key m_diffcultyOffset must match the member name
        /// character for character in this list, in DoSerialize and in DoDeserialize, or the value
        /// is written under one key and looked up under another.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_adventureCardList", JsonName = "m_adventureCardList", StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>" }, new fsAotVersionInfo.Member() { MemberName = "m_baseDifficulty", JsonName = "m_baseDifficulty", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member() { MemberName = "m_diffcultyOffset", JsonName = "m_diffcultyOffset", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { 
                return _versionInfo;
            }
        }

        /// <summary>
        /// Lazily creates the shared default ChooseAdventureTask that DoSerialize compares against.
        /// </summary>
        private static ChooseAdventureTask defaultModel {
            get {
                if ( _defaultModel == null ) {
                    _defaultModel = new ChooseAdventureTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes the card list, the two int parameters, _isActive and overrideAgent. Every result
        /// is added into one fsResult that is returned at the end.
        /// </summary>
        protected override fsResult DoSerialize(ChooseAdventureTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            ChooseAdventureTask defaults = defaultModel;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(serialized, null, "m_adventureCardList", model.m_adventureCardList, defaults.m_adventureCardList); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "m_baseDifficulty", model.m_baseDifficulty, defaults.m_baseDifficulty); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "m_diffcultyOffset", model.m_diffcultyOffset, defaults.m_diffcultyOffset); ;
            result += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaults._isActive); ;
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent); ;
            return result;
        }

        /// <summary>
        /// Restores all six listed members in order. For example, if only the m_baseDifficulty call
        /// fails, the following calls still run and the combined result carries that failure.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ChooseAdventureTask model) {
            fsResult result = fsResult.Success;
            var tempField = model.m_adventureCardList;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>>(data, null, "m_adventureCardList", ref tempField);
            model.m_adventureCardList = tempField;
            var tempField1 = model.m_baseDifficulty;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "m_baseDifficulty", ref tempField1);
            model.m_baseDifficulty = tempField1;
            var tempField2 = model.m_diffcultyOffset;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "m_diffcultyOffset", ref tempField2);
            model.m_diffcultyOffset = tempField2;
            var tempField3 = model._node;
            result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tempField3);
            model._node = tempField3;
            var tempField4 = model._isActive;
            result += DeserializeMember<bool>(data, null, "_isActive", ref tempField4);
            model._isActive = tempField4;
            var tempField5 = model.overrideAgent;
            result += DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tempField5);
            model.overrideAgent = tempField5;
            return result;
        }

        /// <summary>
        /// Builds a new ChooseAdventureTask regardless of the data or the storageType it receives.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ChooseAdventureTask();
        }
    }
    /// <summary>
    /// Converter for ClampIntTask. Its own members are three BBParameter&lt;int&gt; fields named
    /// m_value, m_min and m_max.
    /// </summary>
    public class ClampIntTask_DirectConverter : fsDirectConverter<ClampIntTask>, fsIAotConverter {
        private static ClampIntTask _defaultModel;
        /// <summary>
        /// Six members in read order: m_value, m_min, m_max, then the shared _node, _isActive and
        /// overrideAgent.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "m_value", JsonName = "m_value", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member() { MemberName = "m_min", JsonName = "m_min", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member() { MemberName = "m_max", JsonName = "m_max", StorageType = "NodeCanvas.Framework.BBParameter<int>" }, new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { 
                return _versionInfo;
            }
        }

        /// <summary>
        /// Shared default ClampIntTask, created the first time DoSerialize asks for it.
        /// </summary>
        private static ClampIntTask defaultModel {
            get {
                if ( _defaultModel == null ) {
                    _defaultModel = new ClampIntTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes the three int parameters and then the shared flags, passing the default
        /// instance's fields as the comparison values.
        /// </summary>
        protected override fsResult DoSerialize(ClampIntTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            ClampIntTask defaults = defaultModel;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "m_value", model.m_value, defaults.m_value); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "m_min", model.m_min, defaults.m_min); ;
            result += SerializeMember<NodeCanvas.Framework.BBParameter<int>>(serialized, null, "m_max", model.m_max, defaults.m_max); ;
            result += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaults._isActive); ;
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent); ;
            return result;
        }

        /// <summary>
        /// Reads m_value, m_min and m_max before the shared members. The values are stored as they
        /// are read; this converter neither reorders nor compares them.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ClampIntTask model) {
            fsResult result = fsResult.Success;
            var tempField = model.m_value;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "m_value", ref tempField);
            model.m_value = tempField;
            var tempField1 = model.m_min;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "m_min", ref tempField1);
            model.m_min = tempField1;
            var tempField2 = model.m_max;
            result += DeserializeMember<NodeCanvas.Framework.BBParameter<int>>(data, null, "m_max", ref tempField2);
            model.m_max = tempField2;
            var tempField3 = model._node;
            result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tempField3);
            model._node = tempField3;
            var tempField4 = model._isActive;
            result += DeserializeMember<bool>(data, null, "_isActive", ref tempField4);
            model._isActive = tempField4;
            var tempField5 = model.overrideAgent;
            result += DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tempField5);
            model.overrideAgent = tempField5;
            return result;
        }

        /// <summary>
        /// Creates a new ClampIntTask with its public parameterless constructor.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ClampIntTask();
        }
    }
    /// <summary>
    /// Converter for ClearMapLayoutSlotTask, which has no task-specific members here, so it handles
    /// only the three shared members.
    /// </summary>
    public class ClearMapLayoutSlotTask_DirectConverter : fsDirectConverter<ClearMapLayoutSlotTask>, fsIAotConverter {
        private static ClearMapLayoutSlotTask _defaultModel;
        /// <summary>
        /// Three members in read order: _node, _isActive and overrideAgent.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "_node", JsonName = "_node", StorageType = "NodeCanvas.Framework.Node" }, new fsAotVersionInfo.Member() { MemberName = "_isActive", JsonName = "_isActive", StorageType = "bool" }, new fsAotVersionInfo.Member() { MemberName = "overrideAgent", JsonName = "overrideAgent", StorageType = "NodeCanvas.Framework.Task.TaskAgent" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get { 
                return _versionInfo;
            }
        }

        /// <summary>
        /// Constructed on first use and kept for every later serialization, like the other default
        /// models in this file.
        /// </summary>
        private static ClearMapLayoutSlotTask defaultModel {
            get {
                if ( _defaultModel == null ) {
                    _defaultModel = new ClearMapLayoutSlotTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes _isActive and then overrideAgent, each next to its default value, and returns
        /// their combined result.
        /// </summary>
        protected override fsResult DoSerialize(ClearMapLayoutSlotTask model, Dictionary<string, fsData> serialized) {
            fsResult result = fsResult.Success;
            ClearMapLayoutSlotTask defaults = defaultModel;
            result += SerializeMember<bool>(serialized, null, "_isActive", model._isActive, defaults._isActive); ;
            result += SerializeMember<NodeCanvas.Framework.Task.TaskAgent>(serialized, null, "overrideAgent", model.overrideAgent, defaults.overrideAgent); ;
            return result;
        }

        /// <summary>
        /// Reads _node, _isActive and overrideAgent in order. Each one goes through a local that
        /// starts with the model's current value, so an unassigned member keeps that value.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref ClearMapLayoutSlotTask model) {
            fsResult result = fsResult.Success;
            var tempField = model._node;
            result += DeserializeMember<NodeCanvas.Framework.Node>(data, null, "_node", ref tempField);
            model._node = tempField;
            var tempField1 = model._isActive;
            result += DeserializeMember<bool>(data, null, "_isActive", ref tempField1);
            model._isActive = tempField1;
            var tempField2 = model.overrideAgent;
            result += DeserializeMember<NodeCanvas.Framework.Task.TaskAgent>(data, null, "overrideAgent", ref tempField2);
            model.overrideAgent = tempField2;
            return result;
        }

        /// <summary>
        /// Returns a new ClearMapLayoutSlotTask and ignores both the data and the storageType.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new ClearMapLayoutSlotTask();
        }
    }
}
