/*
 * Rewrites the stored type name of VariableString.Pair data before it is read, so that pairs
 * recorded with a Card type argument are created with CardLink instead.
 */
using ParadoxNotion.Serialization.FullSerializer;
using System;

namespace ParadoxNotion.Serialization
{
    public class fsVariableStringPairProcessor : fsObjectProcessor
    {
        public override bool CanProcess(Type type)
        {
            return ReflectionTools.RTIsAssignableFrom(typeof(VariableString.Pair), type);
        }

        public override void OnBeforeDeserialize(Type storageType, ref fsData data)
        {
            if(data.IsNull)
            {
                return;
            }

            var dictionary = data.AsDictionary;
            if(dictionary.ContainsKey("$type"))
            {
                var typeName = dictionary["$type"].AsString;
                Type type = ReflectionTools.GetType(typeName);
                // The data is left as it is when it has no $type entry, when the name does not
                // resolve to a generic type, or when the type has more than one type argument.
                if(type != null && type.IsGenericType)
                {
                    var genericArgs = type.GetGenericArguments();
                    if(genericArgs.Length == 1)
                    {
                        var typeArg = type.GetGenericArguments()[0];
                        // A Card or Card-derived argument is replaced with CardLink, so a stored
                        // G<Card> is read as G<CardLink>. Only the exact List<Card> argument
                        // becomes List<CardLink>, so a list of a derived card type is not
                        // rewritten.
                        if (typeof(Card).IsAssignableFrom(typeArg))
                        {
                            var definition = type.GetGenericTypeDefinition();
                            var closedType = definition.MakeGenericType(typeof(CardLink));
                            dictionary["$type"] = new fsData(closedType.FullName);
                        }
                        else if(typeArg == typeof(System.Collections.Generic.List<Card>))
                        {
                            var definition = type.GetGenericTypeDefinition();
                            var closedType = definition.MakeGenericType(typeof(System.Collections.Generic.List<CardLink>));
                            dictionary["$type"] = new fsData(closedType.FullName);
                        }
                    }
                }
            }
        }
    }
}
