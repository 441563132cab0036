// Stand-in for FullSerializer's JSON text reader and writer (ParadoxNotion.Serialization.FullSerializer.Internal):
// JSON text to an fsData tree and back.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ParadoxNotion.Serialization.FullSerializer.Internal
{
    public static class fsJson
    {
        public static fsResult Parse(string a_text, out fsData a_data)
        {
            int position = 0;
            try
            {
                a_data = ReadValue(a_text, ref position);
                SkipSpace(a_text, ref position);
                if (position != a_text.Length)
                {
                    throw new FormatException("text after the value");
                }
                return fsResult.Success;
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is OverflowException)
            {
                a_data = null;
                return fsResult.Fail("Bad JSON at " + position + ": " + e.Message);
            }
        }

        public static string Print(fsData a_data)
        {
            var builder = new StringBuilder();
            Write(a_data, builder);
            return builder.ToString();
        }

        private static void SkipSpace(string a_text, ref int a_position)
        {
            while (a_position < a_text.Length && char.IsWhiteSpace(a_text[a_position])) a_position++;
        }

        private static fsData ReadValue(string a_text, ref int a_position)
        {
            SkipSpace(a_text, ref a_position);
            char c = a_text[a_position];
            if (c == '{')
            {
                var members = new Dictionary<string, fsData>(StringComparer.Ordinal);
                a_position++;
                SkipSpace(a_text, ref a_position);
                if (a_text[a_position] == '}') { a_position++; return new fsData(members); }
                while (true)
                {
                    SkipSpace(a_text, ref a_position);
                    string key = ReadString(a_text, ref a_position);
                    SkipSpace(a_text, ref a_position);
                    Expect(a_text, ref a_position, ':');
                    members[key] = ReadValue(a_text, ref a_position);
                    SkipSpace(a_text, ref a_position);
                    if (a_text[a_position] == ',') { a_position++; continue; }
                    Expect(a_text, ref a_position, '}');
                    return new fsData(members);
                }
            }
            if (c == '[')
            {
                var items = new List<fsData>();
                a_position++;
                SkipSpace(a_text, ref a_position);
                if (a_text[a_position] == ']') { a_position++; return new fsData(items); }
                while (true)
                {
                    items.Add(ReadValue(a_text, ref a_position));
                    SkipSpace(a_text, ref a_position);
                    if (a_text[a_position] == ',') { a_position++; continue; }
                    Expect(a_text, ref a_position, ']');
                    return new fsData(items);
                }
            }
            if (c == '"') return new fsData(ReadString(a_text, ref a_position));
            if (ReadWord(a_text, ref a_position, "true")) return new fsData(true);
            if (ReadWord(a_text, ref a_position, "false")) return new fsData(false);
            if (ReadWord(a_text, ref a_position, "null")) return new fsData();

            int start = a_position;
            while (a_position < a_text.Length && "+-0123456789.eE".IndexOf(a_text[a_position]) >= 0) a_position++;
            string number = a_text.Substring(start, a_position - start);
            if (number.Length == 0) throw new FormatException("unexpected '" + c + "'");
            if (number.IndexOfAny(new[] { '.', 'e', 'E' }) < 0)
            {
                return new fsData(long.Parse(number, CultureInfo.InvariantCulture));
            }
            return new fsData(double.Parse(number, NumberStyles.Float, CultureInfo.InvariantCulture));
        }

        private static bool ReadWord(string a_text, ref int a_position, string a_word)
        {
            if (string.CompareOrdinal(a_text, a_position, a_word, 0, a_word.Length) != 0) return false;
            a_position += a_word.Length;
            return true;
        }

        private static void Expect(string a_text, ref int a_position, char a_char)
        {
            if (a_text[a_position] != a_char) throw new FormatException("expected '" + a_char + "'");
            a_position++;
        }

        private static string ReadString(string a_text, ref int a_position)
        {
            Expect(a_text, ref a_position, '"');
            var builder = new StringBuilder();
            while (a_text[a_position] != '"')
            {
                char c = a_text[a_position++];
                if (c != '\\') { builder.Append(c); continue; }
                c = a_text[a_position++];
                switch (c)
                {
                    case 'n': builder.Append('\n'); break;
                    case 't': builder.Append('\t'); break;
                    case 'r': builder.Append('\r'); break;
                    case 'b': builder.Append('\b'); break;
                    case 'f': builder.Append('\f'); break;
                    case 'u':
                        builder.Append((char)int.Parse(a_text.Substring(a_position, 4), NumberStyles.HexNumber));
                        a_position += 4;
                        break;
                    default: builder.Append(c); break;
                }
            }
            a_position++;
            return builder.ToString();
        }

        private static void Write(fsData a_data, StringBuilder a_builder)
        {
            switch (a_data.Type)
            {
                case fsDataType.Null: a_builder.Append("null"); break;
                case fsDataType.Boolean: a_builder.Append(a_data.AsBool ? "true" : "false"); break;
                case fsDataType.Int64: a_builder.Append(a_data.AsInt64.ToString(CultureInfo.InvariantCulture)); break;
                case fsDataType.Double:
                    string number = a_data.AsDouble.ToString("R", CultureInfo.InvariantCulture);
                    a_builder.Append(number.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0 ? number + ".0" : number);
                    break;
                case fsDataType.String: WriteString(a_data.AsString, a_builder); break;
                case fsDataType.Array:
                    a_builder.Append('[');
                    for (int i = 0; i < a_data.AsList.Count; i++)
                    {
                        if (i > 0) a_builder.Append(',');
                        Write(a_data.AsList[i], a_builder);
                    }
                    a_builder.Append(']');
                    break;
                default:
                    a_builder.Append('{');
                    bool first = true;
                    foreach (var pair in a_data.AsDictionary)
                    {
                        if (!first) a_builder.Append(',');
                        first = false;
                        WriteString(pair.Key, a_builder);
                        a_builder.Append(':');
                        Write(pair.Value, a_builder);
                    }
                    a_builder.Append('}');
                    break;
            }
        }

        private static void WriteString(string a_text, StringBuilder a_builder)
        {
            a_builder.Append('"');
            foreach (char c in a_text)
            {
                switch (c)
                {
                    case '"': a_builder.Append("\\\""); break;
                    case '\\': a_builder.Append("\\\\"); break;
                    case '\n': a_builder.Append("\\n"); break;
                    case '\r': a_builder.Append("\\r"); break;
                    case '\t': a_builder.Append("\\t"); break;
                    default:
                        if (c < ' ') a_builder.Append("\\u").Append(((int)c).ToString("x4"));
                        else a_builder.Append(c);
                        break;
                }
            }
            a_builder.Append('"');
        }
    }
}
