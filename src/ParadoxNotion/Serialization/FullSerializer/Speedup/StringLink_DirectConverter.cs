/*
 * Converts StringLink, whose single stored member is the string m_key, to and from a
 * FullSerializer dictionary. DoSerialize writes m_key with the shared default instance's key
 * beside it, and DoDeserialize reads it back into the instance that CreateInstance makes.
 */
namespace ParadoxNotion.Serialization.FullSerializer.Speedup {
    public class StringLink_DirectConverter : fsDirectConverter<StringLink>, fsIAotConverter {
        private static StringLink _defaultModel;
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo { IsConstructorPublic = true, Members = new[] { new fsAotVersionInfo.Member { MemberName = "m_key", JsonName = "m_key", StorageType = "string" } } };

        public StringLink_DirectConverter() { }

        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        /// <summary>
        /// Created once on first use; its m_key is the reference value passed on every serialize
        /// call.
        /// </summary>
        private static StringLink defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new StringLink();
                }

                return _defaultModel;
            }
        }

        protected override fsResult DoSerialize(StringLink model, System.Collections.Generic.Dictionary<string, fsData> serialized) {
            fsResult fsResult = fsResult.Success;
            StringLink defaultInstance = defaultModel;

            fsResult += SerializeMember(serialized, null, "m_key", model.m_key,defaultInstance.m_key);

            return fsResult;
        }

        protected override fsResult DoDeserialize(System.Collections.Generic.Dictionary<string, fsData> data, ref StringLink model) {
            fsResult fsResult = fsResult.Success;

            // The local starts as the model's current key and is written back after
            // DeserializeMember, holding whatever the call left in it.
            var tmp_m_key = model.m_key;
            fsResult += DeserializeMember(data, null, "m_key", ref tmp_m_key);
            model.m_key = tmp_m_key;

            return fsResult;
        }

        public override object CreateInstance(fsData data, System.Type storageType) {
            return new StringLink();
        }
    }
}
