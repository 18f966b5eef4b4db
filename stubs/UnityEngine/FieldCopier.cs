// Stand-in for Unity's serializer as used by Instantiate (internal): copies component fields, remapping references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class FieldCopier
    {
        const BindingFlags DeclaredInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        sealed class Plan
        {
            public List<FieldInfo> EngineFields = new List<FieldInfo>();
            public List<FieldInfo> ScriptFields = new List<FieldInfo>();
        }

        static readonly Dictionary<Type, Plan> s_Plans = new Dictionary<Type, Plan>();

        // Engine bookkeeping never copied.
        static readonly HashSet<Type> s_SkipDeclaring = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(RectTransform)
        };

        static Plan PlanFor(Type type)
        {
            lock (s_Plans)
            {
                Plan p;
                if (s_Plans.TryGetValue(type, out p)) return p;
                p = new Plan();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                {
                    if (s_SkipDeclaring.Contains(t)) continue;
                    bool engine = t.Assembly == Engine.StubsAssembly;
                    foreach (FieldInfo f in t.GetFields(DeclaredInstance))
                    {
                        if (f.IsLiteral || f.IsInitOnly) continue;
                        if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        if (engine)
                        {
                            if (IsEngineCopyable(f.FieldType)) p.EngineFields.Add(f);
                        }
                        else
                        {
                            if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                            if (!IsSerializable(f.FieldType, 0)) continue;
                            p.ScriptFields.Add(f);
                        }
                    }
                }
                s_Plans[type] = p;
                return p;
            }
        }

        // Engine components keep their plain state: values, strings, object references, arrays and lists.
        static bool IsEngineCopyable(Type t)
        {
            if (t.IsValueType || t == typeof(string) || t.IsEnum) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return true;
            if (t.IsClass && t.Assembly == Engine.StubsAssembly && t.IsDefined(typeof(SerializableAttribute), false)) return true;
            return false;
        }

        // Unity's rules for what a script field may serialize.
        internal static bool IsSerializable(Type t, int depth)
        {
            if (depth > 7) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == Engine.StubsAssembly) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType(), depth + 1);
            if (t.IsGenericType)
            {
                if (t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    Type e = t.GetGenericArguments()[0];
                    return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(e, depth + 1);
                }
                return false;
            }
            if (t.IsAbstract || t.IsInterface) return false;
            if (t.IsDefined(typeof(SerializableAttribute), false)) return true;
            return false;
        }

        internal static void Copy(Component src, Component dst, Dictionary<Object, Object> map)
        {
            Plan p = PlanFor(src.GetType());
            foreach (FieldInfo f in p.EngineFields)
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            foreach (FieldInfo f in p.ScriptFields)
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            if (src.m_PrefabMembers != null)
                foreach (string member in src.m_PrefabMembers)
                    CopyMember(src, dst, member, map);
        }

        static void CopyMember(object src, object dst, string member, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, DeclaredInstance);
                if (f != null && !f.IsLiteral)
                {
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                    return;
                }
                PropertyInfo pi = t.GetProperty(member, DeclaredInstance);
                if (pi != null && pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0)
                {
                    pi.SetValue(dst, CopyValue(pi.GetValue(src), map, 0));
                    return;
                }
            }
        }

        internal static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null) return null;
            if (value is Object o)
            {
                Object mapped;
                if (map != null && map.TryGetValue(o, out mapped)) return mapped;
                return o;
            }
            Type t = value.GetType();
            if (t.IsValueType || value is string) return value;
            if (depth > 7) return value;
            if (value is Array arr)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)value) list.Add(CopyValue(e, map, depth + 1));
                return list;
            }
            if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                object copy;
                try { copy = Activator.CreateInstance(t, true); }
                catch (Exception) { return value; }
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(DeclaredInstance))
                    {
                        if (f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                        f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
                    }
                return copy;
            }
            return value;
        }
    }
}
