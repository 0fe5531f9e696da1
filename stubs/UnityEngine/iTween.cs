// Stand-in for the iTween plug-in (outside code): MoveTo/RotateTo move the object linearly on the
// simulated clock, end exactly at the target and then send "oncomplete" to "oncompletetarget".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    Hashtable args;
    bool rotate, local, begun;
    float elapsed;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, false);
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, true);
    public static void RotateTo(GameObject target, Vector3 rotation, float time) => RotateTo(target, Hash("rotation", rotation, "time", time));

    // A new tween of the same kind on an object replaces the running one, as in iTween.
    static void Launch(GameObject target, Hashtable args, bool rotate)
    {
        foreach (var old in target.GetComponents<iTween>()) if (old.rotate == rotate) { old.args = null; Destroy(old); }
        var tw = target.AddComponent<iTween>();
        tw.args = args; tw.rotate = rotate; tw.local = args["islocal"] is bool b && b;
    }

    float Num(string key, float fallback) => args[key] == null ? fallback : System.Convert.ToSingle(args[key]);

    Vector3 Current
    {
        get => rotate ? (local ? transform.localEulerAngles : transform.eulerAngles) : (local ? transform.localPosition : transform.position);
        set
        {
            if (rotate) { if (local) transform.localEulerAngles = value; else transform.eulerAngles = value; }
            else if (local) transform.localPosition = value; else transform.position = value;
        }
    }

    void Update()
    {
        if (args == null) return;
        elapsed += Time.deltaTime;
        // Only delay and time are read. In iTween, speed replaces time when given, easetype shapes
        // the motion (easeOutExpo by default) and looptype can repeat it.
        float delay = Num("delay", 0), time = Num("time", 1);
        if (elapsed < delay) return;
        if (!begun)
        {
            begun = true;
            from = Current;
            var v = args[rotate ? "rotation" : "position"];
            to = v is Transform t ? (rotate ? (local ? t.localEulerAngles : t.eulerAngles) : (local ? t.localPosition : t.position)) : v is Vector3 p ? p : from;
            to = new Vector3(Num("x", to.x), Num("y", to.y), Num("z", to.z));
            if (rotate) to = from + new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z));
        }
        float k = time <= 0 ? 1 : (elapsed - delay) / time;
        if (k < 1) { Current = from + (to - from) * k; return; }
        Current = to;
        var done = args;
        args = null;
        Destroy(this);
        if (done["oncomplete"] is string m)
            (done["oncompletetarget"] as GameObject ?? gameObject).SendMessage(m, done["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
    }
}
