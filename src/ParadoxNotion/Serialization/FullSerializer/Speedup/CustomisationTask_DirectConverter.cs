/*
 * Reads and writes a CustomisationTask as a JSON object using hand-written calls for each member
 * instead of reflection. DoSerialize walks a fixed member list and adds one dictionary entry per
 * member. DoDeserialize reads the same keys back into an existing instance, which CreateInstance
 * supplies. A lazily built default CustomisationTask is shared by every converter of this type and
 * handed to each serialize call as the reference value for each member. The member table in
 * _versionInfo, the key strings in both methods and the fields on CustomisationTask must agree, so
 * adding a field means changing all three.
 */
using System;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    /// <summary>
    /// Converter bound to CustomisationTask alone through the generic base; fsIAotConverter adds
    /// the VersionInfo description of the members this class handles.
    /// </summary>
    public class CustomisationTask_DirectConverter : fsDirectConverter<CustomisationTask>, fsIAotConverter {
        /// <summary>
        /// Eighteen entries, each naming the field, its JSON key and its storage type as text.
        /// Every JsonName equals its MemberName, so the key strings used below are simply the field
        /// names. IsConstructorPublic matches CreateInstance calling the public parameterless
        /// constructor.
        /// </summary>
        fsAotVersionInfo
        _versionInfo = new fsAotVersionInfo()
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member(){ MemberName = "m_scene", JsonName = "m_scene",StorageType = "SceneLink"},
                new fsAotVersionInfo.Member(){ MemberName = "m_bringCurrentCompanion", JsonName = "m_bringCurrentCompanion",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_extraCompanions", JsonName = "m_extraCompanions",StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_chooseGender", JsonName = "m_chooseGender",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_chooseOrigin", JsonName = "m_chooseOrigin",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_chooseStyle", JsonName = "m_chooseStyle",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_chooseSigil", JsonName = "m_chooseSigil",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_chooseColour", JsonName = "m_chooseColour",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_chooseWarpaint", JsonName = "m_chooseWarpaint",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_genderChanged", JsonName = "m_genderChanged",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_originChanged", JsonName = "m_originChanged",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_styleChanged", JsonName = "m_styleChanged",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_sigilChanged", JsonName = "m_sigilChanged",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_colourChanged", JsonName = "m_colourChanged",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "m_warpaintChanged", JsonName = "m_warpaintChanged",StorageType = "NodeCanvas.Framework.BBParameter<bool>"},
                new fsAotVersionInfo.Member(){ MemberName = "_node", JsonName = "_node",StorageType = "NodeCanvas.Framework.Node"},
                new fsAotVersionInfo.Member(){ MemberName = "_isActive", JsonName = "_isActive",StorageType = "bool"},
                new fsAotVersionInfo.Member(){ MemberName = "overrideAgent", JsonName = "overrideAgent",StorageType = "NodeCanvas.Framework.Task.TaskAgent"},
            }
        };

        /// <summary>
        /// Explicit interface implementation, so VersionInfo can only be reached through an
        /// fsIAotConverter reference; it returns the same table object on every read.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Static, so one default instance serves every converter of this type; it is created on
        /// demand and never reset.
        /// </summary>
        static CustomisationTask _defaultModel;

        /// <summary>
        /// Builds the default on the first read and returns the cached one afterwards. For example,
        /// two DoSerialize calls share the single CustomisationTask built by the first. Callers
        /// only read its fields; writing to it would change the reference values for every later
        /// serialize.
        /// </summary>
        static CustomisationTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new CustomisationTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes seventeen entries into serialized, one for each member in the table except _node,
        /// which this method never emits even though DoDeserialize reads it. Each call receives the
        /// model's value and the default model's value for the same member.
        /// </summary>
        protected override fsResult DoSerialize(CustomisationTask model, Dictionary<string, fsData> serialized) {
            // Starts from success and folds in each member's result with +=. A failing member does
            // not stop the later ones, so the returned result reflects every step.
            fsResult result = fsResult.Success;
            // Taken once into a local so that all seventeen calls get their reference value from
            // the same instance without re-reading the static property.
            CustomisationTask defaultModel = CustomisationTask_DirectConverter.defaultModel;
            result += this.SerializeMember(serialized, null, "m_scene", model.m_scene, defaultModel.m_scene);
            result += this.SerializeMember(serialized, null, "m_bringCurrentCompanion", model.m_bringCurrentCompanion, defaultModel.m_bringCurrentCompanion);
            // m_extraCompanions holds a list inside a blackboard parameter; its reference value
            // comes from the default instance in the same way as the boolean flags.
            result += this.SerializeMember(serialized, null, "m_extraCompanions", model.m_extraCompanions, defaultModel.m_extraCompanions);
            result += this.SerializeMember(serialized, null, "m_chooseGender", model.m_chooseGender, defaultModel.m_chooseGender);
            result += this.SerializeMember(serialized, null, "m_chooseOrigin", model.m_chooseOrigin, defaultModel.m_chooseOrigin);
            result += this.SerializeMember(serialized, null, "m_chooseStyle", model.m_chooseStyle, defaultModel.m_chooseStyle);
            result += this.SerializeMember(serialized, null, "m_chooseSigil", model.m_chooseSigil, defaultModel.m_chooseSigil);
            result += this.SerializeMember(serialized, null, "m_chooseColour", model.m_chooseColour, defaultModel.m_chooseColour);
            result += this.SerializeMember(serialized, null, "m_chooseWarpaint", model.m_chooseWarpaint, defaultModel.m_chooseWarpaint);
            result += this.SerializeMember(serialized, null, "m_genderChanged", model.m_genderChanged, defaultModel.m_genderChanged);
            result += this.SerializeMember(serialized, null, "m_originChanged", model.m_originChanged, defaultModel.m_originChanged);
            result += this.SerializeMember(serialized, null, "m_styleChanged", model.m_styleChanged, defaultModel.m_styleChanged);
            result += this.SerializeMember(serialized, null, "m_sigilChanged", model.m_sigilChanged, defaultModel.m_sigilChanged);
            result += this.SerializeMember(serialized, null, "m_colourChanged", model.m_colourChanged, defaultModel.m_colourChanged);
            result += this.SerializeMember(serialized, null, "m_warpaintChanged", model.m_warpaintChanged, defaultModel.m_warpaintChanged);
            // _isActive and overrideAgent come last; _node, which sits between the changed flags
            // and these in the member table, is skipped.
            result += this.SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += this.SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);
            // Returned only after every member has been attempted, whether or not any of them
            // failed.
            return result;
        }

        /// <summary>
        /// Fills an existing model rather than building a new one. Each of the eighteen members
        /// goes through the same three steps: copy the current value into a local, let
        /// DeserializeMember update it by ref from the key of the same name, then assign it back.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref CustomisationTask model) {
            fsResult result = fsResult.Success;
            // Seeding the local with the model's current value gives DeserializeMember the
            // existing value to start from. Routing through a local keeps the ref call valid
            // whether the member is a field or a property, because C# cannot pass a property by
            // ref.
            var t_m_scene = model.m_scene;
            result += this.DeserializeMember(data, null, "m_scene", ref t_m_scene);
            // Written back whatever the call's outcome, so the field ends up holding whatever the
            // local holds at that point; if DeserializeMember left the local untouched, the old
            // value is stored again.
            model.m_scene = t_m_scene;
            var t_m_bringCurrentCompanion = model.m_bringCurrentCompanion;
            result += this.DeserializeMember(data, null, "m_bringCurrentCompanion", ref t_m_bringCurrentCompanion);
            model.m_bringCurrentCompanion = t_m_bringCurrentCompanion;
            // Same pattern for the list parameter; the object stored afterwards is whatever
            // DeserializeMember left in the local.
            var t_m_extraCompanions = model.m_extraCompanions;
            result += this.DeserializeMember(data, null, "m_extraCompanions", ref t_m_extraCompanions);
            model.m_extraCompanions = t_m_extraCompanions;
            var t_m_chooseGender = model.m_chooseGender;
            result += this.DeserializeMember(data, null, "m_chooseGender", ref t_m_chooseGender);
            model.m_chooseGender = t_m_chooseGender;
            var t_m_chooseOrigin = model.m_chooseOrigin;
            result += this.DeserializeMember(data, null, "m_chooseOrigin", ref t_m_chooseOrigin);
            model.m_chooseOrigin = t_m_chooseOrigin;
            var t_m_chooseStyle = model.m_chooseStyle;
            result += this.DeserializeMember(data, null, "m_chooseStyle", ref t_m_chooseStyle);
            model.m_chooseStyle = t_m_chooseStyle;
            var t_m_chooseSigil = model.m_chooseSigil;
            result += this.DeserializeMember(data, null, "m_chooseSigil", ref t_m_chooseSigil);
            model.m_chooseSigil = t_m_chooseSigil;
            var t_m_chooseColour = model.m_chooseColour;
            result += this.DeserializeMember(data, null, "m_chooseColour", ref t_m_chooseColour);
            model.m_chooseColour = t_m_chooseColour;
            var t_m_chooseWarpaint = model.m_chooseWarpaint;
            result += this.DeserializeMember(data, null, "m_chooseWarpaint", ref t_m_chooseWarpaint);
            model.m_chooseWarpaint = t_m_chooseWarpaint;
            var t_m_genderChanged = model.m_genderChanged;
            result += this.DeserializeMember(data, null, "m_genderChanged", ref t_m_genderChanged);
            model.m_genderChanged = t_m_genderChanged;
            var t_m_originChanged = model.m_originChanged;
            result += this.DeserializeMember(data, null, "m_originChanged", ref t_m_originChanged);
            model.m_originChanged = t_m_originChanged;
            var t_m_styleChanged = model.m_styleChanged;
            result += this.DeserializeMember(data, null, "m_styleChanged", ref t_m_styleChanged);
            model.m_styleChanged = t_m_styleChanged;
            var t_m_sigilChanged = model.m_sigilChanged;
            result += this.DeserializeMember(data, null, "m_sigilChanged", ref t_m_sigilChanged);
            model.m_sigilChanged = t_m_sigilChanged;
            var t_m_colourChanged = model.m_colourChanged;
            result += this.DeserializeMember(data, null, "m_colourChanged", ref t_m_colourChanged);
            model.m_colourChanged = t_m_colourChanged;
            var t_m_warpaintChanged = model.m_warpaintChanged;
            result += this.DeserializeMember(data, null, "m_warpaintChanged", ref t_m_warpaintChanged);
            model.m_warpaintChanged = t_m_warpaintChanged;
            // _node is read here, but DoSerialize writes no such key, so data produced by this
            // converter has no _node entry for this step to read.
            var t__node = model._node;
            result += this.DeserializeMember(data, null, "_node", ref t__node);
            model._node = t__node;
            var t__isActive = model._isActive;
            result += this.DeserializeMember(data, null, "_isActive", ref t__isActive);
            model._isActive = t__isActive;
            var t_overrideAgent = model.overrideAgent;
            result += this.DeserializeMember(data, null, "overrideAgent", ref t_overrideAgent);
            model.overrideAgent = t_overrideAgent;
            // As in DoSerialize, the result combines the outcome of every member; a failure on one
            // key still lets the rest be read.
            return result;
        }

        /// <summary>
        /// Ignores both data and storageType and returns a fresh CustomisationTask from its
        /// parameterless constructor every time; DoDeserialize then fills it.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType) {
            return new CustomisationTask();
        }
    }
}
