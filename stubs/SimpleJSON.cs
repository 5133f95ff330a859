// Stand-in for the SimpleJSON library: the members ImportManager and ExportManager call, with the
// parsing and writing handed to System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
    /// <summary>
    /// Entry point for reading JSON text.
    /// </summary>
    public static class JSON
    {
        /// <summary>
        /// Reads JSON text into a node tree; returns null when the text is not JSON.
        /// </summary>
        public static JSONNode Parse(string text)
        {
            if (text == null)
            {
                return null;
            }
            JsonDocumentOptions options = new JsonDocumentOptions
            {
                AllowTrailingCommas = true,
                CommentHandling = JsonCommentHandling.Skip
            };
            try
            {
                using (JsonDocument document = JsonDocument.Parse(text, options))
                {
                    return JSONNode.FromElement(document.RootElement);
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// A value in a JSON tree. Reading a key or index that is not there gives a node that equals
    /// null, has Count 0, converts to a null string and can itself be indexed.
    /// </summary>
    public abstract class JSONNode
    {
        #region access

        /// <summary>
        /// The value under a key; a node that equals null when there is none.
        /// </summary>
        public virtual JSONNode this[string key]
        {
            get { return JSONMissing.Instance; }
            set { throw new System.InvalidOperationException("Not a JSON object: can't set '" + key + "'"); }
        }

        /// <summary>
        /// The element at an index; a node that equals null when there is none.
        /// </summary>
        public virtual JSONNode this[int index]
        {
            get { return JSONMissing.Instance; }
        }

        /// <summary>
        /// Number of elements of an array or members of an object; 0 for anything else.
        /// </summary>
        public virtual int Count
        {
            get { return 0; }
        }

        /// <summary>
        /// Text of a number, string or boolean; null for anything else.
        /// </summary>
        internal virtual string Value
        {
            get { return null; }
        }

        #endregion

        #region conversions and equality

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.Value;
        }

        public static implicit operator JSONNode(string text)
        {
            return text == null ? null : new JSONData(text);
        }

        /// <summary>
        /// A missing node (and a JSON null) equals null; otherwise nodes are equal only to themselves.
        /// </summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
            {
                return true;
            }
            bool aIsNull = ReferenceEquals(a, null) || a is JSONMissing;
            bool bIsNull = b == null || b is JSONMissing;
            return aIsNull && bIsNull;
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == obj;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region reading and writing

        /// <summary>
        /// Writes this node as indented JSON to a file; a backslash in the path is a folder
        /// separator, and a missing folder is created.
        /// </summary>
        public void SaveToTextFile(string fileName)
        {
            string path = fileName.Replace('\\', '/');
            string folder = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllText(path, ToString());
        }

        /// <summary>
        /// The node as indented JSON text.
        /// </summary>
        public override string ToString()
        {
            JsonWriterOptions options = new JsonWriterOptions
            {
                Indented = true,
                Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
            };
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
                {
                    Write(writer, this);
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        internal abstract void WriteTo(Utf8JsonWriter writer);

        /// <summary>
        /// Writes a node, or JSON null for a null or missing one.
        /// </summary>
        internal static void Write(Utf8JsonWriter writer, JSONNode node)
        {
            if (node == null)
            {
                writer.WriteNullValue();
            }
            else
            {
                node.WriteTo(writer);
            }
        }

        /// <summary>
        /// Builds a node tree from a parsed element; a JSON null becomes a C# null.
        /// </summary>
        internal static JSONNode FromElement(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty property in element.EnumerateObject())
                    {
                        obj[property.Name] = FromElement(property.Value);
                    }
                    return obj;
                case JsonValueKind.Array:
                    JSONArray array = new JSONArray();
                    foreach (JsonElement item in element.EnumerateArray())
                    {
                        array.Add(FromElement(item));
                    }
                    return array;
                case JsonValueKind.String:
                    return new JSONData(element.GetString());
                case JsonValueKind.Number:
                case JsonValueKind.True:
                case JsonValueKind.False:
                    return new JSONData(element.GetRawText(), element.ValueKind);
                default:
                    return null;
            }
        }

        #endregion
    }

    /// <summary>
    /// A JSON object: members by key, in insertion order.
    /// </summary>
    public class JSONClass : JSONNode
    {
        private readonly Dictionary<string, JSONNode> m_Members = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode value;
                return m_Members.TryGetValue(key, out value) && value != null ? value : JSONMissing.Instance;
            }
            set { m_Members[key] = value; }
        }

        public override int Count
        {
            get { return m_Members.Count; }
        }

        internal override void WriteTo(Utf8JsonWriter writer)
        {
            writer.WriteStartObject();
            foreach (KeyValuePair<string, JSONNode> member in m_Members)
            {
                writer.WritePropertyName(member.Key);
                Write(writer, member.Value);
            }
            writer.WriteEndObject();
        }
    }

    /// <summary>
    /// A JSON array; null elements are allowed and left out of the written text.
    /// </summary>
    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_Items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get
            {
                bool inRange = index >= 0 && index < m_Items.Count;
                return inRange && m_Items[index] != null ? m_Items[index] : JSONMissing.Instance;
            }
        }

        public override int Count
        {
            get { return m_Items.Count; }
        }

        public void Add(JSONNode item)
        {
            m_Items.Add(item);
        }

        internal override void WriteTo(Utf8JsonWriter writer)
        {
            writer.WriteStartArray();
            foreach (JSONNode item in m_Items)
            {
                if (item != null)
                {
                    Write(writer, item);
                }
            }
            writer.WriteEndArray();
        }
    }

    /// <summary>
    /// A JSON number, string or boolean, kept as its text.
    /// </summary>
    public class JSONData : JSONNode
    {
        private readonly string m_Text;
        private readonly JsonValueKind m_Kind;

        public JSONData(string text) : this(text, JsonValueKind.String) {}

        public JSONData(int number) : this(number.ToString(CultureInfo.InvariantCulture), JsonValueKind.Number) {}

        internal JSONData(string text, JsonValueKind kind)
        {
            m_Text = text;
            m_Kind = kind;
        }

        internal override string Value
        {
            get { return m_Text; }
        }

        internal override void WriteTo(Utf8JsonWriter writer)
        {
            long integer;
            switch (m_Kind)
            {
                case JsonValueKind.String:
                    writer.WriteStringValue(m_Text);
                    break;
                case JsonValueKind.Number:
                    if (long.TryParse(m_Text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out integer))
                    {
                        writer.WriteNumberValue(integer);
                    }
                    else
                    {
                        writer.WriteNumberValue(double.Parse(m_Text, CultureInfo.InvariantCulture));
                    }
                    break;
                default:
                    writer.WriteBooleanValue(m_Kind == JsonValueKind.True);
                    break;
            }
        }
    }

    /// <summary>
    /// What a missing key or index (or a JSON null) reads as: equals null, Count 0, a null string,
    /// and indexing it again gives itself.
    /// </summary>
    internal sealed class JSONMissing : JSONNode
    {
        public static readonly JSONMissing Instance = new JSONMissing();

        private JSONMissing() {}

        internal override void WriteTo(Utf8JsonWriter writer)
        {
            writer.WriteNullValue();
        }
    }
}
