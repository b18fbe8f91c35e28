// Stands in for the Unity engine, which can't run here: it draws nothing, runs the scripts with plain
// box physics and prints what a player would see and hear. SceneManagement.cs holds the rest.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
}

public struct LayerMask
{
    public int value;
    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public enum ForceMode2D { Force, Impulse }

public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }

public class Object
{
    public string name;
    internal bool destroyed;
    public static implicit operator bool(Object o) => o is not null && !o.destroyed;
    /// <summary>
    /// Removes the object and its children at once, unlike Unity, which destroys at the end of the
    /// frame. Only a GameObject can be passed here, while Unity also destroys a component.
    /// </summary>
    public static void Destroy(Object o) => ((GameObject)o).Kill();
    public static void DontDestroyOnLoad(Object o) => ((GameObject)o).kept = true;
    public static T FindObjectOfType<T>() where T : Component => Engine.Active<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    public Transform transform;
    internal bool kept;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        components.Add(new T { gameObject = this, name = name });
        return (T)components[^1];
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
    /// <summary>
    /// A tag that is not defined gives null here, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.activeSelf && o.tag == tag);

    public void SetActive(bool value)
    {
        if (activeSelf != value) Console.WriteLine($"{name} {(value ? "shown" : "hidden")}");
        activeSelf = value;
    }

    internal void Kill()
    {
        Engine.objects.Remove(this);
        destroyed = true;
        components.ForEach(c => c.destroyed = true);
        transform.children.ForEach(c => c.gameObject.Kill());
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public bool CompareTag(string tag) => gameObject.tag == tag;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    public T GetComponentInChildren<T>() where T : Component => GetComponent<T>() ??
        transform.children.Select(c => c.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
}

public class Transform : Component
{
    public Transform parent;
    public Vector2 localPosition;
    /// <summary>
    /// Sums local offsets up the parent chain only, while Unity also applies each parent's rotation
    /// and scale.
    /// </summary>
    public Vector2 position => parent == null ? localPosition : parent.position + localPosition;
    internal List<Transform> children => Engine.objects.Select(o => o.transform).Where(t => t.parent == this).ToList();
}

public class MonoBehaviour : Component
{
    public void Invoke(string methodName, float time) =>
        Engine.invokes.Add((this, methodName, Engine.frame + (int)Math.Round(time / Engine.step)));

    // Lifecycle methods and Invoke targets are found by name.
    internal void Call(string method, params object[] args)
    {
        if (this) GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }
}

public class Animator : Component
{
    Dictionary<string, bool> values = new();
    public bool GetBool(string name) => values.GetValueOrDefault(name);
    /// <summary>
    /// The trigger stays true until overwritten, whereas Unity clears a trigger once a transition
    /// consumes it.
    /// </summary>
    public void SetTrigger(string name) { values[name] = true; Console.WriteLine($"{this.name}: {name}"); }

    public void SetBool(string name, bool value)
    {
        if (GetBool(name) != value) Console.WriteLine($"{this.name}: {name} = {value}");
        values[name] = value;
    }
}

public class AudioSource : Component
{
    public bool isPlaying;
    public void Play() { isPlaying = true; Console.WriteLine($"sound {name}"); }
    public void Stop() => isPlaying = false;
}

public class SpriteRenderer : Component { public bool flipX; }

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    /// <summary>
    /// The mode is ignored, so Force acts like Impulse, unlike Unity, which scales a Force by the
    /// time step.
    /// </summary>
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force; // mass 1, an impulse
}

public class Collider2D : Component // an axis-aligned box
{
    public Vector2 size = new Vector2(1f, 1f);
    public bool isTrigger;
    internal bool Overlaps(Collider2D other) => other != this && Touches(other.transform.position, other.size);

    internal bool Touches(Vector2 point, Vector2 box) => Math.Abs(point.x - transform.position.x) * 2 <= size.x + box.x &&
        Math.Abs(point.y - transform.position.y) * 2 <= size.y + box.y;
}

public static class Physics2D
{
    // The circle is taken as its bounding square.
    public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => Engine.Active<Collider2D>()
        .Find(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Touches(point, new Vector2(2 * radius, 2 * radius)));
}

public static class Input
{
    internal static string pressed;
    public static bool GetButtonDown(string buttonName) => buttonName == pressed;
    public static void Press(string buttonName) => pressed = buttonName; // down for the next frame
}

public static class PlayerPrefs // each key kept in a text file, KEY.pref, in the working folder
{
    public static int GetInt(string key) => File.Exists(key + ".pref") ? int.Parse(File.ReadAllText(key + ".pref")) : 0;
    public static void SetInt(string key, int value) => File.WriteAllText(key + ".pref", value.ToString());
    public static void DeleteAll() => Array.ForEach(Directory.GetFiles(".", "*.pref"), File.Delete);
}

public static class Engine // the frame loop
{
    public const float step = 0.02f;
    public static List<GameObject> objects = new();
    internal static List<(MonoBehaviour target, string method, int due)> invokes = new();
    internal static int frame;

    internal static List<T> Active<T>() where T : Component =>
        objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>().ToList();

    public static void Reset() => (objects, invokes) = (new(), new()); // empties the engine

    public static void Run(float seconds = step)
    {
        for (int n = Math.Max(1, (int)Math.Round(seconds / step)); n > 0; n--) Frame();
    }

    static void Frame()
    {
        frame++;
        if (SceneManager.pending is int index)
        {
            SceneManager.pending = null;
            objects.FindAll(o => !o.kept && o.transform.parent == null).ForEach(o => o.Kill());
            Console.WriteLine($"scene {SceneManager.active = index} {SceneManager.scenes[index].name}");
            int kept = objects.Count;
            SceneManager.scenes[index].make();
            var made = objects.Skip(kept).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            made.ForEach(b => b.Call("Awake"));
            made.ForEach(b => b.Call("Start"));
        }
        Active<MonoBehaviour>().ForEach(b => b.Call("FixedUpdate"));
        Physics();
        Active<MonoBehaviour>().ForEach(b => b.Call("Update"));
        Input.pressed = null;
        var due = invokes.FindAll(i => i.due <= frame);
        invokes.RemoveAll(due.Contains);
        due.ForEach(i => i.target.Call(i.method));
    }

    // Gravity; moves along x then y, each undone where it hits a solid; then newly touched triggers.
    static void Physics()
    {
        var colliders = Active<Collider2D>();
        foreach (var box in colliders.FindAll(c => c.GetComponent<Rigidbody2D>() != null))
        {
            var (body, t) = (box.GetComponent<Rigidbody2D>(), box.transform);
            List<Collider2D> Overlapped(bool trigger) => colliders.FindAll(c => c.isTrigger == trigger && box.Overlaps(c));
            var before = Overlapped(true);
            body.velocity.y -= 9.81f * step;
            var start = t.localPosition;
            t.localPosition = new Vector2(start.x + body.velocity.x * step, start.y);
            if (Overlapped(false).Any()) t.localPosition = start;
            var moved = t.localPosition;
            t.localPosition = new Vector2(moved.x, moved.y + body.velocity.y * step);
            if (Overlapped(false).Any()) (t.localPosition, body.velocity.y) = (moved, 0f);
            // Only the moving body's scripts get OnTriggerEnter2D, while Unity also sends it to
            // the trigger's object.
            foreach (var c in Overlapped(true).Except(before).Where(c => c))
                box.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => b.Call("OnTriggerEnter2D", c));
        }
    }
}
