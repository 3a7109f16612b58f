// Stand-in for the iTween tweening library: MoveTo, ValueTo and ColorTo with the keys the scripts
// pass (time, delay, easeType, ignoretimescale, position/x/y, isLocal, from/to, onupdate, a,
// oncomplete, oncompletetarget), run frame by frame from a component on the tweened object.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutQuad,
        easeInOutCubic,
    }

    string kind;
    Hashtable args;
    float elapsed;
    bool begun, local;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, "value", args);
    }

    public static void ColorTo(GameObject target, Hashtable args)
    {
        Launch(target, "color", args);
    }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        foreach (var old in target.components.OfType<iTween>().Where(t => t.kind == kind).ToList())
        {
            old.Stop();
        }
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
    }

    void Stop()
    {
        gameObject.components.Remove(this);
        destroyed = true;
    }

    float Get(string key, float defaultValue)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : defaultValue;
    }

    void Update()
    {
        elapsed += args.ContainsKey("ignoretimescale") && (bool)args["ignoretimescale"] ? Time.unscaledDeltaTime : Time.deltaTime;
        float delay = Get("delay", 0), time = Get("time", 1);
        if (elapsed < delay)
        {
            return;
        }
        if (!begun)
        {
            Begin();
        }
        float p = time <= 0 ? 1 : Math.Min(1, (elapsed - delay) / time);
        Apply(from + (to - from) * Ease(p));
        if (p >= 1)
        {
            Stop();
            if (args.ContainsKey("oncomplete"))
            {
                var target = args["oncompletetarget"] as GameObject ?? gameObject;
                target.SendMessage((string)args["oncomplete"]);
            }
        }
    }

    void Begin()
    {
        begun = true;
        local = args.ContainsKey("islocal") && (bool)args["islocal"];
        if (kind == "move")
        {
            from = local ? transform.localPosition : transform.position;
            to = args.ContainsKey("position") ? (Vector3)args["position"] : from;
            to = new Vector3(Get("x", to.x), Get("y", to.y), Get("z", to.z));
        }
        else if (kind == "value")
        {
            from = new Vector3(Get("from", 0), 0, 0);
            to = new Vector3(Get("to", 0), 0, 0);
        }
        else
        {
            // Only the alpha of this object's Renderer material is tweened here; iTween's ColorTo
            // also takes r, g, b and a whole color.
            from = new Vector3(GetComponent<Renderer>().material.color.a, 0, 0);
            to = new Vector3(Get("a", from.x), 0, 0);
        }
    }

    void Apply(Vector3 value)
    {
        if (kind == "move")
        {
            if (local)
            {
                transform.localPosition = value;
            }
            else
            {
                transform.position = value;
            }
        }
        else if (kind == "value")
        {
            var target = args["onupdatetarget"] as GameObject ?? gameObject;
            target.SendMessage((string)args["onupdate"], value.x);
        }
        else
        {
            var material = GetComponent<Renderer>().material;
            Color c = material.color;
            c.a = value.x;
            material.color = c;
        }
    }

    float Ease(float t)
    {
        // With no easetype key the tween runs linearly here, unlike iTween, whose default is
        // easeOutExpo.
        switch (args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear)
        {
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
            case EaseType.easeInOutCubic:
                return t < 0.5f ? 4 * t * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) * (2 - 2 * t) / 2;
            default:
                return t;
        }
    }
}
