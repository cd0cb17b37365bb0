// Stand-in for SimpleJSON (outside package): a small JSON tree of objects, arrays and string values that writes itself as JSON text.
using System.Collections.Generic;
using System.Text;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        public virtual JSONNode this[string key] { get { return null; } set { } }
        public virtual JSONNode this[int index] { get { return null; } set { } }
        public virtual string Value { get { return string.Empty; } set { } }

        public override string ToString() { return ToString(string.Empty); }

        // The indent is the text put before each nested line; an empty indent writes everything on one line.
        public virtual string ToString(string indent)
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, indent ?? string.Empty, 0);
            return sb.ToString();
        }

        internal abstract void Write(StringBuilder sb, string indent, int depth);

        internal static void Write(JSONNode node, StringBuilder sb, string indent, int depth)
        {
            if (IsNull(node)) sb.Append("null");
            else node.Write(sb, indent, depth);
        }

        internal static void NewLine(StringBuilder sb, string indent, int depth)
        {
            if (indent.Length == 0) return;
            sb.Append('\n');
            for (int i = 0; i < depth; i++) sb.Append(indent);
        }

        internal static void Quote(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        // A missing child (a lazy node not yet assigned) counts as null.
        static bool IsNull(object o) { return o is null || o is JSONLazyCreator lazy && lazy.Created is null; }

        public static implicit operator JSONNode(string s) { return s == null ? null : new JSONData(s); }
        public static implicit operator string(JSONNode node) { return IsNull(node) ? null : node.Value; }

        public static bool operator ==(JSONNode a, object b)
        {
            if (IsNull(a) && IsNull(b)) return true;
            if (a is JSONLazyCreator la) a = la.Created;
            if (b is JSONLazyCreator lb) b = lb.Created;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(JSONNode a, object b) { return !(a == b); }
        public override bool Equals(object obj) { return this == obj; }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class JSONData : JSONNode
    {
        string value;
        public JSONData(string value) { this.value = value; }
        public override string Value { get { return value; } set { this.value = value; } }
        internal override void Write(StringBuilder sb, string indent, int depth) { Quote(sb, value ?? string.Empty); }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        // An index outside the array (such as -1) appends.
        public override JSONNode this[int index]
        {
            // An index outside the array gives null in this stub, whereas SimpleJSON gives a lazy
            // node there that only compares equal to null, so reading a member of the result
            // throws here where SimpleJSON would not.
            get { return index >= 0 && index < items.Count ? items[index] : null; }
            set
            {
                if (index >= 0 && index < items.Count) items[index] = value;
                else items.Add(value);
            }
        }

        internal override void Write(StringBuilder sb, string indent, int depth)
        {
            sb.Append('[');
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                NewLine(sb, indent, depth + 1);
                Write(items[i], sb, indent, depth + 1);
            }
            if (items.Count > 0) NewLine(sb, indent, depth);
            sb.Append(']');
        }
    }

    public class JSONClass : JSONNode
    {
        readonly List<string> keys = new List<string>();
        readonly Dictionary<string, JSONNode> values = new Dictionary<string, JSONNode>();

        // A missing key gives a node that equals null and adds itself here once something is assigned into it.
        public override JSONNode this[string key]
        {
            get { return values.TryGetValue(key, out JSONNode node) ? node : new JSONLazyCreator(this, key); }
            set
            {
                if (!values.ContainsKey(key)) keys.Add(key);
                values[key] = value;
            }
        }

        // By position; an index outside (such as -1) appends the value under a new key, its position.
        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < keys.Count ? values[keys[index]] : null; }
            set
            {
                if (index >= 0 && index < keys.Count) { values[keys[index]] = value; return; }
                int n = keys.Count;
                while (values.ContainsKey(n.ToString())) n++;
                this[n.ToString()] = value;
            }
        }

        internal override void Write(StringBuilder sb, string indent, int depth)
        {
            sb.Append('{');
            for (int i = 0; i < keys.Count; i++)
            {
                if (i > 0) sb.Append(',');
                NewLine(sb, indent, depth + 1);
                Quote(sb, keys[i]);
                sb.Append(indent.Length == 0 ? ":" : ": ");
                Write(values[keys[i]], sb, indent, depth + 1);
            }
            if (keys.Count > 0) NewLine(sb, indent, depth);
            sb.Append('}');
        }
    }

    // The node a missing key gives: it equals null until a child is assigned into it, which creates an object
    // (string key) or an array (int index) under that key in its parent.
    internal sealed class JSONLazyCreator : JSONNode
    {
        readonly JSONNode parent;
        readonly string key;
        internal JSONNode Created;

        internal JSONLazyCreator(JSONNode parent, string key) { this.parent = parent; this.key = key; }

        JSONNode Make(JSONNode node)
        {
            if (Created is null) { Created = node; parent[key] = node; }
            return Created;
        }

        public override JSONNode this[string childKey]
        {
            get { return Created is null ? new JSONLazyCreator(this, childKey) : Created[childKey]; }
            set { Make(new JSONClass())[childKey] = value; }
        }

        public override JSONNode this[int index]
        {
            get { return Created is null ? null : Created[index]; }
            set { Make(new JSONArray())[index] = value; }
        }

        public override string Value { get { return Created is null ? null : Created.Value; } }

        internal override void Write(StringBuilder sb, string indent, int depth) { Write(Created, sb, indent, depth); }
    }
}
