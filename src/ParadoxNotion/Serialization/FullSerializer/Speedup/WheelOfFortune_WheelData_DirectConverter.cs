/*
 * Converts WheelOfFortune.WheelData, whose only listed member is Segments, a List of
 * WheelOfFortune.SegmentData, the type handled by WheelOfFortune_SegmentData_DirectConverter.
 * DoSerialize writes Segments beside the value from a static default instance built on first use,
 * DoDeserialize reads it back through a local copy, and CreateInstance yields a new WheelData for
 * filling.
 */
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// The WheelOfFortune_WheelData_DirectConverter is an AOT approved fsDirectConverter.
    /// </summary>
    public class WheelOfFortune_WheelData_DirectConverter : fsDirectConverter<WheelOfFortune.WheelData>, fsIAotConverter
    {
        
        private static WheelOfFortune.WheelData _defaultModel;

        public WheelOfFortune_WheelData_DirectConverter() {
        }

        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Single member: Segments, stored as a List of WheelOfFortune.SegmentData, under the JSON
        /// key Segments.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,

            Members = new[] {
                        new fsAotVersionInfo.Member {
                            MemberName = "Segments",
                            JsonName = "Segments",
                            StorageType = @"System.Collections.Generic.List<WheelOfFortune.SegmentData>"
                        }
            }
        };    

        private static WheelOfFortune.WheelData defaultModel
        {
            get
            {
                // First access creates the shared default WheelData; later accesses reuse it.
                if (_defaultModel == null)
                {
                    _defaultModel = new WheelOfFortune.WheelData();
                }
                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(WheelOfFortune.WheelData model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            var defaultInstance = defaultModel;

            // The only field written; its value from the default instance goes in alongside it.
            result += SerializeMember(serialized, null, "Segments", model.Segments, defaultInstance.Segments, false);

            return result;
        }

        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref WheelOfFortune.WheelData model) {
            var result = fsResult.Success;          

            {
                // The current Segments value goes in as t and whatever DeserializeMember leaves in
                // t is assigned back.
                var t = model.Segments;
                result += DeserializeMember(data, null, "Segments", ref t);
                model.Segments = t;
            }

            return result;
        }

        /// <summary>
        /// Returns a new WheelData, ignoring data and storageType.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            {
                return new WheelOfFortune.WheelData();
            }
        }        

    }
}
