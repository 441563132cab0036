/*
 * Converts QuestTask objects to and from a dictionary of fsData entries, one key per field, with
 * every field named in code. CreateInstance returns a blank task, and DoDeserialize then
 * overwrites 24 fields from the dictionary. DoSerialize writes 23 of those fields, passing each
 * one with the matching field of a single lazily built default instance. The version info lists
 * the same 24 names and their declared types, exposed through fsIAotConverter. The three places
 * that name a member (the list, the write calls and the read blocks) must be edited together when
 * QuestTask gains, loses or renames a field.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace ParadoxNotion.Serialization.FullSerializer.Speedup
{
    public class QuestTask_DirectConverter : fsDirectConverter<QuestTask>, fsIAotConverter {
        /// <summary>
        /// Every entry uses its field name as its JSON key. StorageType is the declared type as
        /// text, for example BBParameter&lt;List&lt;CardLink&gt;&gt; for m_bbNewCards, so a change
        /// to a field's type needs this text changed too.
        /// </summary>
        private fsAotVersionInfo _versionInfo = new fsAotVersionInfo {
            IsConstructorPublic = true,
            Members = new fsAotVersionInfo.Member[] {
                new fsAotVersionInfo.Member {
                    // This first member is a plain CardLink. The card-related members below are
                    // wrapped in BBParameter<CardLink>.
                    MemberName = "m_questCardPrefab",
                    JsonName = "m_questCardPrefab",
                    StorageType = "CardLink"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_bbQuestCard",
                    JsonName = "m_bbQuestCard",
                    StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_bbTargetCard",
                    JsonName = "m_bbTargetCard",
                    StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_useGridPosition",
                    JsonName = "m_useGridPosition",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_targetGridPosition",
                    JsonName = "m_targetGridPosition",
                    StorageType = "NodeCanvas.Framework.BBParameter<UnityEngine.Vector2>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_minDistance",
                    JsonName = "m_minDistance",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_maxDistance",
                    JsonName = "m_maxDistance",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_placeClosestToDistance",
                    JsonName = "m_placeClosestToDistance",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_bbNewCard",
                    JsonName = "m_bbNewCard",
                    StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_bbNewCards",
                    JsonName = "m_bbNewCards",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_targetSlot",
                    JsonName = "m_targetSlot",
                    StorageType = "NodeCanvas.Framework.BBParameter<MapLayoutSlot>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_bbStartingCard",
                    JsonName = "m_bbStartingCard",
                    StorageType = "NodeCanvas.Framework.BBParameter<CardLink>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_quantity",
                    JsonName = "m_quantity",
                    StorageType = "NodeCanvas.Framework.BBParameter<int>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_squashEncounters",
                    JsonName = "m_squashEncounters",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_discardOnComplete",
                    JsonName = "m_discardOnComplete",
                    StorageType = "NodeCanvas.Framework.BBParameter<bool>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_skipZoom",
                    JsonName = "m_skipZoom",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_onlyPlaceOnEmpty",
                    JsonName = "m_onlyPlaceOnEmpty",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_targetBlockingCards",
                    JsonName = "m_targetBlockingCards",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<CardLink>>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_targetBlockingPositions",
                    JsonName = "m_targetBlockingPositions",
                    StorageType = "NodeCanvas.Framework.BBParameter<System.Collections.Generic.List<UnityEngine.Vector2>>"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_revealed",
                    JsonName = "m_revealed",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "m_complete",
                    JsonName = "m_complete",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_node",
                    JsonName = "_node",
                    StorageType = "NodeCanvas.Framework.Node"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "_isActive",
                    JsonName = "_isActive",
                    StorageType = "bool"
                },
                new fsAotVersionInfo.Member {
                    MemberName = "overrideAgent",
                    JsonName = "overrideAgent",
                    StorageType = "NodeCanvas.Framework.Task.TaskAgent"
                }
            }
        };

        /// <summary>
        /// Implemented explicitly, so it can only be reached through an fsIAotConverter reference,
        /// not through the converter's own type.
        /// </summary>
        fsAotVersionInfo fsIAotConverter.VersionInfo { get { return _versionInfo; } }

        private static QuestTask _defaultModel;

        /// <summary>
        /// The instance is created once on first use and then shared by every DoSerialize call, so
        /// each comparison is against a fresh QuestTask's field values.
        /// </summary>
        private static QuestTask defaultModel {
            get {
                if (_defaultModel == null) {
                    _defaultModel = new QuestTask();
                }
                return _defaultModel;
            }
        }

        /// <summary>
        /// Each write below adds one key to serialized, under the same name as the field.
        /// </summary>
        protected override fsResult DoSerialize(QuestTask model, Dictionary<string, fsData> serialized) {
            var result = fsResult.Success;

            // Cache the default model to compare against.
            var defaultModel = QuestTask_DirectConverter.defaultModel;


            // Every call runs even if an earlier one failed. The += folds each outcome into one
            // result, so a problem on m_bbQuestCard does not stop m_bbTargetCard and later members
            // from being written.
            result += SerializeMember(serialized, null, "m_questCardPrefab", model.m_questCardPrefab, defaultModel.m_questCardPrefab);
            result += SerializeMember(serialized, null, "m_bbQuestCard", model.m_bbQuestCard, defaultModel.m_bbQuestCard);
            result += SerializeMember(serialized, null, "m_bbTargetCard", model.m_bbTargetCard, defaultModel.m_bbTargetCard);
            // The bool and the Vector2 parameter below are written as independent keys. Nothing in
            // this converter links one to the other.
            result += SerializeMember(serialized, null, "m_useGridPosition", model.m_useGridPosition, defaultModel.m_useGridPosition);
            result += SerializeMember(serialized, null, "m_targetGridPosition", model.m_targetGridPosition, defaultModel.m_targetGridPosition);
            // The minimum and maximum are stored separately, and no ordering between them is
            // checked here. A task holding 5 and 2 is written as 5 and 2.
            result += SerializeMember(serialized, null, "m_minDistance", model.m_minDistance, defaultModel.m_minDistance);
            result += SerializeMember(serialized, null, "m_maxDistance", model.m_maxDistance, defaultModel.m_maxDistance);
            result += SerializeMember(serialized, null, "m_placeClosestToDistance", model.m_placeClosestToDistance, defaultModel.m_placeClosestToDistance);
            result += SerializeMember(serialized, null, "m_bbNewCard", model.m_bbNewCard, defaultModel.m_bbNewCard);
            // The whole BBParameter, including its list of CardLink values, passes through
            // SerializeMember as a single member under one key.
            result += SerializeMember(serialized, null, "m_bbNewCards", model.m_bbNewCards, defaultModel.m_bbNewCards);
            result += SerializeMember(serialized, null, "m_targetSlot", model.m_targetSlot, defaultModel.m_targetSlot);
            result += SerializeMember(serialized, null, "m_bbStartingCard", model.m_bbStartingCard, defaultModel.m_bbStartingCard);
            result += SerializeMember(serialized, null, "m_quantity", model.m_quantity, defaultModel.m_quantity);
            result += SerializeMember(serialized, null, "m_squashEncounters", model.m_squashEncounters, defaultModel.m_squashEncounters);
            result += SerializeMember(serialized, null, "m_discardOnComplete", model.m_discardOnComplete, defaultModel.m_discardOnComplete);
            result += SerializeMember(serialized, null, "m_skipZoom", model.m_skipZoom, defaultModel.m_skipZoom);
            result += SerializeMember(serialized, null, "m_onlyPlaceOnEmpty", model.m_onlyPlaceOnEmpty, defaultModel.m_onlyPlaceOnEmpty);
            result += SerializeMember(serialized, null, "m_targetBlockingCards", model.m_targetBlockingCards, defaultModel.m_targetBlockingCards);
            result += SerializeMember(serialized, null, "m_targetBlockingPositions", model.m_targetBlockingPositions, defaultModel.m_targetBlockingPositions);
            // These two bools are written exactly like the configuration fields, so whatever
            // values the instance holds at serialization time are saved.
            result += SerializeMember(serialized, null, "m_revealed", model.m_revealed, defaultModel.m_revealed);
            result += SerializeMember(serialized, null, "m_complete", model.m_complete, defaultModel.m_complete);
            // The write calls end with _isActive and overrideAgent. Of the 24 listed members, only
            // _node gets no write call in this method.
            result += SerializeMember(serialized, null, "_isActive", model._isActive, defaultModel._isActive);
            result += SerializeMember(serialized, null, "overrideAgent", model.overrideAgent, defaultModel.overrideAgent);

            // The result carries the combined outcome of all 23 writes.
            return result;
        }

        /// <summary>
        /// The read blocks follow the order of the version info list, 24 blocks in all. The model
        /// arrives by ref, usually the blank instance from CreateInstance, and each block replaces
        /// one of its fields.
        /// </summary>
        protected override fsResult DoDeserialize(Dictionary<string, fsData> data, ref QuestTask model) {
            var result = fsResult.Success;


            {
                // t starts as the current field only to give var its type. Because
                // DeserializeMember takes it as out, it always assigns t, and the field is then
                // set from it.
                var t = model.m_questCardPrefab;
                result += DeserializeMember(data, null, "m_questCardPrefab", out t);
                model.m_questCardPrefab = t;
            }
            {
                var t = model.m_bbQuestCard;
                result += DeserializeMember(data, null, "m_bbQuestCard", out t);
                model.m_bbQuestCard = t;
            }
            {
                var t = model.m_bbTargetCard;
                result += DeserializeMember(data, null, "m_bbTargetCard", out t);
                model.m_bbTargetCard = t;
            }
            {
                var t = model.m_useGridPosition;
                result += DeserializeMember(data, null, "m_useGridPosition", out t);
                model.m_useGridPosition = t;
            }
            {
                var t = model.m_targetGridPosition;
                result += DeserializeMember(data, null, "m_targetGridPosition", out t);
                model.m_targetGridPosition = t;
            }
            {
                // Like the write side, the min and max reads are independent, so any pair of
                // stored values is accepted as is.
                var t = model.m_minDistance;
                result += DeserializeMember(data, null, "m_minDistance", out t);
                model.m_minDistance = t;
            }
            {
                var t = model.m_maxDistance;
                result += DeserializeMember(data, null, "m_maxDistance", out t);
                model.m_maxDistance = t;
            }
            {
                var t = model.m_placeClosestToDistance;
                result += DeserializeMember(data, null, "m_placeClosestToDistance", out t);
                model.m_placeClosestToDistance = t;
            }
            {
                var t = model.m_bbNewCard;
                result += DeserializeMember(data, null, "m_bbNewCard", out t);
                model.m_bbNewCard = t;
            }
            {
                // The list parameter is replaced as a whole object, not merged with anything the
                // blank instance held.
                var t = model.m_bbNewCards;
                result += DeserializeMember(data, null, "m_bbNewCards", out t);
                model.m_bbNewCards = t;
            }
            {
                // m_targetSlot holds a MapLayoutSlot inside a BBParameter. It is read like every
                // other member, under its own key.
                var t = model.m_targetSlot;
                result += DeserializeMember(data, null, "m_targetSlot", out t);
                model.m_targetSlot = t;
            }
            {
                var t = model.m_bbStartingCard;
                result += DeserializeMember(data, null, "m_bbStartingCard", out t);
                model.m_bbStartingCard = t;
            }
            {
                var t = model.m_quantity;
                result += DeserializeMember(data, null, "m_quantity", out t);
                model.m_quantity = t;
            }
            {
                var t = model.m_squashEncounters;
                result += DeserializeMember(data, null, "m_squashEncounters", out t);
                model.m_squashEncounters = t;
            }
            {
                var t = model.m_discardOnComplete;
                result += DeserializeMember(data, null, "m_discardOnComplete", out t);
                model.m_discardOnComplete = t;
            }
            {
                var t = model.m_skipZoom;
                result += DeserializeMember(data, null, "m_skipZoom", out t);
                model.m_skipZoom = t;
            }
            {
                var t = model.m_onlyPlaceOnEmpty;
                result += DeserializeMember(data, null, "m_onlyPlaceOnEmpty", out t);
                model.m_onlyPlaceOnEmpty = t;
            }
            {
                var t = model.m_targetBlockingCards;
                result += DeserializeMember(data, null, "m_targetBlockingCards", out t);
                model.m_targetBlockingCards = t;
            }
            {
                var t = model.m_targetBlockingPositions;
                result += DeserializeMember(data, null, "m_targetBlockingPositions", out t);
                model.m_targetBlockingPositions = t;
            }
            {
                // m_revealed and m_complete come back with whatever was stored, so a saved true is
                // restored as true.
                var t = model.m_revealed;
                result += DeserializeMember(data, null, "m_revealed", out t);
                model.m_revealed = t;
            }
            {
                var t = model.m_complete;
                result += DeserializeMember(data, null, "m_complete", out t);
                model.m_complete = t;
            }
            {
                // DoSerialize writes no _node key. For data produced there, the outcome of this
                // block depends on how DeserializeMember treats an absent key. Whatever t it
                // outputs still overwrites _node.
                var t = model._node;
                result += DeserializeMember(data, null, "_node", out t);
                model._node = t;
            }
            {
                var t = model._isActive;
                result += DeserializeMember(data, null, "_isActive", out t);
                model._isActive = t;
            }
            {
                var t = model.overrideAgent;
                result += DeserializeMember(data, null, "overrideAgent", out t);
                model.overrideAgent = t;
            }

            // Returns the folded outcome of all 24 reads. The model's fields have been assigned
            // either way.
            return result;
        }

        /// <summary>
        /// Neither argument is used. The task is built with its public parameterless constructor,
        /// which matches IsConstructorPublic = true in the version info.
        /// </summary>
        public override object CreateInstance(fsData data, System.Type storageType) {
            return new QuestTask();
        }
    }
}
