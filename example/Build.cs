// The host's helpers for building scenes in code: plain objects, blank sprites and clips, and the
// serialized fields that the engine would set from the scene file.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Any parent given gets the object with worldPositionStays false, so the x and y set next are
/// local to that parent and not carried over from world space.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        // An object built inactive still gets its name, parent and position first, so it keeps
        // them when the game later activates it.
        if (!active) go.SetActive(false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component =>
        Obj(name, parent, x, y).AddComponent<T>();

    public static Text Label(string name, Transform parent, string text = "", float alpha = 1)
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        // Only alpha varies and the colour stays white; with alpha 0 the screen command skips the
        // label, because it lists text only when its alpha is above 0.01.
        t.color = new Color(1, 1, 1, alpha);
        return t;
    }

    /// <summary>
    /// A blank sprite carries nothing but its name, which is what the state command prints for the
    /// car.
    /// </summary>
    public static Sprite Blank(string name) => new Sprite(name);
    public static Sprite[] Blanks(string name, int count) => Fill(count, i => Blank(name + i));

    /// <summary>
    /// Calls make once for each index from 0 to count - 1; for example, Blanks("Car", 3) gives
    /// sprites named Car0, Car1 and Car2, and a count of 0 gives an empty array.
    /// </summary>
    public static T[] Fill<T>(int count, System.Func<int, T> make)
    {
        var items = new T[count];
        for (int i = 0; i < count; i++) items[i] = make(i);
        return items;
    }

    public static SpriteRenderer Sprite(GameObject go, string sprite, float alpha = 1)
    {
        var r = go.AddComponent<SpriteRenderer>();
        r.sprite = Blank(sprite);
        r.color = new Color(1, 1, 1, alpha);
        return r;
    }

    public static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
    {
        var b = go.AddComponent<BoxCollider2D>();
        // The size is given before any scale; a collider on a transform scaled by 0.5 covers half
        // of it in world units.
        b.size = new Vector2(w, h);
        b.isTrigger = trigger;
        return b;
    }

    /// <summary>Sets a private [SerializeField] field, as the scene file would.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
