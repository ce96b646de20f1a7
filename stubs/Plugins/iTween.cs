// Stand-in for iTween (a free animation plug-in): a small working replacement of the members the game
// calls. Each tween is a component on its object, stepped frame by frame over its "time".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutSine
    }

    Hashtable args;
    bool move;
    float elapsed;
    Vector3 start;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    /// <summary>
    /// Moves the object's local position by x and y.
    /// </summary>
    public static void MoveBy(GameObject target, Hashtable args)
    {
        var tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.move = true;
    }

    /// <summary>
    /// Sends "onupdate" with each value from "from" to "to", then "oncomplete".
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        target.AddComponent<iTween>().args = args;
    }

    float Get(string key)
    {
        return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : 0;
    }

    void Start()
    {
        start = transform.localPosition;
    }

    void Update()
    {
        var time = Get("time");
        elapsed = Mathf.Min(elapsed + Time.deltaTime, time);
        var t = time > 0 ? elapsed / time : 1;
        if (EaseType.easeInOutSine.Equals(args["easetype"]))
        {
            t = (1 - Mathf.Cos(Mathf.PI * t)) / 2;
        }
        if (move)
        {
            transform.localPosition = start + new Vector3(Get("x"), Get("y"), 0) * t;
        }
        else if (args.ContainsKey("onupdate"))
        {
            SendMessage((string)args["onupdate"], Get("from") + (Get("to") - Get("from")) * t);
        }
        if (elapsed >= time)
        {
            Destroy(this);
            if (args.ContainsKey("oncomplete"))
            {
                SendMessage((string)args["oncomplete"]);
            }
        }
    }
}
