// 宿主的命令: click PATH, wait SECONDS, show [PATH], call Type.Method ARGS, call PATH Type.Method ARGS, call Type.field VALUE。
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Shell
{
    /// <summary>
    /// Splits on spaces, so no argument can contain a space. w[0] picks the command. Words other
    /// than the four handled here go to Screens.Command, and only a false result from it reports
    /// the command as unknown.
    /// </summary>
    public static void Run(string line)
    {
        string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        switch (w[0])
        {
            case "click":
                // 碰撞体关着的物体收不到点击, 如 NGUI
                GameObject target = Find(w[1]);
                Collider collider = target.GetComponent<Collider>();
                // An object with no Collider still gets OnClick; only a present but disabled one
                // blocks it, and the frame step below runs either way.
                if (collider == null || collider.enabled)
                    target.SendMessage("OnClick");
                // frameStep divided by itself rounds to 1, so this runs exactly one frame.
                Wait(Host.frameStep);
                break;
            case "wait":
                // The invariant culture makes '0.5' parse the same on every locale.
                Wait(float.Parse(w[1], CultureInfo.InvariantCulture));
                break;
            case "show":
                // With a path, prints that object's details; without one, lists labels and
                // textures under every root.
                Console.Write(w.Length > 1 ? Inspect(Find(w[1])) : Show());
                break;
            case "call":
                Call(w);
                Wait(Host.frameStep);
                break;
            default:
                if (!Screens.Command(w))
                    Console.WriteLine("unknown command: " + w[0]);
                break;
        }
    }

    /// <summary>
    /// Converts seconds into whole frames of Host.frameStep and runs them synchronously. With a
    /// step of 0.02, 1 second runs 50 frames. Anything under half a step, zero or negative, still
    /// runs one frame.
    /// </summary>
    public static void Wait(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / Host.frameStep));
        for (int i = 0; i < frames; i++)
            Host.RunFrame();
    }

    // 路径: 从根起的名字以 / 相连, 数字按序号选子物体
    public static GameObject Find(string path)
    {
        // Outer slashes are dropped, so '/UI/Panel/' and 'UI/Panel' are the same path.
        string[] parts = path.Trim('/').Split('/');
        Transform t = null;
        // There is no break, so when several roots share the first name the last one wins.
        foreach (GameObject root in Host.Roots)
            if (root.name == parts[0])
                t = root.transform;
        for (int i = 1; t != null && i < parts.Length; i++)
        {
            int index;
            // A numeric part is a child index, and one past the end stops the walk with null; any
            // other part goes to Transform.Find. Example: 'UI/0/Label' takes root UI, then its
            // first child, then that child's Label. A child whose name is all digits can only be
            // reached by index.
            t = int.TryParse(parts[i], out index) ? (index < t.childCount ? t.GetChild(index) : null) : t.Find(parts[i]);
        }
        // A missing root, a bad index and a missing child all give this same error, naming the
        // whole path.
        if (t == null)
            throw new ArgumentException("no object " + path);
        return t.gameObject;
    }

    /// <summary>
    /// Builds 'Root/Child/Leaf' recursively from the topmost parent down. Names with a space, a
    /// slash or only digits don't resolve back through Find.
    /// </summary>
    public static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    /// <summary>
    /// Gathers, for each root, every non-empty UILabel text with its line breaks shown as ' / ',
    /// and every UITexture that has a texture and alpha above zero. Each line is prefixed with its
    /// path.
    /// </summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Host.Roots)
        {
            foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>())
            {
                if (w is UILabel && ((UILabel)w).text.Length > 0)
                    sb.AppendLine(PathOf(w.transform) + ": " + ((UILabel)w).text.Replace("\n", " / "));
                if (w is UITexture && ((UITexture)w).mainTexture != null && ((UITexture)w).alpha > 0f)
                    sb.AppendLine(PathOf(w.transform) + ": [" + ((UITexture)w).mainTexture.name + "]");
            }
        }
        return sb.ToString();
    }

    // 像检视面板那样列出组件与公开的值
    public static string Inspect(GameObject go)
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine(PathOf(go.transform) + (go.activeInHierarchy ? "" : " (inactive)") + " layer " + go.layer);
        List<string> children = new List<string>();
        foreach (Transform child in go.transform)
            children.Add(child.name);
        if (children.Count > 0)
            sb.AppendLine("  children: " + string.Join(", ", children.ToArray()));
        // Transform prints its local position, rotation and scale and skips the field dump. Other
        // components print enabled if they are Behaviours, then their renderer materials, then
        // their public instance fields. Properties are never listed.
        foreach (Component c in go.GetComponents(typeof(Component)))
        {
            sb.AppendLine("  " + c.GetType().Name);
            if (c is Behaviour)
                sb.AppendLine("    enabled = " + ((Behaviour)c).enabled);
            if (c is Transform)
            {
                Transform t = (Transform)c;
                sb.AppendLine("    localPosition = " + t.localPosition + ", localEulerAngles = " + t.localEulerAngles + ", localScale = " + t.localScale);
                continue;
            }
            if (c is Renderer)
                foreach (Material m in ((Renderer)c).sharedMaterials)
                    sb.AppendLine("    material " + m.name + " = " + Text(m.mainTexture));
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                sb.AppendLine("    " + f.Name + " = " + Text(f.GetValue(c)));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Formats a value for display. Floats keep up to three decimals, so 1.5f gives '1.5' and
    /// 0.12345f gives '0.123'. Arrays and lists are formatted item by item inside brackets, Unity
    /// objects by name, and anything else by ToString.
    /// </summary>
    public static string Text(object v)
    {
        // The cast makes this use Unity's overloaded ==, so a destroyed object, which is not a C#
        // null, also prints as null.
        if (v == null || (v is UnityEngine.Object && (UnityEngine.Object)v == null))
            return "null";
        if (v is float)
            return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
        if (v is Array || v is System.Collections.IList)
        {
            List<string> items = new List<string>();
            foreach (object o in (System.Collections.IEnumerable)v)
                items.Add(Text(o));
            return "[" + string.Join(", ", items.ToArray()) + "]";
        }
        if (v is UnityEngine.Object)
            return ((UnityEngine.Object)v).name;
        return v.ToString();
    }

    /// <summary>
    /// Returns the first match in assembly load order. Assembly.GetType needs the full name, e.g.
    /// 'Logic.Property' rather than 'Property'.
    /// </summary>
    public static Type FindType(string name)
    {
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
            Type t = a.GetType(name);
            if (t != null)
                return t;
        }
        throw new ArgumentException("no type " + name);
    }

    /// <summary>
    /// Three forms: 'call Type.member args' calls a static method or sets a static field, 'call
    /// PATH Type.member args' calls an instance method on that component of the object, and 'call
    /// Type.field VALUE' sets a static field.
    /// </summary>
    private static void Call(string[] w)
    {
        int at = 1;
        object target = null;
        // The first word is read as a path when it has a slash, or when the next word has an inner
        // dot and is not a number. So 'call Type.F 1.5' stays static, while a non-numeric second
        // word with a dot always switches to the path form.
        if (w[1].IndexOf('/') >= 0 || (w.Length > 2 && w[2].IndexOf('.') > 0 && !IsNumber(w[2])))
        {
            GameObject go = Find(w[1]);
            at = 2;
            // Everything before the last dot is the type name, so 'Logic.Char.GetRid' resolves the
            // type 'Logic.Char'.
            string typeName = w[2].Substring(0, w[2].LastIndexOf('.'));
            target = go.GetComponent(FindType(typeName));
            if (target == null)
                throw new ArgumentException(typeName + " not on " + w[1]);
        }
        int dot = w[at].LastIndexOf('.');
        Type type = FindType(w[at].Substring(0, dot));
        string member = w[at].Substring(dot + 1);
        string[] args = new string[w.Length - at - 1];
        Array.Copy(w, at + 1, args, 0, args.Length);
        // A public static field of that name wins, even in the path form. It is set from the first
        // argument and no method is looked up.
        FieldInfo field = type.GetField(member, BindingFlags.Static | BindingFlags.Public);
        if (field != null)
        {
            field.SetValue(null, Convert(args[0], field.FieldType));
            return;
        }
        // Without a target only static methods are searched, with one only instance methods.
        BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
        foreach (MethodInfo m in type.GetMethods(flags))
        {
            ParameterInfo[] ps = m.GetParameters();
            // A method fits when it has at least as many parameters as given arguments and the
            // first parameter beyond them is optional. Example: Play(string, float, float speed =
            // 1f) accepts two arguments but not one. The first fit in GetMethods order is called.
            if (m.Name != member || ps.Length < args.Length || (ps.Length > args.Length && !ps[args.Length].IsOptional))
                continue;
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                values[i] = i < args.Length ? Convert(args[i], ps[i].ParameterType) : ps[i].DefaultValue;
            object r = m.Invoke(target, values);
            // Void methods print nothing; other results print as '= ' followed by Text.
            if (m.ReturnType != typeof(void))
                Console.WriteLine("= " + Text(r));
            return;
        }
        throw new ArgumentException("no method " + w[at]);
    }

    private static bool IsNumber(string s)
    {
        double d;
        return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d);
    }

    /// <summary>
    /// Parses int, float and bool invariantly. GameObject, Transform and component parameters are
    /// found by path, and enums by name. For an object parameter, '3' becomes int 3 while '3.5' or
    /// '1e3' becomes a float. Anything else stays a string.
    /// </summary>
    private static object Convert(string s, Type type)
    {
        if (type == typeof(int))
            return int.Parse(s, CultureInfo.InvariantCulture);
        if (type == typeof(float))
            return float.Parse(s, CultureInfo.InvariantCulture);
        if (type == typeof(bool))
            return bool.Parse(s);
        if (type == typeof(GameObject) || type == typeof(UnityEngine.Object))
            return Find(s);
        if (type == typeof(Transform))
            return Find(s).transform;
        if (typeof(Component).IsAssignableFrom(type))
            return Find(s).GetComponent(type);
        if (type.IsEnum)
            return Enum.Parse(type, s);
        int i;
        if (type == typeof(object) && IsNumber(s))
            return int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? (object)i : float.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
        return s;
    }
}
