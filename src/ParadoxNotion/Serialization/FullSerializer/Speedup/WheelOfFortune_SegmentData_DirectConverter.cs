/*
 * Serializes WheelOfFortune.SegmentData field by field to and from fsData entries named after each
 * field. Unlike the task converters here, it lists exactly three members, ChanceTypeDescriptors,
 * BBCards and Id, and both DoSerialize and DoDeserialize handle all three in the same order.
 * Serialization passes each value together with the matching value from one static default
 * instance built on first use, deserialization copies each field out, updates it by ref and stores
 * it back, and CreateInstance yields the empty object to fill.
 */
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// The WheelOfFortune_SegmentData_DirectConverter is an AOT approved fsDirectConverter.
    /// </summary>
    public class WheelOfFortune_SegmentData_DirectConverter : fsDirectConverter<WheelOfFortune.SegmentData>, fsIAotConverter
    {
        
        /// <summary>
        /// Static cache behind defaultModel; one SegmentData instance serves as the default for
        /// every converter of this class.
        /// </summary>
        private static WheelOfFortune.SegmentData _defaultModel;

        public WheelOfFortune_SegmentData_DirectConverter() {
        }

        /// <summary>
        /// Explicit fsIAotConverter member returning this converter's _versionInfo table.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Three members: a List of ChanceCardTask.ChanceTypeDescriptor, a BBParameter wrapping a
        /// List of CardLink, and a string Id. JSON keys equal field names, and the same strings are
        /// used in both DoSerialize and DoDeserialize.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,

            Members = new[] {
                        new fsAotVersionInfo.Member {
                            MemberName = "ChanceTypeDescriptors",
                            JsonName = "ChanceTypeDescriptors",
                            StorageType = @"System.Collections.Generic.List<ChanceCardTask.ChanceTypeDescriptor>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "BBCards",
                            JsonName = "BBCards",
                            StorageType = @"NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "Id",
                            JsonName = "Id",
                            StorageType = @"string"
                        }
            }
        };    

        private static WheelOfFortune.SegmentData defaultModel
        {
            get
            {
                // Created on first read only and then reused, so every DoSerialize call compares
                // against the same default field values.
                if (_defaultModel == null)
                {
                    _defaultModel = new WheelOfFortune.SegmentData();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes all three members under their field names, each paired with the default
        /// instance's value for that field.
        /// </summary>
        protected override fsResult DoSerialize(WheelOfFortune.SegmentData model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel;

            result += SerializeMember(serialized, null, "ChanceTypeDescriptors", model.ChanceTypeDescriptors, defaultInstance.ChanceTypeDescriptors, false);
            result += SerializeMember(serialized, null, "BBCards", model.BBCards, defaultInstance.BBCards, false);
            result += SerializeMember(serialized, null, "Id", model.Id, defaultInstance.Id, false);

            return result;
        }

        /// <summary>
        /// Each block copies one field into t, passes t by ref to DeserializeMember, then writes it
        /// back; a field that DeserializeMember leaves unchanged keeps its earlier value.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref WheelOfFortune.SegmentData model) {
            var result = fsResult.Success;          

            {
                var t = model.ChanceTypeDescriptors;
                result += DeserializeMember(data, null, "ChanceTypeDescriptors", ref t);
                model.ChanceTypeDescriptors = t;
            }

            {
                var t = model.BBCards;
                result += DeserializeMember(data, null, "BBCards", ref t);
                model.BBCards = t;
            }

            {
                var t = model.Id;
                result += DeserializeMember(data, null, "Id", ref t);
                model.Id = t;
            }

            // Sum of the three per-field results; no block is skipped when an earlier one fails.
            return result;
        }

        /// <summary>
        /// Returns a new SegmentData no matter what data or storageType hold.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            {
                return new WheelOfFortune.SegmentData();
            }
        }        

    }
}
