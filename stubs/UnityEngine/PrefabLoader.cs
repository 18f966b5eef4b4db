// Stand-in for Unity's prefab asset loading (internal): reads the plain prefab format of DESIGN.md into an inactive template.
//
// Format: one object a line, two spaces of indent per level, `Name` or `Name: Type, Type(field=value, other=value)`.
// Values: numbers, true/false, text (optionally "quoted"), `/path/in/prefab` (reference to the object or, by the field's type,
// a component on it), `null`, `[a, b, c]` for arrays/lists, `1 2 3` or `(1, 2, 3)` for vectors/colours/rects,
// `#RRGGBB[AA]` or a colour name for colours, enum names (`A|B` for flags), any other text for an asset field = Resources.Load.
// Pseudo components: `GameObject(active=false, layer=UI, tag=Player)` sets the object itself; `Transform(localPosition=1 2 0)`
// and `RectTransform(...)` set its transform. Lines starting with # or // are comments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class PrefabLoader
    {
        const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        sealed class Node
        {
            public string Name;
            public int Indent;
            public int Line;
            public List<CompSpec> Comps = new List<CompSpec>();
            public List<Node> Children = new List<Node>();
            public GameObject Go;
        }

        sealed class CompSpec
        {
            public string TypeName;
            public List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();
            public object Target;
        }

        sealed class Context
        {
            public string Source;
            public GameObject Root;
            public int Line;
        }

        internal static GameObject Load(string file, string defaultRootName, Action<GameObject> register)
        {
            return Parse(File.ReadAllText(file), defaultRootName, Path.GetFileName(file), register);
        }

        internal static GameObject Parse(string text, string defaultRootName, string source, Action<GameObject> register)
        {
            List<Node> top = new List<Node>();
            List<Node> stack = new List<Node>();
            string[] lines = text.Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string raw = lines[i];
                string trimmed = raw.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("#") || trimmed.StartsWith("//")) continue;
                int indent = 0;
                foreach (char c in raw)
                {
                    if (c == ' ') indent++;
                    else if (c == '\t') indent += 2;
                    else break;
                }
                Node node;
                try { node = ParseLine(trimmed); }
                catch (Exception e)
                {
                    Debug.LogWarning("Prefab " + source + ":" + (i + 1) + ": " + e.Message);
                    continue;
                }
                node.Indent = indent;
                node.Line = i + 1;
                while (stack.Count > 0 && stack[stack.Count - 1].Indent >= indent) stack.RemoveAt(stack.Count - 1);
                if (stack.Count == 0) top.Add(node);
                else stack[stack.Count - 1].Children.Add(node);
                stack.Add(node);
            }

            Node rootNode;
            if (top.Count == 1) rootNode = top[0];
            else
            {
                rootNode = new Node { Name = defaultRootName, Line = 0 };
                rootNode.Children.AddRange(top);
            }

            Context ctx = new Context { Source = source };
            GameObject root = Build(rootNode, null, ctx);
            ctx.Root = root;
            if (register != null) register(root);
            ApplyFields(rootNode, ctx);
            return root;
        }

        // ---- line parsing -----------------------------------------------------------------------
        static Node ParseLine(string s)
        {
            Node n = new Node();
            int i = 0;
            string name;
            if (s.StartsWith("\""))
            {
                name = ReadQuoted(s, ref i);
                while (i < s.Length && s[i] == ' ') i++;
            }
            else
            {
                int colon = s.IndexOf(':');
                name = (colon < 0 ? s : s.Substring(0, colon)).Trim();
                i = colon < 0 ? s.Length : colon;
            }
            n.Name = name;
            if (i < s.Length && s[i] == ':')
            {
                string rest = s.Substring(i + 1).Trim();
                foreach (string part in SplitTop(rest, ','))
                {
                    string p = part.Trim();
                    if (p.Length == 0) continue;
                    CompSpec spec = new CompSpec();
                    int paren = p.IndexOf('(');
                    if (paren < 0) spec.TypeName = p;
                    else
                    {
                        if (!p.EndsWith(")")) throw new FormatException("missing ')' in '" + p + "'");
                        spec.TypeName = p.Substring(0, paren).Trim();
                        string args = p.Substring(paren + 1, p.Length - paren - 2);
                        foreach (string a in SplitTop(args, ','))
                        {
                            if (a.Trim().Length == 0) continue;
                            int eq = a.IndexOf('=');
                            if (eq < 0) throw new FormatException("expected field=value in '" + a.Trim() + "'");
                            spec.Fields.Add(new KeyValuePair<string, string>(a.Substring(0, eq).Trim(), a.Substring(eq + 1).Trim()));
                        }
                    }
                    n.Comps.Add(spec);
                }
            }
            return n;
        }

        static string ReadQuoted(string s, ref int i)
        {
            StringBuilder sb = new StringBuilder();
            i++;
            while (i < s.Length && s[i] != '"')
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    char c = s[i];
                    sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c);
                }
                else sb.Append(s[i]);
                i++;
            }
            i++;
            return sb.ToString();
        }

        // Splits at `sep` outside quotes, (), [].
        static List<string> SplitTop(string s, char sep)
        {
            List<string> parts = new List<string>();
            int depth = 0;
            bool quoted = false;
            StringBuilder cur = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted)
                {
                    cur.Append(c);
                    if (c == '\\' && i + 1 < s.Length) { cur.Append(s[++i]); continue; }
                    if (c == '"') quoted = false;
                    continue;
                }
                if (c == '"') { quoted = true; cur.Append(c); continue; }
                if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                if (c == sep && depth == 0) { parts.Add(cur.ToString()); cur.Clear(); continue; }
                cur.Append(c);
            }
            parts.Add(cur.ToString());
            return parts;
        }

        // ---- building ---------------------------------------------------------------------------
        static GameObject Build(Node node, GameObject parent, Context ctx)
        {
            GameObject go = new GameObject(node.Name, true);
            node.Go = go;
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent.m_Transform;
                parent.m_Transform.m_Children.Add(go.m_Transform);
            }
            foreach (CompSpec spec in node.Comps)
            {
                switch (spec.TypeName)
                {
                    case "GameObject": spec.Target = go; break;
                    case "Transform": spec.Target = go.m_Transform; break;
                    case "RectTransform": spec.Target = Engine.ConvertToRectTransform(go); break;
                    default:
                        Type t = Engine.FindTypeByName(spec.TypeName);
                        if (t == null || !typeof(Component).IsAssignableFrom(t))
                        {
                            Debug.LogWarning("Prefab " + ctx.Source + ":" + node.Line + ": unknown component type '" + spec.TypeName + "'");
                            break;
                        }
                        Component c = go.GetComponent(t);
                        if (c == null || c.GetType() != t) c = go.AddComponent(t);
                        spec.Target = c;
                        break;
                }
            }
            foreach (Node child in node.Children) Build(child, go, ctx);
            return go;
        }

        static void ApplyFields(Node node, Context ctx)
        {
            ctx.Line = node.Line;
            foreach (CompSpec spec in node.Comps)
            {
                if (spec.Target == null) continue;
                foreach (KeyValuePair<string, string> kv in spec.Fields)
                {
                    try
                    {
                        if (spec.Target is GameObject go) ApplyGameObjectField(go, kv.Key, kv.Value, ctx);
                        else SetMember(spec.Target, kv.Key, kv.Value, ctx);
                    }
                    catch (Exception e)
                    {
                        Exception inner = e is TargetInvocationException tie && tie.InnerException != null ? tie.InnerException : e;
                        Debug.LogWarning("Prefab " + ctx.Source + ":" + node.Line + ": " + spec.TypeName + "." + kv.Key + ": " + inner.Message);
                    }
                }
            }
            foreach (Node child in node.Children) ApplyFields(child, ctx);
        }

        static void ApplyGameObjectField(GameObject go, string key, string raw, Context ctx)
        {
            string v = Unquote(raw.Trim());
            switch (key)
            {
                case "active":
                case "activeSelf": go.m_ActiveSelf = ParseBool(v); break;
                case "layer":
                    int layer;
                    go.layer = int.TryParse(v, NumberStyles.Integer, Inv, out layer) ? layer : LayerMask.NameToLayer(v);
                    break;
                case "tag": go.tag = v; break;
                case "name": go.name = v; break;
                case "isStatic": go.isStatic = ParseBool(v); break;
                default: throw new MissingMemberException("GameObject has no settable '" + key + "'");
            }
        }

        static void SetMember(object target, string key, string raw, Context ctx)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(key, DeclaredInstance);
                if (f != null && !f.IsLiteral)
                {
                    f.SetValue(target, Convert(raw, f.FieldType, ctx));
                    Remember(target, key);
                    return;
                }
                PropertyInfo p = t.GetProperty(key, DeclaredInstance);
                if (p != null && p.GetIndexParameters().Length == 0)
                {
                    MethodInfo setter = p.GetSetMethod(true);
                    if (setter == null)
                    {
                        // auto-property without setter: write its backing field
                        FieldInfo bf = t.GetField("<" + key + ">k__BackingField", DeclaredInstance);
                        if (bf == null) throw new MissingMemberException(target.GetType().Name + "." + key + " is read-only");
                        bf.SetValue(target, Convert(raw, p.PropertyType, ctx));
                    }
                    else setter.Invoke(target, new[] { Convert(raw, p.PropertyType, ctx) });
                    Remember(target, key);
                    return;
                }
            }
            throw new MissingMemberException(target.GetType().Name + " has no field or property '" + key + "'");
        }

        static void Remember(object target, string key)
        {
            if (!(target is Component c) || c is Transform) return;
            if (c.m_PrefabMembers == null) c.m_PrefabMembers = new List<string>();
            if (!c.m_PrefabMembers.Contains(key)) c.m_PrefabMembers.Add(key);
        }

        // ---- values -----------------------------------------------------------------------------
        static string Unquote(string s)
        {
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
            {
                int i = 0;
                return ReadQuoted(s, ref i);
            }
            return s;
        }

        static bool ParseBool(string s)
        {
            switch (s.Trim().ToLowerInvariant())
            {
                case "true": case "1": case "yes": case "on": return true;
                case "false": case "0": case "no": case "off": case "": return false;
                default: throw new FormatException("not a boolean: '" + s + "'");
            }
        }

        static float[] Numbers(string s)
        {
            s = s.Trim().TrimStart('(').TrimEnd(')');
            string[] parts = s.Split(new[] { ',', ' ', '\t', ';' }, StringSplitOptions.RemoveEmptyEntries);
            float[] r = new float[parts.Length];
            for (int i = 0; i < parts.Length; i++) r[i] = float.Parse(parts[i].TrimEnd('f', 'F'), NumberStyles.Float, Inv);
            return r;
        }

        static float N(float[] a, int i, float fallback) { return i < a.Length ? a[i] : fallback; }

        static List<string> ListElements(string s)
        {
            s = s.Trim();
            if (!(s.StartsWith("[") && s.EndsWith("]"))) return new List<string> { s };
            string inner = s.Substring(1, s.Length - 2).Trim();
            List<string> r = new List<string>();
            if (inner.Length == 0) return r;
            List<string> parts = SplitTop(inner, ',');
            if (parts.Count == 1)
            {
                // no commas: split at spaces outside quotes and parentheses
                parts = new List<string>();
                StringBuilder cur = new StringBuilder();
                bool quoted = false;
                int depth = 0;
                foreach (char c in inner)
                {
                    if (c == '"') quoted = !quoted;
                    if (!quoted && c == '(') depth++;
                    if (!quoted && c == ')') depth--;
                    if (!quoted && depth == 0 && char.IsWhiteSpace(c)) { if (cur.Length > 0) parts.Add(cur.ToString()); cur.Clear(); continue; }
                    cur.Append(c);
                }
                if (cur.Length > 0) parts.Add(cur.ToString());
            }
            foreach (string p in parts) if (p.Trim().Length > 0) r.Add(p.Trim());
            return r;
        }

        static object Convert(string raw, Type type, Context ctx)
        {
            string s = raw.Trim();
            bool quoted = s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"';
            if (!quoted && s == "null" && (!type.IsValueType || Nullable.GetUnderlyingType(type) != null)) return null;
            Type under = Nullable.GetUnderlyingType(type);
            if (under != null) type = under;
            string v = Unquote(s);

            if (type == typeof(string) || type == typeof(object)) return v;
            if (type == typeof(bool)) return ParseBool(v);
            if (type.IsEnum)
            {
                long acc = 0;
                foreach (string part in v.Split(new[] { '|', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
                    acc |= System.Convert.ToInt64(Enum.Parse(type, part.Trim(), true), Inv);
                return Enum.ToObject(type, acc);
            }
            if (type == typeof(char)) return v.Length > 0 ? v[0] : '\0';
            if (type.IsPrimitive || type == typeof(decimal))
            {
                string num = v.TrimEnd('f', 'F');
                try { return System.Convert.ChangeType(num, type, Inv); }
                catch (FormatException) { return System.Convert.ChangeType(double.Parse(num, NumberStyles.Float, Inv), type, Inv); }
            }
            if (type == typeof(Vector2)) { float[] a = Numbers(v); return new Vector2(N(a, 0, 0), N(a, 1, 0)); }
            if (type == typeof(Vector3)) { float[] a = Numbers(v); return new Vector3(N(a, 0, 0), N(a, 1, 0), N(a, 2, 0)); }
            if (type == typeof(Vector4)) { float[] a = Numbers(v); return new Vector4(N(a, 0, 0), N(a, 1, 0), N(a, 2, 0), N(a, 3, 0)); }
            if (type == typeof(Quaternion))
            {
                float[] a = Numbers(v);
                return a.Length >= 4 ? new Quaternion(a[0], a[1], a[2], a[3]) : Quaternion.Euler(N(a, 0, 0), N(a, 1, 0), N(a, 2, 0));
            }
            if (type == typeof(Rect)) { float[] a = Numbers(v); return new Rect(N(a, 0, 0), N(a, 1, 0), N(a, 2, 0), N(a, 3, 0)); }
            if (type == typeof(Bounds)) { float[] a = Numbers(v); return new Bounds(new Vector3(N(a, 0, 0), N(a, 1, 0), N(a, 2, 0)), new Vector3(N(a, 3, 0), N(a, 4, 0), N(a, 5, 0))); }
            if (type == typeof(Color)) return ParseColor(v);
            if (type == typeof(Color32)) return (Color32)ParseColor(v);
            if (type == typeof(LayerMask))
            {
                int mask;
                if (int.TryParse(v, NumberStyles.Integer, Inv, out mask)) return (LayerMask)mask;
                return (LayerMask)LayerMask.GetMask(v.Split(new[] { '|', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries));
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (!quoted && v.StartsWith("/")) return Reference(v, type, ctx);
                Object asset = Resources.Load(v, type);
                return asset;
            }
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                List<string> els = ListElements(s);
                Array arr = Array.CreateInstance(et, els.Count);
                for (int i = 0; i < els.Count; i++) arr.SetValue(Convert(els[i], et, ctx), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (string e in ListElements(s)) list.Add(Convert(e, et, ctx));
                return list;
            }
            TypeConverter conv = TypeDescriptor.GetConverter(type);
            if (conv != null && conv.CanConvertFrom(typeof(string))) return conv.ConvertFromString(null, Inv, v);
            throw new NotSupportedException("cannot set a value of type " + type.Name + " from text");
        }

        static Color ParseColor(string v)
        {
            v = v.Trim();
            if (v.StartsWith("#"))
            {
                string hex = v.Substring(1);
                byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
                byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
                byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
                byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
                return new Color32(r, g, b, a);
            }
            if (v.Length > 0 && char.IsLetter(v[0]))
            {
                PropertyInfo p = typeof(Color).GetProperty(v.ToLowerInvariant(), BindingFlags.Public | BindingFlags.Static);
                if (p != null && p.PropertyType == typeof(Color)) return (Color)p.GetValue(null);
                throw new FormatException("unknown colour '" + v + "'");
            }
            float[] n = Numbers(v);
            bool bytes = false;
            foreach (float f in n) if (f > 1f) bytes = true;
            float k = bytes ? 1f / 255f : 1f;
            return new Color(N(n, 0, 0) * k, N(n, 1, 0) * k, N(n, 2, 0) * k, n.Length >= 4 ? n[3] * k : 1f);
        }

        static object Reference(string path, Type type, Context ctx)
        {
            GameObject go = Find(ctx.Root, path);
            if (go == null) throw new ArgumentException("no object at '" + path + "' in this prefab");
            if (type == typeof(GameObject) || type == typeof(Object)) return go;
            if (type == typeof(Transform)) return go.m_Transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                Component c = go.GetComponent(type);
                if (c == null) throw new ArgumentException("object '" + path + "' has no " + type.Name);
                return c;
            }
            throw new ArgumentException("a path cannot give a " + type.Name);
        }

        static GameObject Find(GameObject root, string path)
        {
            string[] parts = path.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return root;
            Transform t = root.m_Transform.Find(string.Join("/", parts));
            if (t != null) return t.m_GameObject;
            if (parts[0] == root.name)
            {
                if (parts.Length == 1) return root;
                t = root.m_Transform.Find(string.Join("/", parts, 1, parts.Length - 1));
                if (t != null) return t.m_GameObject;
            }
            return null;
        }
    }
}
