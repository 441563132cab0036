/*
 * Converts AddScoreMultiplier objects to and from FullSerializer's keyed fsData dictionary one
 * field at a time, and describes that field set in an AOT version record. CreateInstance builds an
 * empty object, and DoDeserialize then fills it in place through its ref parameter. DoSerialize
 * writes the fields back out under the same key names. One lazily built default instance is shared
 * by every serialize call, so each field is passed along with the value a freshly constructed
 * object holds. The per-field results are folded into one fsResult with no early return, so a
 * failing field never stops the fields after it.
 */
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class AddScoreMultiplier_DirectConverter : fsDirectConverter<AddScoreMultiplier>, fsIAotConverter
    {
        /// <summary>
        /// Field table exposed through fsIAotConverter. Each JsonName equals its MemberName, so the
        /// JSON keys are the raw field names, and StorageType records each field's type as text.
        /// IsConstructorPublic agrees with CreateInstance calling the public parameterless
        /// constructor.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member
                {
                    MemberName = "m_mode",
                    JsonName = "m_mode",
                    StorageType = "AddScoreMultiplier.Mode"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_multiplierType",
                    JsonName = "m_multiplierType",
                    StorageType = "AddScoreMultiplier.ScoreMultiplierType"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_multiplier",
                    JsonName = "m_multiplier",
                    StorageType = "NodeCanvas.Framework.BBParameter<float>"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
            }
        };fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return _versionInfo;
            }
        }
        private static AddScoreMultiplier _defaultModel;
        /// <summary>
        /// Static, so every instance of this converter shares one default AddScoreMultiplier. It is
        /// built on first access and reused after that.
        /// </summary>
        private static AddScoreMultiplier defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new AddScoreMultiplier();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Each call receives the model's field and the default instance's field of the same name.
        /// The results are added into result, so every field is attempted even if an earlier one
        /// fails.
        /// </summary>
        protected override fsResult DoSerialize(AddScoreMultiplier model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // Read once into a local so the lazy getter runs at most once per call.
            AddScoreMultiplier defaultModelInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_mode", model.m_mode, defaultModelInstance.m_mode);

            result += SerializeMember(serialized, null, "m_multiplierType", model.m_multiplierType, defaultModelInstance.m_multiplierType);

            result += SerializeMember(serialized, null, "m_multiplier", model.m_multiplier, defaultModelInstance.m_multiplier);

            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelInstance._isActive);

            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelInstance.overrideAgent);

            return result;
        }
        /// <summary>
        /// Reads the six keys from the version table, in the table's order, and assigns each one
        /// into the object the ref parameter refers to.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref AddScoreMultiplier model)
        {
            var result = fsResult.Success;
            {
                AddScoreMultiplier.Mode t;
                t = model.m_mode;
                // t is an out argument, so DeserializeMember must assign it. m_mode then takes
                // that assigned value, not the one copied on the line above.
                result += DeserializeMember(data, null, "m_mode", out t);
                model.m_mode = t;
            }

            {
                AddScoreMultiplier.ScoreMultiplierType t;
                t = model.m_multiplierType;
                result += DeserializeMember(data, null, "m_multiplierType", out t);
                model.m_multiplierType = t;
            }

            {
                NodeCanvas.Framework.BBParameter<float> t;
                t = model.m_multiplier;
                // m_multiplier holds a BBParameter<float> object, so the assignment below replaces
                // the whole parameter object rather than only its float value.
                result += DeserializeMember(data, null, "m_multiplier", out t);
                model.m_multiplier = t;
            }

            {
                NodeCanvas.Framework.Node t;
                t = model._node;
                result += DeserializeMember(data, null, "_node", out t);
                model._node = t;
            }

            {
                bool t;
                t = model._isActive;
                result += DeserializeMember(data, null, "_isActive", out t);
                model._isActive = t;
            }

            {
                NodeCanvas.Framework.Task.TaskAgent t;
                t = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", out t);
                model.overrideAgent = t;
            }

            // Holds the merged outcome of all six member reads.
            return result;
        }
        /// <summary>
        /// Ignores both data and storageType and returns a new AddScoreMultiplier every time. Its
        /// fields come from the DoDeserialize call that follows.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new AddScoreMultiplier();
        }
    }
}
