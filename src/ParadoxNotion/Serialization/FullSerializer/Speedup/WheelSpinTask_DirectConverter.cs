/*
 * Converts WheelSpinTask, the largest type in this set, to and from a dictionary of fsData entries
 * keyed by field name. Its member table lists twenty fields, from flags and BBParameter wrappers
 * to a nested WheelOfFortune.WheelData and several task references. DoSerialize writes nineteen of
 * them, all but _node, each beside the value of one static default instance built on first use;
 * DoDeserialize reads all twenty in table order through a local copy per field. CreateInstance
 * yields a new object to fill, and every per-field fsResult is folded into one result.
 */
using System.Collections.Generic;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    /// <summary>
    /// The WheelSpinTask_DirectConverter is an AOT approved fsDirectConverter.
    /// </summary>
    public class WheelSpinTask_DirectConverter : fsDirectConverter<WheelSpinTask>, fsIAotConverter
    {
        
        /// <summary>
        /// Static cache for the default WheelSpinTask used by DoSerialize; one object serves every
        /// converter of this class.
        /// </summary>
        private static WheelSpinTask _defaultModel;

        /// <summary>
        /// Public parameterless constructor with an empty body; all state the converter needs comes
        /// from field initializers and the static default.
        /// </summary>
        public WheelSpinTask_DirectConverter() {
        }

        /// <summary>
        /// Implemented explicitly, so the table is visible only through an fsIAotConverter
        /// reference.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo
        {
            get {
                return _versionInfo;
            }
        }

        /// <summary>
        /// Twenty member entries, in the same order DoDeserialize reads them. JSON keys equal field
        /// names, and StorageType is plain text naming the declared type, such as a BBParameter of
        /// a List of CardLink or WheelOfFortune.WheelData. Adding a field to WheelSpinTask means
        /// adding an entry here, a SerializeMember line and a DeserializeMember block, all with the
        /// same key string.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,

            Members = new[] {
                        new fsAotVersionInfo.Member {
                            // The first block of entries covers the spin options: two bools, a
                            // BBParameter of string for the result segment id, and a BBParameter
                            // of WheelSpinTask.SHUFFLE_TYPE.
                            MemberName = "m_clearLists",
                            JsonName = "m_clearLists",
                            StorageType = @"bool"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_removeChosenFromSource",
                            JsonName = "m_removeChosenFromSource",
                            StorageType = @"bool"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_resultSegmentIdVar",
                            JsonName = "m_resultSegmentIdVar",
                            StorageType = @"NodeCanvas.Framework.BBParameter<string>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_shuffleType",
                            JsonName = "m_shuffleType",
                            StorageType = @"NodeCanvas.Framework.BBParameter<WheelSpinTask.SHUFFLE_TYPE>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_wheelData",
                            JsonName = "m_wheelData",
                            StorageType = @"WheelOfFortune.WheelData"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_bbCardsChosen",
                            JsonName = "m_bbCardsChosen",
                            StorageType = @"NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_bbCardsRemaining",
                            JsonName = "m_bbCardsRemaining",
                            StorageType = @"NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_discardRemaining",
                            JsonName = "m_discardRemaining",
                            StorageType = @"bool"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_chosenActionTask",
                            JsonName = "m_chosenActionTask",
                            StorageType = @"ActionTaskCard"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_remainingActionTask",
                            JsonName = "m_remainingActionTask",
                            StorageType = @"ActionTaskCard"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_exitActionTask",
                            JsonName = "m_exitActionTask",
                            StorageType = @"NodeCanvas.Framework.ActionTask"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_difficulty",
                            JsonName = "m_difficulty",
                            StorageType = @"WheelDifficulty"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_difficultyTurnDurationOffset",
                            JsonName = "m_difficultyTurnDurationOffset",
                            StorageType = @"NodeCanvas.Framework.BBParameter<float>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_difficultyOutDurationOffset",
                            JsonName = "m_difficultyOutDurationOffset",
                            StorageType = @"NodeCanvas.Framework.BBParameter<float>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_difficultyOutVarianceOffset",
                            JsonName = "m_difficultyOutVarianceOffset",
                            StorageType = @"NodeCanvas.Framework.BBParameter<float>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_invertVoice",
                            JsonName = "m_invertVoice",
                            StorageType = @"NodeCanvas.Framework.BBParameter<bool>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "m_suppressVoice",
                            JsonName = "m_suppressVoice",
                            StorageType = @"NodeCanvas.Framework.BBParameter<bool>"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "_node",
                            JsonName = "_node",
                            StorageType = @"NodeCanvas.Framework.Node"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "_isActive",
                            JsonName = "_isActive",
                            StorageType = @"bool"
                        },
                        new fsAotVersionInfo.Member {
                            MemberName = "overrideAgent",
                            JsonName = "overrideAgent",
                            StorageType = @"NodeCanvas.Framework.Task.TaskAgent"
                        }
            }
        };    

        /// <summary>
        /// Gives DoSerialize one fixed WheelSpinTask whose field values are paired with the model's
        /// values.
        /// </summary>
        private static WheelSpinTask defaultModel
        {
            get
            {
                // Created lazily on the first read; every later read returns this same object.
                if (_defaultModel == null)
                {
                    _defaultModel = new WheelSpinTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Writes nineteen members in table order, each under its field name and paired with the
        /// default instance's value for that field; _node has no call here.
        /// </summary>
        protected override fsResult DoSerialize(WheelSpinTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;
            // Read once into a local, so all nineteen calls below compare against the same object.
            var defaultInstance = defaultModel;

            result += SerializeMember(serialized, null, "m_clearLists", model.m_clearLists, defaultInstance.m_clearLists, false);
            result += SerializeMember(serialized, null, "m_removeChosenFromSource", model.m_removeChosenFromSource, defaultInstance.m_removeChosenFromSource, false);
            result += SerializeMember(serialized, null, "m_resultSegmentIdVar", model.m_resultSegmentIdVar, defaultInstance.m_resultSegmentIdVar, false);
            result += SerializeMember(serialized, null, "m_shuffleType", model.m_shuffleType, defaultInstance.m_shuffleType, false);
            // m_wheelData is a WheelOfFortune.WheelData, the type handled by
            // WheelOfFortune_WheelData_DirectConverter, whose Segments list holds
            // WheelOfFortune.SegmentData values.
            result += SerializeMember(serialized, null, "m_wheelData", model.m_wheelData, defaultInstance.m_wheelData, false);
            // The chosen and remaining card lists are both BBParameter-wrapped Lists of CardLink,
            // written under separate keys.
            result += SerializeMember(serialized, null, "m_bbCardsChosen", model.m_bbCardsChosen, defaultInstance.m_bbCardsChosen, false);
            result += SerializeMember(serialized, null, "m_bbCardsRemaining", model.m_bbCardsRemaining, defaultInstance.m_bbCardsRemaining, false);
            result += SerializeMember(serialized, null, "m_discardRemaining", model.m_discardRemaining, defaultInstance.m_discardRemaining, false);
            // The chosen and remaining task fields are stored as ActionTaskCard, while
            // m_exitActionTask on the next lines is stored as NodeCanvas.Framework.ActionTask.
            result += SerializeMember(serialized, null, "m_chosenActionTask", model.m_chosenActionTask, defaultInstance.m_chosenActionTask, false);
            result += SerializeMember(serialized, null, "m_remainingActionTask", model.m_remainingActionTask, defaultInstance.m_remainingActionTask, false);
            result += SerializeMember(serialized, null, "m_exitActionTask", model.m_exitActionTask, defaultInstance.m_exitActionTask, false);
            // m_difficulty is stored as WheelDifficulty; the three float offsets after it are each
            // a BBParameter of float.
            result += SerializeMember(serialized, null, "m_difficulty", model.m_difficulty, defaultInstance.m_difficulty, false);
            result += SerializeMember(serialized, null, "m_difficultyTurnDurationOffset", model.m_difficultyTurnDurationOffset, defaultInstance.m_difficultyTurnDurationOffset, false);
            result += SerializeMember(serialized, null, "m_difficultyOutDurationOffset", model.m_difficultyOutDurationOffset, defaultInstance.m_difficultyOutDurationOffset, false);
            result += SerializeMember(serialized, null, "m_difficultyOutVarianceOffset", model.m_difficultyOutVarianceOffset, defaultInstance.m_difficultyOutVarianceOffset, false);
            result += SerializeMember(serialized, null, "m_invertVoice", model.m_invertVoice, defaultInstance.m_invertVoice, false);
            result += SerializeMember(serialized, null, "m_suppressVoice", model.m_suppressVoice, defaultInstance.m_suppressVoice, false);
            // _isActive and overrideAgent close the list, as in the other task converters here;
            // _node is skipped.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultInstance._isActive, false);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultInstance.overrideAgent, false);

            // Combined result of the nineteen writes; a failed write does not stop the later ones.
            return result;
        }

        /// <summary>
        /// Reads all twenty members in table order. Each block copies the current field into a
        /// local t, passes t by ref to DeserializeMember, then assigns t back, so a field keeps its
        /// prior value unless DeserializeMember changes t.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref WheelSpinTask model) {
            var result = fsResult.Success;          

            {
                var t = model.m_clearLists;
                result += DeserializeMember(data, null, "m_clearLists", ref t);
                model.m_clearLists = t;
            }

            {
                var t = model.m_removeChosenFromSource;
                result += DeserializeMember(data, null, "m_removeChosenFromSource", ref t);
                model.m_removeChosenFromSource = t;
            }

            {
                var t = model.m_resultSegmentIdVar;
                result += DeserializeMember(data, null, "m_resultSegmentIdVar", ref t);
                model.m_resultSegmentIdVar = t;
            }

            {
                var t = model.m_shuffleType;
                result += DeserializeMember(data, null, "m_shuffleType", ref t);
                model.m_shuffleType = t;
            }

            {
                // The nested WheelData is read through the same by-ref pattern; its own Segments
                // content comes from the entry under the m_wheelData key.
                var t = model.m_wheelData;
                result += DeserializeMember(data, null, "m_wheelData", ref t);
                model.m_wheelData = t;
            }

            {
                var t = model.m_bbCardsChosen;
                result += DeserializeMember(data, null, "m_bbCardsChosen", ref t);
                model.m_bbCardsChosen = t;
            }

            {
                var t = model.m_bbCardsRemaining;
                result += DeserializeMember(data, null, "m_bbCardsRemaining", ref t);
                model.m_bbCardsRemaining = t;
            }

            {
                var t = model.m_discardRemaining;
                result += DeserializeMember(data, null, "m_discardRemaining", ref t);
                model.m_discardRemaining = t;
            }

            {
                // Both ActionTaskCard fields and the ActionTask field after them are read one
                // after another through separate locals.
                var t = model.m_chosenActionTask;
                result += DeserializeMember(data, null, "m_chosenActionTask", ref t);
                model.m_chosenActionTask = t;
            }

            {
                var t = model.m_remainingActionTask;
                result += DeserializeMember(data, null, "m_remainingActionTask", ref t);
                model.m_remainingActionTask = t;
            }

            {
                var t = model.m_exitActionTask;
                result += DeserializeMember(data, null, "m_exitActionTask", ref t);
                model.m_exitActionTask = t;
            }

            {
                // The difficulty field and its three float offsets are read in the same order as
                // they are written.
                var t = model.m_difficulty;
                result += DeserializeMember(data, null, "m_difficulty", ref t);
                model.m_difficulty = t;
            }

            {
                var t = model.m_difficultyTurnDurationOffset;
                result += DeserializeMember(data, null, "m_difficultyTurnDurationOffset", ref t);
                model.m_difficultyTurnDurationOffset = t;
            }

            {
                var t = model.m_difficultyOutDurationOffset;
                result += DeserializeMember(data, null, "m_difficultyOutDurationOffset", ref t);
                model.m_difficultyOutDurationOffset = t;
            }

            {
                var t = model.m_difficultyOutVarianceOffset;
                result += DeserializeMember(data, null, "m_difficultyOutVarianceOffset", ref t);
                model.m_difficultyOutVarianceOffset = t;
            }

            {
                var t = model.m_invertVoice;
                result += DeserializeMember(data, null, "m_invertVoice", ref t);
                model.m_invertVoice = t;
            }

            {
                var t = model.m_suppressVoice;
                result += DeserializeMember(data, null, "m_suppressVoice", ref t);
                model.m_suppressVoice = t;
            }

            {
                // _node is read here although DoSerialize writes no _node key; t starts as the
                // model's current _node.
                var t = model._node;
                result += DeserializeMember(data, null, "_node", ref t);
                model._node = t;
            }

            {
                var t = model._isActive;
                result += DeserializeMember(data, null, "_isActive", ref t);
                model._isActive = t;
            }

            {
                var t = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", ref t);
                model.overrideAgent = t;
            }

            // Merged result of all twenty reads; no block returns early, so every field is
            // attempted.
            return result;
        }

        /// <summary>
        /// Ignores data and storageType and returns a new WheelSpinTask, matching
        /// IsConstructorPublic in the member table.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            {
                return new WheelSpinTask();
            }
        }        

    }
}
