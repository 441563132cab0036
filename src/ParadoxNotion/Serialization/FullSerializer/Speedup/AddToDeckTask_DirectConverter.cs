/*
 * Maps AddToDeckTask objects to FullSerializer key/value data and back without reflection, and
 * lists the handled fields in an AOT version record. Deserialization starts from the empty object
 * returned by CreateInstance and overwrites its fields one key at a time through the ref model.
 * Serialization writes the same field names, pairing each value with the matching value on a
 * shared, lazily created default instance. Results from every field are summed into a single
 * fsResult, and no step returns early.
 */
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class AddToDeckTask_DirectConverter : fsDirectConverter<AddToDeckTask>, fsIAotConverter
    {
        /// <summary>
        /// Seven entries, with JSON keys identical to the field names. StorageType gives the field
        /// types as text, for example "CardLink[]" for the prefab array.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member
                {
                    MemberName = "m_cardPrefabs",
                    JsonName = "m_cardPrefabs",
                    StorageType = "CardLink[]"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_discard",
                    JsonName = "m_discard",
                    StorageType = "bool"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_num",
                    JsonName = "m_num",
                    StorageType = "int"
                },new fsAotVersionInfo.Member
                {
                    MemberName = "m_random",
                    JsonName = "m_random",
                    StorageType = "bool"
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
        private static AddToDeckTask _defaultModel;
        /// <summary>
        /// Creates one AddToDeckTask on first use, keeps it in the static field, and returns that
        /// same object on every later call.
        /// </summary>
        private static AddToDeckTask defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new AddToDeckTask();
                }
                return _defaultModel;
            }
        }
        /// <summary>
        /// Writes six keys. Each SerializeMember call gets the live value and the value held by a
        /// default-constructed task, and every result is added into result, so a failure does not
        /// skip later fields.
        /// </summary>
        protected override fsResult DoSerialize(AddToDeckTask model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            // Taken once here so all six calls compare against the same default object.
            AddToDeckTask defaultModelInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_cardPrefabs", model.m_cardPrefabs, defaultModelInstance.m_cardPrefabs);

            result += SerializeMember(serialized, null, "m_discard", model.m_discard, defaultModelInstance.m_discard);

            result += SerializeMember(serialized, null, "m_num", model.m_num, defaultModelInstance.m_num);

            result += SerializeMember(serialized, null, "m_random", model.m_random, defaultModelInstance.m_random);

            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModelInstance._isActive);

            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModelInstance.overrideAgent);

            return result;
        }
        /// <summary>
        /// Reads the seven table keys in table order, storing each result straight into the model's
        /// fields.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref AddToDeckTask model)
        {
            var result = fsResult.Success;
            {
                CardLink[] t;
                t = model.m_cardPrefabs;
                // Because t is an out argument, m_cardPrefabs ends up as the array that
                // DeserializeMember assigns. Any array the model held before is replaced, not
                // appended to.
                result += DeserializeMember(data, null, "m_cardPrefabs", out t);
                model.m_cardPrefabs = t;
            }

            {
                bool t;
                t = model.m_discard;
                result += DeserializeMember(data, null, "m_discard", out t);
                model.m_discard = t;
            }

            {
                int t;
                t = model.m_num;
                // m_num is a plain int, so it is overwritten by value. There is no wrapper object
                // here as there is for the BBParameter fields in other converters.
                result += DeserializeMember(data, null, "m_num", out t);
                model.m_num = t;
            }

            {
                bool t;
                t = model.m_random;
                result += DeserializeMember(data, null, "m_random", out t);
                model.m_random = t;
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

            // Combined outcome of the seven member reads.
            return result;
        }
        /// <summary>
        /// Neither argument is used. A new AddToDeckTask is built through its public constructor,
        /// as IsConstructorPublic states.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new AddToDeckTask();
        }
    }
}
