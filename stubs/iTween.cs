// Stand-in for the iTween tweening plug-in, which no registry serves: a small working replacement,
// written from its callers here. A tween is a component on its target that moves the target's local
// position, Euler angles or scale linearly to the values given, in the player loop; every caller
// here tweens local values. At its end it sends oncomplete to oncompletetarget (else the target).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }
    public enum LoopType { pingPong }

    Hashtable args;
    int kind;
    Vector3 from, to;
    float duration, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Add(target, args, 0);
    public static void RotateTo(GameObject target, Hashtable args) => Add(target, args, 1);
    public static void ScaleTo(GameObject target, Hashtable args) => Add(target, args, 2);

    static void Add(GameObject target, Hashtable args, int kind)
    {
        var tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.kind = kind;
    }

    Vector3 value
    {
        get => kind == 0 ? transform.localPosition : kind == 1 ? transform.localEulerAngles : transform.localScale;
        set { if (kind == 0) transform.localPosition = value; else if (kind == 1) transform.localEulerAngles = value; else transform.localScale = value; }
    }

    float Axis(string key, float current) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : current;

    void Start()
    {
        from = value;
        to = args["position"] as Vector3? ?? new Vector3(Axis("x", from.x), Axis("y", from.y), Axis("z", from.z));
        duration = Convert.ToSingle(args["time"]);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        value = Vector3.Lerp(from, to, elapsed / duration);
        if (elapsed < duration) return;
        if (args["loopType"] is LoopType.pingPong)
        {
            (from, to) = (to, from);
            elapsed = 0;
            return;
        }
        Destroy(this);
        if (args["oncomplete"] is string message) ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(message);
    }
}
