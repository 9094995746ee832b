// Stand-in for the SimpleJSON library (namespace SimpleJSON): JSON.Parse, JSONNode, JSONClass, JSONArray, JSONData; parsing hands on to System.Text.Json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }

    public class JSONNode
    {
        public virtual JSONNode this[int aIndex] { get { return null; } set { } }

        public virtual JSONNode this[string aKey] { get { return null; } set { } }

        public virtual string Value { get { return ""; } }

        public virtual int Count { get { return 0; } }

        public virtual void Add(string aKey, JSONNode aItem) { }

        public virtual void Add(JSONNode aItem)
        {
            Add("", aItem);
        }

        public virtual int AsInt
        {
            get
            {
                int v;
                return int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
            }
        }

        public virtual float AsFloat
        {
            get
            {
                float v;
                return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
            }
        }

        public virtual double AsDouble
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
            }
        }

        public virtual bool AsBool
        {
            get
            {
                bool v;
                return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value);
            }
        }

        public virtual JSONArray AsArray { get { return this as JSONArray; } }

        public virtual JSONClass AsObject { get { return this as JSONClass; } }

        public override string ToString()
        {
            var sb = new StringBuilder();
            Write(sb);
            return sb.ToString();
        }

        internal virtual void Write(StringBuilder sb)
        {
            sb.Append("JSONNode");
        }

        public static implicit operator JSONNode(string s)
        {
            return new JSONData(s);
        }

        public static implicit operator string(JSONNode d)
        {
            return d == null ? null : d.Value;
        }

        // A missing entry equals null; a node equals a string holding its value (a missing entry's is "").
        public static bool operator ==(JSONNode a, object b)
        {
            if (b == null && a is JSONLazyCreator)
            {
                return true;
            }
            if (b is string s)
            {
                return (ReferenceEquals(a, null) ? null : a.Value) == s;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static JSONNode Parse(string aJSON)
        {
            if (string.IsNullOrWhiteSpace(aJSON))
            {
                return null;
            }
            // The strict System.Text.Json reader throws for input that SimpleJSON's own parser
            // accepts, such as unquoted keys or values like {a:b}, which SimpleJSON reads as plain
            // tokens.
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            try
            {
                using (var doc = JsonDocument.Parse(aJSON, options))
                {
                    var kind = doc.RootElement.ValueKind;
                    if (kind != JsonValueKind.Object && kind != JsonValueKind.Array)
                    {
                        return null;
                    }
                    return FromElement(doc.RootElement);
                }
            }
            catch (JsonException e)
            {
                // SimpleJSON yields null for text without brackets and throws for broken JSON.
                if (aJSON.IndexOf('{') < 0 && aJSON.IndexOf('[') < 0)
                {
                    return null;
                }
                throw new Exception("JSON Parse: " + e.Message);
            }
        }

        internal static JSONNode FromElement(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var obj = new JSONClass();
                    foreach (var p in e.EnumerateObject())
                    {
                        obj.Add(p.Name, FromElement(p.Value));
                    }
                    return obj;
                case JsonValueKind.Array:
                    var arr = new JSONArray();
                    foreach (var item in e.EnumerateArray())
                    {
                        arr.Add(FromElement(item));
                    }
                    return arr;
                case JsonValueKind.String:
                    return new JSONData(e.GetString());
                default:
                    // numbers, true, false and null keep their raw text, as SimpleJSON does
                    return new JSONData(e.GetRawText(), true);
            }
        }

        internal static void WriteString(StringBuilder sb, string s)
        {
            sb.Append(JsonSerializer.Serialize(s ?? "", JSONData.WriteOptions));
        }
    }

    public class JSONData : JSONNode
    {
        internal static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions
        {
            Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        private string m_Data;
        private bool m_Raw;

        public JSONData(string aData)
        {
            m_Data = aData;
        }

        internal JSONData(string aData, bool raw)
        {
            m_Data = aData;
            m_Raw = raw;
        }

        public JSONData(float aData) : this(aData.ToString("R", CultureInfo.InvariantCulture), true)
        {
        }

        public JSONData(double aData) : this(aData.ToString("R", CultureInfo.InvariantCulture), true)
        {
        }

        public JSONData(bool aData) : this(aData ? "true" : "false", true)
        {
        }

        public JSONData(int aData) : this(aData.ToString(CultureInfo.InvariantCulture), true)
        {
        }

        public override string Value
        {
            get { return m_Data; }
        }

        internal override void Write(StringBuilder sb)
        {
            if (m_Raw)
            {
                sb.Append(m_Data);
            }
            else
            {
                WriteString(sb, m_Data);
            }
        }
    }

    public class JSONArray : JSONNode
    {
        private readonly List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                {
                    return new JSONLazyCreator(this);
                }
                return m_List[aIndex];
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                {
                    m_List.Add(value);
                }
                else
                {
                    m_List[aIndex] = value;
                }
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
            set { m_List.Add(value); }
        }

        public override int Count { get { return m_List.Count; } }

        public override void Add(string aKey, JSONNode aItem)
        {
            m_List.Add(aItem);
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('[');
            for (int i = 0; i < m_List.Count; i++)
            {
                if (i > 0)
                {
                    sb.Append(',');
                }
                WriteChild(sb, m_List[i]);
            }
            sb.Append(']');
        }

        internal static void WriteChild(StringBuilder sb, JSONNode n)
        {
            if (ReferenceEquals(n, null))
            {
                sb.Append("null");
            }
            else
            {
                n.Write(sb);
            }
        }
    }

    public class JSONClass : JSONNode
    {
        private readonly Dictionary<string, JSONNode> m_Dict = new Dictionary<string, JSONNode>();
        private readonly List<string> m_Order = new List<string>();

        public override JSONNode this[string aKey]
        {
            get
            {
                JSONNode n;
                if (aKey != null && m_Dict.TryGetValue(aKey, out n))
                {
                    return n;
                }
                return new JSONLazyCreator(this, aKey);
            }
            set { Add(aKey, value); }
        }

        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_Order.Count)
                {
                    return null;
                }
                return m_Dict[m_Order[aIndex]];
            }
            set
            {
                if (aIndex < 0 || aIndex >= m_Order.Count)
                {
                    return;
                }
                m_Dict[m_Order[aIndex]] = value;
            }
        }

        public override int Count { get { return m_Dict.Count; } }

        public override void Add(string aKey, JSONNode aItem)
        {
            if (string.IsNullOrEmpty(aKey))
            {
                aKey = Guid.NewGuid().ToString();
            }
            if (!m_Dict.ContainsKey(aKey))
            {
                m_Order.Add(aKey);
            }
            m_Dict[aKey] = aItem;
        }

        internal override void Write(StringBuilder sb)
        {
            sb.Append('{');
            bool first = true;
            foreach (var key in m_Order)
            {
                if (!first)
                {
                    sb.Append(',');
                }
                first = false;
                WriteString(sb, key);
                sb.Append(':');
                JSONArray.WriteChild(sb, m_Dict[key]);
            }
            sb.Append('}');
        }
    }

    // What an indexer returns for a missing entry: equals null, reads as empty, and creates the entry when written.
    internal class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private readonly string m_Key;

        public JSONLazyCreator(JSONNode aNode)
        {
            m_Node = aNode;
        }

        public JSONLazyCreator(JSONNode aNode, string aKey)
        {
            m_Node = aNode;
            m_Key = aKey;
        }

        private void Set(JSONNode aVal)
        {
            if (ReferenceEquals(m_Node, null))
            {
                return;
            }
            if (m_Key == null)
            {
                m_Node.Add(aVal);
            }
            else
            {
                m_Node.Add(m_Key, aVal);
            }
            m_Node = null;
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set
            {
                var tmp = new JSONArray();
                tmp.Add(value);
                Set(tmp);
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                var tmp = new JSONClass();
                tmp.Add(aKey, value);
                Set(tmp);
            }
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            var tmp = new JSONClass();
            tmp.Add(aKey, aItem);
            Set(tmp);
        }

        public override void Add(JSONNode aItem)
        {
            var tmp = new JSONArray();
            tmp.Add(aItem);
            Set(tmp);
        }

        public override string Value
        {
            get { return ""; }
        }

        public override int AsInt
        {
            get
            {
                Set(new JSONData(0));
                return 0;
            }
        }

        public override float AsFloat
        {
            get
            {
                Set(new JSONData(0.0f));
                return 0.0f;
            }
        }

        public override double AsDouble
        {
            get
            {
                Set(new JSONData(0.0));
                return 0.0;
            }
        }

        public override bool AsBool
        {
            get
            {
                Set(new JSONData(false));
                return false;
            }
        }

        public override JSONArray AsArray
        {
            get
            {
                var tmp = new JSONArray();
                Set(tmp);
                return tmp;
            }
        }

        public override JSONClass AsObject
        {
            get
            {
                var tmp = new JSONClass();
                Set(tmp);
                return tmp;
            }
        }

        internal override void Write(StringBuilder sb)
        {
        }
    }
}
