// Stand-in for the Adjust SDK's bundled JSON node base, which the game's JSONArray extends, with a
// placeholder node for missing entries and a value node so an array can hold and print values.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace com.adjust.sdk
{
    public enum JSONNodeType : byte
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
    }

    public class JSONNode
    {
        public virtual JSONNode this[int aIndex] { get => null; set { } }
        public virtual JSONNode this[string aKey] { get => null; set { } }
        public virtual int Count => 0;
        public virtual string Value { get => ""; set { } }
        public virtual IEnumerable<JSONNode> Childs { get { yield break; } }

        public virtual void Add(string aKey, JSONNode aItem) { }
        public void Add(JSONNode aItem) => Add("", aItem);
        public virtual JSONNode Remove(int aIndex) => null;
        public virtual JSONNode Remove(JSONNode aNode) => aNode;

        public override string ToString() => "JSONNode";
        public virtual string ToString(string aPrefix) => ToString();
        public virtual void Serialize(BinaryWriter aWriter) { }

        public static implicit operator JSONNode(string s) => new JSONData(s);
        public static implicit operator JSONNode(int n) => new JSONData(n);
        public static implicit operator JSONNode(float n) => new JSONData(n);
        public static implicit operator JSONNode(bool b) => new JSONData(b);
        public static implicit operator string(JSONNode n) => n?.Value;

        /// <summary>A placeholder for a missing entry compares equal to null.</summary>
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b)) return true;
            // Here a lazy creator stops comparing equal to null once something has been written
            // into it, while SimpleJSON's lazy creator always compares equal to null.
            bool aNull = a is null || a is JSONLazyCreator { IsPlaceholder: true };
            bool bNull = b is null || b is JSONLazyCreator { IsPlaceholder: true };
            return aNull && bNull;
        }

        public static bool operator !=(JSONNode a, object b) => !(a == b);
        public override bool Equals(object obj) => ReferenceEquals(this, obj);
        public override int GetHashCode() => base.GetHashCode();
    }

    /// <summary>A string, number or boolean; prints as JSON.</summary>
    public class JSONData : JSONNode
    {
        private string data;
        private readonly JSONNodeType type;

        public JSONData(string aData) { data = aData; type = JSONNodeType.String; }
        public JSONData(float aData) { data = aData.ToString(CultureInfo.InvariantCulture); type = JSONNodeType.Number; }
        public JSONData(int aData) { data = aData.ToString(CultureInfo.InvariantCulture); type = JSONNodeType.Number; }
        public JSONData(bool aData) { data = aData ? "true" : "false"; type = JSONNodeType.Boolean; }

        public override string Value { get => data; set => data = value; }

        public override string ToString() => type == JSONNodeType.String ? Quote(data) : data;

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)type);
            aWriter.Write(data ?? "");
        }

        private static string Quote(string s)
        {
            var sb = new StringBuilder("\"");
            foreach (char c in s ?? "")
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }
    }

    /// <summary>Stands for a missing entry of a node. Writing into it makes it a list of the written
    /// values and adds it to that node.</summary>
    public class JSONLazyCreator : JSONNode
    {
        private readonly JSONNode parent;
        private readonly string key;
        private List<JSONNode> items;

        public JSONLazyCreator(JSONNode aNode) { parent = aNode; }
        public JSONLazyCreator(JSONNode aNode, string aKey) { parent = aNode; key = aKey; }

        /// <summary>True until something is written into it.</summary>
        internal bool IsPlaceholder => items == null;

        public override JSONNode this[int aIndex]
        {
            get => aIndex >= 0 && items != null && aIndex < items.Count ? items[aIndex] : new JSONLazyCreator(this);
            set => Add(null, value);
        }

        public override JSONNode this[string aKey] { get => new JSONLazyCreator(this, aKey); set => Add(aKey, value); }
        public override int Count => items?.Count ?? 0;

        public override IEnumerable<JSONNode> Childs => items ?? new List<JSONNode>();

        /// <summary>
        /// Here a write into a missing entry grows one list, which is added to the parent under the
        /// entry's key whichever indexer was used, and the indexer then reads back what was
        /// written. SimpleJSON's lazy creator instead builds a JSONClass for a keyed write or a
        /// JSONArray for an indexed one and puts that node in its place.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            if (items == null)
            {
                items = new List<JSONNode>();
                parent.Add(key, this);
            }
            items.Add(aItem);
        }

        public override string ToString() => items == null ? "" : "[ " + string.Join(", ", items) + " ]";
    }
}
