/*
 * Reads and writes Announcement.IconData, whose single SpriteName field is a BBParameter<string>,
 * as one keyed fsData entry. CreateInstance supplies a new object, DoDeserialize sets its
 * SpriteName, and DoSerialize writes SpriteName along with the value held by a cached default
 * IconData.
 */
using ParadoxNotion.Serialization;
using ParadoxNotion.Serialization.FullSerializer;
using System;
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class Announcement_IconData_DirectConverter : fsDirectConverter<Announcement.IconData>, fsIAotConverter
    {
        /// <summary>
        /// The only entry, stored under the JSON key "SpriteName".
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo
        {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[]
            {
                new fsAotVersionInfo.Member
                {
                    MemberName = "SpriteName",
                    JsonName = "SpriteName",
                    StorageType = "NodeCanvas.Framework.BBParameter<string>"
                }
            }
        };fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get
            {
                return _versionInfo;
            }
        }
        private static Announcement.IconData _defaultModel;
        /// <summary>
        /// Builds one IconData on first use and returns that same object on every later call.
        /// </summary>
        private static Announcement.IconData defaultModel
        {
            get
            {
                if (_defaultModel == null)
                {
                    _defaultModel = new Announcement.IconData();
                }
                return _defaultModel;
            }
        }
        protected override fsResult DoSerialize(Announcement.IconData model, Dictionary<string, fsData> serialized)
        {
            var result = fsResult.Success;
            Announcement.IconData defaultModelInstance = defaultModel;

            // The default object's SpriteName is passed next to the live one.
            result += SerializeMember(serialized, null, "SpriteName", model.SpriteName, defaultModelInstance.SpriteName);

            return result;
        }
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref Announcement.IconData model)
        {
            var result = fsResult.Success;
            {
                NodeCanvas.Framework.BBParameter<string> t;
                t = model.SpriteName;
                // t is an out argument, so SpriteName becomes whatever BBParameter object
                // DeserializeMember assigns.
                result += DeserializeMember(data, null, "SpriteName", out t);
                model.SpriteName = t;
            }

            return result;
        }
        /// <summary>
        /// Ignores its arguments and always builds a new IconData.
        /// </summary>
        public override object CreateInstance(fsData data, Type storageType)
        {
            return new Announcement.IconData();
        }
    }
}
