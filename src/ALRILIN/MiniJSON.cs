/*
 * Parses and writes JSON for the payloads exchanged with the native side. Deserialize creates a
 * Parser that owns the text and a single cursor. TryParseValue picks a construct from the first
 * character, and the object and array readers call back into it for each nested value. Any failure
 * returns false all the way up, and Deserialize turns that into null. Serialize walks the value
 * recursively through SerializeValue, and SerializeString writes every key, string, char and
 * fallback text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ALRILIN.MiniJSON {
    /// <summary>
    /// The SDK's small JSON reader and writer for the payloads passed to and from the native side.
    /// Deserialize gives Dictionary&lt;string, object&gt; for an object, List&lt;object&gt; for an
    /// array, string, long for a whole number, double for any other number, bool, or null; it
    /// returns null for text that is not exactly one JSON value.
    /// </summary>
    public static class Json {
        public static object Deserialize(string json) {
            // A null argument gives null without parsing, so a null result cannot tell null input,
            // bad text and the literal text "null" apart.
            if (json == null) {
                return null;
            }
            // Each call gets its own Parser, so the cursor is never shared between calls.
            var parser = new Parser(json);
            object value;
            if (!parser.TryParseDocument(out value)) {
                return null;
            }
            return value;
        }

        /// <summary>
        /// Writes dictionaries as objects, other enumerables as arrays, numbers with the invariant
        /// culture; any other value is written as its ToString() text.
        /// </summary>
        public static string Serialize(object obj) {
            var builder = new StringBuilder();
            SerializeValue(obj, builder);
            return builder.ToString();
        }

        /// <summary>
        /// Each Try method starts with pos on the first character of its construct and, on success,
        /// leaves pos just past it. On failure pos stays wherever it stopped, and the partial
        /// result is thrown away.
        /// </summary>
        sealed class Parser {
            readonly string json;
            int pos;

            public Parser(string json) {
                this.json = json;
            }

            public bool TryParseDocument(out object value) {
                SkipWhitespace();
                if (!TryParseValue(out value)) {
                    return false;
                }
                SkipWhitespace();
                // Whitespace may surround the value, but anything else after it fails: for "[1] x"
                // the cursor stops at x, not at the end.
                return pos == json.Length;
            }

            bool TryParseValue(out object value) {
                value = null;
                // The text ended where a value was expected, as after the comma in "[1,".
                if (pos >= json.Length) {
                    return false;
                }
                char c = json[pos];
                switch (c) {
                    case '{':
                        return TryParseObject(out value);
                    case '[':
                        return TryParseArray(out value);
                    case '"':
                        string s;
                        if (!TryParseString(out s)) {
                            return false;
                        }
                        value = s;
                        return true;
                    // value is set before the literal is checked; on a failed check the caller
                    // discards it because false is returned.
                    case 't':
                        value = true;
                        return TryLiteral("true");
                    case 'f':
                        value = false;
                        return TryLiteral("false");
                    case 'n':
                        value = null;
                        return TryLiteral("null");
                    default:
                        // Only '-' or a digit can start a number, so "+1" and ".5" fail.
                        if (c == '-' || (c >= '0' && c <= '9')) {
                            return TryParseNumber(out value);
                        }
                        return false;
                }
            }

            bool TryParseObject(out object value) {
                value = null;
                var dict = new Dictionary<string, object>();
                // TryParseValue has already seen the '{', so it is skipped without a check.
                pos++; // '{'
                SkipWhitespace();
                // At the end of the text Peek gives '\0', which matches no expected character, so
                // truncated text fails instead of reading past the end.
                if (Peek() == '}') {
                    pos++;
                    value = dict;
                    return true;
                }
                while (true) {
                    SkipWhitespace();
                    string key;
                    // Keys must be quoted strings: "{a:1}" fails. A trailing comma as in {"a":1,}
                    // also fails here, because '}' is not a quote.
                    if (Peek() != '"' || !TryParseString(out key)) {
                        return false;
                    }
                    SkipWhitespace();
                    if (Peek() != ':') {
                        return false;
                    }
                    pos++;
                    SkipWhitespace();
                    object item;
                    if (!TryParseValue(out item)) {
                        return false;
                    }
                    // A repeated key keeps the last value.
                    dict[key] = item;
                    SkipWhitespace();
                    char c = Peek();
                    // The cursor moves past the separator before it is checked, so on '}' it
                    // already sits just past the object.
                    pos++;
                    if (c == '}') {
                        value = dict;
                        return true;
                    }
                    if (c != ',') {
                        return false;
                    }
                }
            }

            bool TryParseArray(out object value) {
                value = null;
                var list = new List<object>();
                pos++; // '['
                SkipWhitespace();
                if (Peek() == ']') {
                    pos++;
                    value = list;
                    return true;
                }
                while (true) {
                    SkipWhitespace();
                    object item;
                    // A trailing comma as in "[1,]" fails here, since ']' cannot start a value.
                    if (!TryParseValue(out item)) {
                        return false;
                    }
                    list.Add(item);
                    SkipWhitespace();
                    char c = Peek();
                    pos++;
                    if (c == ']') {
                        value = list;
                        return true;
                    }
                    if (c != ',') {
                        return false;
                    }
                }
            }

            bool TryParseString(out string value) {
                value = null;
                var builder = new StringBuilder();
                // The caller has already checked the opening quote.
                pos++; // opening quote
                while (pos < json.Length) {
                    char c = json[pos++];
                    if (c == '"') {
                        value = builder.ToString();
                        return true;
                    }
                    // Raw control characters such as a literal newline must be escaped inside a
                    // string, so they fail.
                    if (c < ' ') {
                        return false;
                    }
                    if (c != '\\') {
                        builder.Append(c);
                        continue;
                    }
                    // A backslash as the last character of the text fails.
                    if (pos >= json.Length) {
                        return false;
                    }
                    char e = json[pos++];
                    switch (e) {
                        case '"': builder.Append('"'); break;
                        case '\\': builder.Append('\\'); break;
                        case '/': builder.Append('/'); break;
                        case 'b': builder.Append('\b'); break;
                        case 'f': builder.Append('\f'); break;
                        case 'n': builder.Append('\n'); break;
                        case 'r': builder.Append('\r'); break;
                        case 't': builder.Append('\t'); break;
                        case 'u':
                            int code;
                            if (pos + 4 > json.Length
                                || !int.TryParse(json.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code)) {
                                return false;
                            }
                            builder.Append((char)code);
                            pos += 4;
                            break;
                        default:
                            return false;
                    }
                }
                // The text ended before the closing quote.
                return false;
            }

            /// <summary>
            /// Examples: "-12" gives long -12, "1.5" gives double 1.5, and "1e3" gives double 1000
            /// because an exponent alone makes the number not whole. "-", "1." and "1e" fail
            /// because no digits follow.
            /// </summary>
            bool TryParseNumber(out object value) {
                value = null;
                int start = pos;
                bool isWhole = true;
                if (Peek() == '-') {
                    pos++;
                }
                // digitsStart is taken after the sign, so "-01" is rejected the same way as "01",
                // while "0" and "0.5" pass.
                int digitsStart = pos;
                if (!SkipDigits()) {
                    return false;
                }
                // JSON allows no leading zero, as in 01.
                if (json[digitsStart] == '0' && pos - digitsStart > 1) {
                    return false;
                }
                if (Peek() == '.') {
                    isWhole = false;
                    pos++;
                    if (!SkipDigits()) {
                        return false;
                    }
                }
                if (Peek() == 'e' || Peek() == 'E') {
                    isWhole = false;
                    pos++;
                    if (Peek() == '+' || Peek() == '-') {
                        pos++;
                    }
                    if (!SkipDigits()) {
                        return false;
                    }
                }
                string text = json.Substring(start, pos - start);
                long whole;
                // A whole number too large for long, such as 9223372036854775808, fails
                // long.TryParse and is read as a double instead.
                if (isWhole && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out whole)) {
                    value = whole;
                    return true;
                }
                double real;
                if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out real)) {
                    return false;
                }
                value = real;
                return true;
            }

            /// <summary>
            /// Reports whether at least one digit was consumed. That is how the callers reject a
            /// lone sign, a bare '.' and an empty exponent.
            /// </summary>
            bool SkipDigits() {
                int start = pos;
                while (pos < json.Length && json[pos] >= '0' && json[pos] <= '9') {
                    pos++;
                }
                return pos > start;
            }

            bool TryLiteral(string literal) {
                // Compares the exact characters at the cursor, so "nul" at the end of the text
                // fails. For "truex" the literal matches here, and the x then fails at the next
                // separator or end check.
                if (string.CompareOrdinal(json, pos, literal, 0, literal.Length) != 0) {
                    return false;
                }
                pos += literal.Length;
                return true;
            }

            char Peek() {
                // A real NUL character in the text reads the same as the end, but no caller
                // accepts it either way, so parsing fails.
                return pos < json.Length ? json[pos] : '\0';
            }

            void SkipWhitespace() {
                // Only the four JSON whitespace characters are skipped; any other space character
                // makes parsing fail.
                while (pos < json.Length && (json[pos] == ' ' || json[pos] == '\t' || json[pos] == '\n' || json[pos] == '\r')) {
                    pos++;
                }
            }
        }

        /// <summary>
        /// The order of tests matters. string comes before IEnumerable, because a string enumerates
        /// its chars and would otherwise become an array. IDictionary also comes before
        /// IEnumerable, or a dictionary would become an array of entries.
        /// </summary>
        static void SerializeValue(object value, StringBuilder builder) {
            if (value == null) {
                builder.Append("null");
            } else if (value is string) {
                SerializeString((string)value, builder);
            } else if (value is bool) {
                builder.Append((bool)value ? "true" : "false");
            } else if (value is IDictionary) {
                var dict = (IDictionary)value;
                bool first = true;
                builder.Append('{');
                foreach (DictionaryEntry entry in dict) {
                    if (!first) {
                        builder.Append(',');
                    }
                    // Keys are written through ToString, so an int key 1 becomes "1".
                    SerializeString(entry.Key.ToString(), builder);
                    builder.Append(':');
                    SerializeValue(entry.Value, builder);
                    first = false;
                }
                builder.Append('}');
            } else if (value is IEnumerable) {
                bool first = true;
                builder.Append('[');
                foreach (object item in (IEnumerable)value) {
                    if (!first) {
                        builder.Append(',');
                    }
                    SerializeValue(item, builder);
                    first = false;
                }
                builder.Append(']');
            } else if (value is char) {
                // A char is written as a one-character string.
                SerializeString(value.ToString(), builder);
            } else if (value is float) {
                // "R" gives text that parses back to the same value. A whole value like 6f writes
                // "6", which Deserialize reads back as long 6. A large value writes like "1E+20",
                // which the parser accepts as a double.
                builder.Append(((float)value).ToString("R", CultureInfo.InvariantCulture));
            } else if (value is double) {
                builder.Append(((double)value).ToString("R", CultureInfo.InvariantCulture));
            } else if (value is int || value is long || value is short || value is byte || value is sbyte
                       || value is uint || value is ulong || value is ushort || value is decimal) {
                // Integer types and decimal use the invariant culture, so -5 gives "-5" and 1.50m
                // gives "1.50", which reads back as double 1.5.
                builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            } else {
                // Any other type is written as quoted ToString text, so an enum value appears as
                // its name, not its number.
                SerializeString(value.ToString(), builder);
            }
        }

        /// <summary>
        /// Quotes, backslashes and the five named controls get short escapes. All other characters
        /// from space upward, including non-ASCII and '/', are written unchanged.
        /// </summary>
        static void SerializeString(string s, StringBuilder builder) {
            builder.Append('"');
            foreach (char c in s) {
                switch (c) {
                    case '"': builder.Append("\\\""); break;
                    case '\\': builder.Append("\\\\"); break;
                    case '\b': builder.Append("\\b"); break;
                    case '\f': builder.Append("\\f"); break;
                    case '\n': builder.Append("\\n"); break;
                    case '\r': builder.Append("\\r"); break;
                    case '\t': builder.Append("\\t"); break;
                    default:
                        if (c < ' ') {
                            builder.Append("\\u").Append(((int)c).ToString("x4"));
                        } else {
                            builder.Append(c);
                        }
                        break;
                }
            }
            builder.Append('"');
        }
    }
}
