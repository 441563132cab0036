/*
 * Converts Pendulum.Data, the block that PendulumTask stores as m_pendulumData, to and from a JSON
 * field dictionary. Unlike the task converters, it writes and reads the same three members: the
 * zone group list, the speed range and the wrapped difficulty. So a serialize and deserialize
 * round trip covers every listed member. Default values come from one lazily built instance, and
 * each member's result is summed into a single fsResult.
 */
using System;
using ParadoxNotion.Serialization.FullSerializer;
using NodeCanvas.Framework;
using NodeCanvas.Tasks.Actions;
using System.Collections.Generic;
using ParadoxNotion.Serialization.FullSerializer.Speedup;
using UnityEngine;


namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class Pendulum_Data_DirectConverter : fsDirectConverter<Pendulum.Data> , fsIAotConverter{
        /// <summary>
        /// Holds the default Pendulum.Data, shared by all instances of this converter. Because the
        /// getter compares it with null, Pendulum.Data is a reference type.
        /// </summary>
        private static Pendulum.Data _defaultModel;
        /// <summary>
        /// Three members, each with a JSON key equal to its name. ZoneGroupData is stored as a List
        /// of PendulumZoneGroup.Data.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo() { IsConstructorPublic = true, Members = new fsAotVersionInfo.Member[] { new fsAotVersionInfo.Member() { MemberName = "ZoneGroupData", JsonName = "ZoneGroupData", StorageType = "System.Collections.Generic.List<PendulumZoneGroup.Data>" }, new fsAotVersionInfo.Member() { MemberName = "Speed", JsonName = "Speed", StorageType = "Defiant.BBFloatRange" }, new fsAotVersionInfo.Member() { MemberName = "Difficulty", JsonName = "Difficulty", StorageType = "NodeCanvas.Framework.BBParameter<Pendulum.PendulumDifficulty>" } } };
        fsAotVersionInfo fsIAotConverter.VersionInfo => this._versionInfo;
        private static Pendulum.Data defaultModel
        {
            get
            {
                // Constructed on the first request and reused afterwards.
                if (_defaultModel == null)
                    _defaultModel = new Pendulum.Data();
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(Pendulum.Data model, Dictionary<string, fsData> serialized)
        {
            fsResult success = fsResult.Success;
            Pendulum.Data defaultClone = defaultModel;

            // The whole zone group list is written as one member under a single key.
            success += SerializeMember<List<PendulumZoneGroup.Data>>(serialized, null, "ZoneGroupData", model.ZoneGroupData, defaultClone.ZoneGroupData);
            success += SerializeMember<Fentera.BBFloatRange>(serialized, null, "Speed", model.Speed, defaultClone.Speed);
            success += SerializeMember<BBParameter<Pendulum.PendulumDifficulty>>(serialized, null, "Difficulty", model.Difficulty, defaultClone.Difficulty);

            // Successful only if all three writes succeeded.
            return success;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref Pendulum.Data model)
        {
            var success = fsResult.Success;

            // Each member is copied to a local, filled by ref, then assigned back. A value the
            // call leaves alone keeps the model's prior contents.
            List<PendulumZoneGroup.Data> _bf_ZoneGroupData = model.ZoneGroupData;
            success += DeserializeMember<List<PendulumZoneGroup.Data>>(data, null, "ZoneGroupData", ref _bf_ZoneGroupData);
            model.ZoneGroupData = _bf_ZoneGroupData;

            Fentera.BBFloatRange _bf_Speed = model.Speed;
            success += DeserializeMember<Fentera.BBFloatRange>(data, null, "Speed", ref _bf_Speed);
            model.Speed = _bf_Speed;

            BBParameter<Pendulum.PendulumDifficulty> _bf_Difficulty = model.Difficulty;
            success += DeserializeMember<BBParameter<Pendulum.PendulumDifficulty>>(data, null, "Difficulty", ref _bf_Difficulty);
            model.Difficulty = _bf_Difficulty;

            // The merged result of the three reads.
            return success;
        }

        /// <summary>
        /// Always returns a new Pendulum.Data, ignoring the data and storage type passed in.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType)
        {
            return new Pendulum.Data();
        }
    }
}
