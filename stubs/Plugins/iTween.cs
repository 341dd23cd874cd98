// Stand-in for the iTween plug-in (global class iTween): hash-driven tweens of position, scale,
// rotation and plain values, run by a per-tween component on the target over game time.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart, easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, linear, spring, easeInBounce, easeOutBounce,
        easeInOutBounce, easeInBack, easeOutBack, easeInOutBack, easeInElastic, easeOutElastic,
        easeInOutElastic, punch
    }

    enum Kind { MoveTo, MoveBy, ScaleTo, RotateTo, Value, ShakePosition, ShakeRotation, PunchRotation }

    // Runtime state of this tween; none of it is copied when the object is cloned.
    [NonSerialized] Kind kind;
    [NonSerialized] Dictionary<string, object> args;
    [NonSerialized] bool started;
    [NonSerialized] bool running;
    [NonSerialized] float delayLeft;
    [NonSerialized] float duration;
    [NonSerialized] float elapsed;
    [NonSerialized] bool isLocal;
    [NonSerialized] bool realTime;
    [NonSerialized] EaseType ease;
    [NonSerialized] Vector3 startVec;
    [NonSerialized] Vector3 endVec;
    [NonSerialized] Quaternion startRot;
    [NonSerialized] Quaternion endRot;
    [NonSerialized] float fromValue;
    [NonSerialized] float toValue;

    /// <summary>The tween's "name" argument, if any.</summary>
    [NonSerialized] public string tweenName;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween: Hash requires an even number of arguments!");
            return null;
        }
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
    public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateTo); }
    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakePosition); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeRotation); }
    public static void PunchRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.PunchRotation); }

    static void Launch(GameObject target, Hashtable table, Kind kind)
    {
        if (target == null)
        {
            Debug.LogError("iTween: target GameObject is null");
            return;
        }
        Dictionary<string, object> args = new Dictionary<string, object>();
        if (table != null)
        {
            foreach (DictionaryEntry e in table)
            {
                args[e.Key.ToString().ToLowerInvariant()] = e.Value;
            }
        }
        if (kind == Kind.Value && !args.ContainsKey("onupdate"))
        {
            Debug.LogError("iTween: ValueTo needs an \"onupdate\" callback");
            return;
        }

        // A new tween of the same kind replaces a running one on the same object (value tweens
        // run side by side).
        if (kind != Kind.Value)
        {
            foreach (iTween other in target.GetComponents<iTween>())
            {
                if (other.running && other.kind == kind)
                {
                    // A cut-off shake or punch goes back to where it started.
                    if (other.started && kind >= Kind.ShakePosition) other.Apply(1f);
                    other.running = false;
                    Destroy(other);
                }
            }
        }

        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        // Only "time" sets the duration; iTween's "speed" argument is not read, so a tween given
        // only a speed runs for the 1 second default.
        tween.duration = GetFloat(args, "time", 1f);
        tween.delayLeft = GetFloat(args, "delay", 0f);
        tween.isLocal = GetBool(args, "islocal", false);
        tween.realTime = GetBool(args, "ignoretimescale", false);
        tween.ease = GetEase(args);
        object name;
        if (args.TryGetValue("name", out name) && name != null) tween.tweenName = name.ToString();
        tween.running = true;
    }

    void Update()
    {
        if (!running)
        {
            if (args == null) Destroy(this); // a copy made by cloning carries no tween
            return;
        }
        float dt = realTime ? Time.unscaledDeltaTime : Time.deltaTime;
        if (delayLeft > 0f)
        {
            delayLeft -= dt;
            if (delayLeft > 0f) return;
            dt = -delayLeft;
            delayLeft = 0f;
        }
        if (!started)
        {
            started = true;
            // No "onstart" callback is sent here, unlike iTween, which fires it when the tween
            // begins.
            Begin();
        }
        elapsed += dt;
        float p = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
        Apply(p);
        // The "looptype" argument is ignored: every tween here ends after one pass, where iTween
        // can loop or ping-pong.
        if (p >= 1f)
        {
            running = false;
            Callback("oncomplete");
            Destroy(this);
        }
    }

    // Start values are taken when the tween begins (after its delay), as iTween does.
    void Begin()
    {
        Transform t = transform;
        switch (kind)
        {
            case Kind.MoveTo:
                startVec = isLocal ? t.localPosition : t.position;
                // A "path" argument is ignored, so MoveTo here always goes straight to a single
                // point, unlike iTween's path following.
                endVec = TargetVector("position", startVec, true);
                break;
            case Kind.MoveBy:
                startVec = t.position;
                startRot = t.rotation;
                endVec = TargetVector("amount", Vector3.zero, false);
                break;
            case Kind.ScaleTo:
                startVec = t.localScale;
                endVec = TargetVector("scale", startVec, false);
                break;
            case Kind.RotateTo:
                startRot = isLocal ? t.localRotation : t.rotation;
                endRot = Quaternion.Euler(TargetVector("rotation", (isLocal ? t.localEulerAngles : t.eulerAngles), false));
                break;
            case Kind.Value:
                fromValue = GetFloat(args, "from", 0f);
                toValue = GetFloat(args, "to", 0f);
                break;
            case Kind.ShakePosition:
                startVec = isLocal ? t.localPosition : t.position;
                endVec = TargetVector("amount", Vector3.zero, false);
                break;
            case Kind.ShakeRotation:
            case Kind.PunchRotation:
                startVec = isLocal ? t.localEulerAngles : t.eulerAngles;
                endVec = TargetVector("amount", Vector3.zero, false);
                break;
        }
    }

    void Apply(float p)
    {
        Transform t = transform;
        float e = Ease(ease, p);
        switch (kind)
        {
            case Kind.MoveTo:
                SetPosition(startVec + (endVec - startVec) * e);
                break;
            case Kind.MoveBy:
                // The amount is always taken in the start rotation's axes; iTween's "space"
                // argument, which can make the move world-relative, is not read.
                t.position = startVec + startRot * (endVec * e);
                break;
            case Kind.ScaleTo:
                t.localScale = startVec + (endVec - startVec) * e;
                break;
            case Kind.RotateTo:
                Quaternion r = Quaternion.Slerp(startRot, endRot, e);
                if (p >= 1f) r = endRot;
                if (isLocal) t.localRotation = r; else t.rotation = r;
                break;
            case Kind.Value:
                float v = p >= 1f ? toValue : fromValue + (toValue - fromValue) * e;
                Callback("onupdate", v);
                break;
            case Kind.ShakePosition:
                SetPosition(p >= 1f ? startVec : startVec + Scale(RandomUnit(), endVec) * (1f - p));
                break;
            case Kind.ShakeRotation:
                SetEuler(p >= 1f ? startVec : startVec + Scale(RandomUnit(), endVec) * (1f - p));
                break;
            case Kind.PunchRotation:
                // A decaying swing that starts and ends at zero.
                float swing = p >= 1f ? 0f : Mathf.Sin(p * Mathf.PI * 4f) * (1f - p);
                SetEuler(startVec + endVec * swing);
                break;
        }
        if (kind != Kind.Value && args.ContainsKey("onupdate")) Callback("onupdate");
    }

    void SetPosition(Vector3 v)
    {
        if (isLocal) transform.localPosition = v; else transform.position = v;
    }

    void SetEuler(Vector3 v)
    {
        if (isLocal) transform.localEulerAngles = v; else transform.eulerAngles = v;
    }

    static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }

    static Vector3 RandomUnit()
    {
        return new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
    }

    // The vector argument under key (Vector3 or Transform), else the "x"/"y"/"z" arguments over
    // the given base (an offset for amounts, the start for absolute targets).
    Vector3 TargetVector(string key, Vector3 basis, bool position)
    {
        object o;
        if (args.TryGetValue(key, out o) && o != null)
        {
            if (o is Vector3) return (Vector3)o;
            Transform tr = o as Transform;
            if (tr != null)
            {
                if (kind == Kind.RotateTo) return isLocal ? tr.localEulerAngles : tr.eulerAngles;
                if (kind == Kind.ScaleTo) return tr.localScale;
                return isLocal && position ? tr.localPosition : tr.position;
            }
        }
        Vector3 v = basis;
        if (args.ContainsKey("x")) v.x = GetFloat(args, "x", v.x);
        if (args.ContainsKey("y")) v.y = GetFloat(args, "y", v.y);
        if (args.ContainsKey("z")) v.z = GetFloat(args, "z", v.z);
        return v;
    }

    void Callback(string key, object value = null)
    {
        object method;
        if (!args.TryGetValue(key, out method) || method == null) return;
        GameObject receiver = gameObject;
        object o;
        if (args.TryGetValue(key + "target", out o) && o is GameObject) receiver = (GameObject)o;
        if (value == null && args.TryGetValue(key + "params", out o)) value = o;
        if (receiver == null) return;
        if (value == null) receiver.SendMessage(method.ToString(), SendMessageOptions.DontRequireReceiver);
        else receiver.SendMessage(method.ToString(), value, SendMessageOptions.DontRequireReceiver);
    }

    static float GetFloat(Dictionary<string, object> args, string key, float def)
    {
        object o;
        if (!args.TryGetValue(key, out o) || o == null) return def;
        return Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture);
    }

    static bool GetBool(Dictionary<string, object> args, string key, bool def)
    {
        object o;
        if (!args.TryGetValue(key, out o) || o == null) return def;
        return Convert.ToBoolean(o, System.Globalization.CultureInfo.InvariantCulture);
    }

    static EaseType GetEase(Dictionary<string, object> args)
    {
        object o;
        if (!args.TryGetValue("easetype", out o) || o == null) return EaseType.easeOutExpo;
        if (o is EaseType) return (EaseType)o;
        EaseType e;
        return Enum.TryParse(o.ToString(), true, out e) ? e : EaseType.linear;
    }

    // A few common curves; the others run linear.
    static float Ease(EaseType type, float p)
    {
        switch (type)
        {
            case EaseType.easeInQuad: return p * p;
            case EaseType.easeOutQuad: return p * (2f - p);
            case EaseType.easeInOutQuad: return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
            case EaseType.easeInSine: return 1f - Mathf.Cos(p * Mathf.PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(p * Mathf.PI / 2f);
            case EaseType.easeInOutSine: return 0.5f * (1f - Mathf.Cos(p * Mathf.PI));
            case EaseType.easeOutCirc: return Mathf.Sqrt(1f - (p - 1f) * (p - 1f));
            case EaseType.easeOutExpo: return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
            default: return p;
        }
    }
}
