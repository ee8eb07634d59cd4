// The host's part: steps on the scene's objects and the printed screen.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Cleared by Start and set by Scenes.Load when a scene has no builder; Program stops taking
    /// steps once it is true.
    /// </summary>
    public static bool Ended;

    /// <summary>Loads a scene and runs its first 3 s.</summary>
    public static void Start(string scene)
    {
        Ended = false;
        // The loader must be set before LoadScene so that Scenes.Load builds the scene, and
        // Scenes.Load may set Ended again if the name is unknown.
        Engine.SceneLoader = Scenes.Load;
        Engine.LoadScene(scene);
        Engine.Run(3);
    }

    /// <summary>
    /// `Method` or `Method(arg)` on a component of "Main Camera"; `Object.Method(arg)` on the named
    /// object; `Object.member=value`; `press=Object`; `key=Escape`; `wait=N`. Then 3 s pass.
    /// </summary>
    public static void Do(string step)
    {
        // The prefix steps are checked first, so press=, key= and wait= never reach the member
        // branch. A step whose first '=' comes before any '(' sets a member, and anything else is
        // a call: Panel.enabled=false sets a member, while Send(a=b) is a call because its '='
        // follows the '('.
        int eq = step.IndexOf('=');
        int paren = step.IndexOf('(');
        string value = eq < 0 ? null : step.Substring(eq + 1);
        if (step.StartsWith("wait="))
        {
            Engine.Run(double.Parse(value, CultureInfo.InvariantCulture));
        }
        else if (step.StartsWith("press="))
        {
            Button button = Find(value).GetComponent<Button>() ?? throw new ArgumentException("no button on " + value);
            button.onClick.Invoke();
        }
        else if (step.StartsWith("key="))
        {
            Engine.Press(Enum.Parse<KeyCode>(value));
        }
        else if (eq > 0 && (paren < 0 || eq < paren))
        {
            // The last dot splits the object from the member, so Canvas.Panel.x=1 looks for an
            // object named Canvas.Panel and a member x.
            string target = step.Substring(0, eq);
            int dot = target.LastIndexOf('.');
            SetMember(Find(target.Substring(0, dot)), target.Substring(dot + 1), value);
        }
        else
        {
            string call = paren < 0 ? step : step.Substring(0, paren);
            // The argument is everything between the first '(' and the last character, which is
            // taken to be ')': Load(3) gives 3.
            string arg = paren < 0 ? null : step.Substring(paren + 1, step.Length - paren - 2);
            int dot = call.LastIndexOf('.');
            // Without a dot the call goes to Main Camera, where the scenes put their helper
            // components.
            Call(dot < 0 ? Find("Main Camera") : Find(call.Substring(0, dot)), call.Substring(dot + 1), arg);
        }
        // A wait step has already run its own time, so only the other steps add the 3 s.
        if (!step.StartsWith("wait="))
            Engine.Run(3);
    }

    /// <summary>The named object, an active one first.</summary>
    public static GameObject Find(string name) =>
        GameObject.Find(name) ?? Engine.Objects.FirstOrDefault(g => g.name == name)
        ?? throw new ArgumentException("no object named " + name);

    /// <summary>
    /// Takes the first component, in GetComponents order, that has a public method of that name.
    /// The method must take no parameter when arg is null, or one parameter when it is not; later
    /// components are not tried.
    /// </summary>
    static void Call(GameObject target, string method, string arg)
    {
        foreach (Component c in target.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null)
                continue;
            // The text argument is converted to the parameter's type with the invariant culture,
            // so 1.5 parses the same everywhere; a value that cannot be converted throws from
            // ChangeType, and nothing here catches it.
            object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            // An exception thrown inside the method is logged with its type and message instead of
            // ending the run, and the step still counts as done.
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
            return;
        }
        throw new ArgumentException("no method " + method + " on " + target.name);
    }

    /// <summary>
    /// Only public fields and properties are found. A field wins over a property of the same name,
    /// and only the first component that has either one is changed.
    /// </summary>
    static void SetMember(GameObject target, string member, string value)
    {
        foreach (Component c in target.GetComponents<Component>())
        {
            FieldInfo f = c.GetType().GetField(member);
            PropertyInfo p = c.GetType().GetProperty(member);
            Type type = f?.FieldType ?? p?.PropertyType;
            if (type == null)
                continue;
            // For a Nullable type the value is converted to the underlying type, since ChangeType
            // does not target Nullable<T>; a nullable int member gets "5" converted to int.
            object converted = Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
            if (f != null)
                f.SetValue(c, converted);
            else
                p.SetValue(c, converted);
            return;
        }
        throw new ArgumentException("no member " + member + " on " + target.name);
    }

    /// <summary>One line per object: name, inactive, position if moved, text, sprite, colour, grid columns, texture size, animator flags.</summary>
    public static string Screen()
    {
        var screen = new StringBuilder();
        // Lists objects in Engine.Objects order, inactive ones included, one line each, with only
        // the parts that differ from a plain object.
        foreach (GameObject go in Engine.Objects)
        {
            var line = new StringBuilder(go.name);
            if (!go.activeInHierarchy)
                line.Append(" [inactive]");
            Vector3 pos = go.transform.localPosition;
            // Panels parked at y = 2000 or 3000 show up here with their pos.
            if (pos.x != 0 || pos.y != 0 || pos.z != 0)
                line.Append(" pos=" + pos);
            Text text = go.GetComponent<Text>();
            // Newlines are escaped so that a multi-line text still keeps its object on one line.
            if (text != null && text.text != "")
                line.Append(" text=\"" + text.text.Replace("\n", "\\n") + "\"");
            Image image = go.GetComponent<Image>();
            if (image?.sprite != null)
                line.Append(" sprite=" + image.sprite.name);
            Graphic graphic = go.GetComponent<Graphic>();
            // A colour is printed unless its text form is (255, 255, 255, 255), so the transparent
            // filter images show theirs.
            if (graphic != null && graphic.color.ToString() != "(255, 255, 255, 255)")
                line.Append(" colour=" + graphic.color);
            GridLayoutGroup grid = go.GetComponent<GridLayoutGroup>();
            if (grid != null)
                line.Append(" columns=" + grid.constraintCount);
            if (go.GetComponent<RawImage>()?.texture is Texture2D texture)
                line.Append(" texture=" + texture.size + " bytes");
            Animator animator = go.GetComponent<Animator>();
            if (animator != null)
                line.Append(" animator{" + string.Join(", ", animator.Flags.Select(f => f.Key + "=" + f.Value)) + "}");
            screen.AppendLine(line.ToString());
        }
        return screen.ToString();
    }
}
