// Stand-in for iTween (Bob Berkebile's tweening library, global namespace): the tweens src/ starts, run over game time.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each tween call adds one iTween component to the target. Its Update moves the tween on by Time.deltaTime after
/// the delay, eases the value, applies it, and sends the onstart/onupdate/oncomplete messages by name to their
/// targets (the tweened object unless "...target" names another). Argument keys are case-insensitive; ints and
/// doubles count as floats; easetype and looptype may be given as strings.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only some of iTween's ease types are listed. Names that iTween accepts, such as "easeInQuad"
    /// or "punch", fail to parse here and fall back to easeOutExpo with a warning.
    /// </summary>
    public enum EaseType
    {
        easeOutQuad,
        easeInCubic,
        easeOutSine,
        easeInOutSine,
        easeOutExpo,
        easeInOutExpo,
        linear,
        spring,
        easeOutBounce,
        easeInOutBounce,
        easeInBack,
        easeOutBack,
        easeInOutBack
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    public bool isRunning;

    // "value", "move", "scale", "rotate", "shake" or "punch"; method "to", "by", "position" or "rotation".
    private string type;
    private string method;
    private Hashtable tweenArguments;
    private float time;
    private float delay;
    private float delayLeft;
    private float runningTime;
    private bool isLocal;
    private bool reverse;
    private bool started;
    private bool looping;
    private bool disposed;
    private EaseType easeType;
    private LoopType loopType;
    // Start, end and last applied value.
    private float[] floats;
    private Vector3[] vector3s;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("Tween Error: Hash requires an even number of arguments!");
            return null;
        }
        Hashtable hashTable = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            hashTable.Add(args[i], args[i + 1]);
        }
        return hashTable;
    }

    /// <summary>
    /// Tweens a float from "from" to "to"; the value goes to "onupdate" each frame.
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        if (!args.Contains("onupdate") || !args.Contains("from") || !args.Contains("to"))
        {
            Debug.LogError("iTween Error: ValueTo() requires an 'onupdate' callback function and a 'from' and 'to' property.");
            return;
        }
        Launch(target, args, "value", "to");
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, CleanArgs(args), "move", "to");
    }

    /// <summary>
    /// Puts the object at the given position (x/y/z replace single axes) and moves it back to where it was.
    /// </summary>
    public static void MoveFrom(GameObject target, Hashtable args)
    {
        args = CleanArgs(args);
        bool local = args.Contains("islocal") && (bool)args["islocal"];
        Transform t = target.transform;
        Vector3 current = local ? t.localPosition : t.position;
        Vector3 from = current;
        if (args.Contains("position"))
        {
            from = args["position"] is Transform ? ((Transform)args["position"]).position : (Vector3)args["position"];
        }
        else
        {
            from = AxisValues(args, from);
        }
        if (local)
        {
            t.localPosition = from;
        }
        else
        {
            t.position = from;
        }
        args["position"] = current;
        Launch(target, args, "move", "to");
    }

    /// <summary>
    /// Translates by "amount" (or x/y/z) in the object's own space.
    /// </summary>
    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, CleanArgs(args), "move", "by");
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, CleanArgs(args), "scale", "to");
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, CleanArgs(args), "rotate", "to");
    }

    /// <summary>
    /// Rotates by "amount" (or x/y/z) times 360 degrees.
    /// </summary>
    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, CleanArgs(args), "rotate", "by");
    }

    public static void ShakePosition(GameObject target, Vector3 amount, float time)
    {
        Launch(target, CleanArgs(Hash("amount", amount, "time", time)), "shake", "position");
    }

    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        Launch(target, CleanArgs(args), "shake", "rotation");
    }

    public static void PunchRotation(GameObject target, Hashtable args)
    {
        Launch(target, CleanArgs(args), "punch", "rotation");
    }

    /// <summary>
    /// Ends every tween on the object where it stands, without oncomplete.
    /// </summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween item in target.GetComponents<iTween>())
        {
            item.Dispose();
        }
    }

    public static void Pause(GameObject target)
    {
        foreach (iTween item in target.GetComponents<iTween>())
        {
            item.enabled = false;
        }
    }

    public static void Resume(GameObject target)
    {
        foreach (iTween item in target.GetComponents<iTween>())
        {
            item.enabled = true;
        }
    }

    private static Hashtable CleanArgs(Hashtable args)
    {
        Hashtable cleaned = new Hashtable(args.Count);
        foreach (DictionaryEntry item in args)
        {
            object value = item.Value;
            if (value is int)
            {
                value = (float)(int)value;
            }
            else if (value is double)
            {
                value = (float)(double)value;
            }
            cleaned[item.Key.ToString().ToLowerInvariant()] = value;
        }
        return cleaned;
    }

    private static void Launch(GameObject target, Hashtable args, string type, string method)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.method = method;
        tween.tweenArguments = args;
        tween.RetrieveArgs();
    }

    private void RetrieveArgs()
    {
        time = tweenArguments.Contains("time") ? (float)tweenArguments["time"] : 1f;
        delay = tweenArguments.Contains("delay") ? (float)tweenArguments["delay"] : 0f;
        delayLeft = delay;
        isLocal = tweenArguments.Contains("islocal") && (bool)tweenArguments["islocal"];
        loopType = ReadEnum(tweenArguments["looptype"], LoopType.none);
        easeType = ReadEnum(tweenArguments["easetype"], EaseType.easeOutExpo);
    }

    private static T ReadEnum<T>(object value, T fallback) where T : struct
    {
        if (value == null)
        {
            return fallback;
        }
        if (value is T)
        {
            return (T)value;
        }
        T parsed;
        if (value is string && Enum.TryParse((string)value, true, out parsed))
        {
            return parsed;
        }
        Debug.LogWarning("iTween: Unsupported " + typeof(T).Name + " supplied! Default will be used.");
        return fallback;
    }

    private void Update()
    {
        if (tweenArguments == null || disposed)
        {
            return;
        }
        // Always steps by game time, so an "ignoretimescale" argument has no effect here. iTween
        // uses real elapsed time when that argument is true.
        float dt = Time.deltaTime;
        if (!started)
        {
            if (delayLeft > dt)
            {
                delayLeft -= dt;
                return;
            }
            dt -= delayLeft;
            delayLeft = 0f;
            TweenStart();
            if (disposed)
            {
                return;
            }
        }
        if (!isRunning)
        {
            return;
        }
        runningTime += dt;
        if (runningTime >= time)
        {
            TweenComplete();
            return;
        }
        float percentage = runningTime / time;
        Apply(reverse ? 1f - percentage : percentage);
        if (type == "value")
        {
            CallBack("onupdate");
        }
    }

    private void TweenStart()
    {
        started = true;
        CallBack("onstart");
        if (!looping)
        {
            ConflictCheck();
            if (disposed)
            {
                return;
            }
            GenerateTargets();
        }
        runningTime = 0f;
        isRunning = true;
    }

    private void TweenComplete()
    {
        isRunning = false;
        Apply(reverse ? 0f : 1f);
        if (type == "value")
        {
            CallBack("onupdate");
        }
        if (loopType == LoopType.none)
        {
            Dispose();
        }
        else
        {
            if (loopType == LoopType.loop)
            {
                Apply(0f);
            }
            else
            {
                reverse = !reverse;
            }
            looping = true;
            started = false;
            delayLeft = delay;
        }
        CallBack("oncomplete");
    }

    /// <summary>
    /// When a running tween of the same kind is already on the object, the older one ends, or the new one when both
    /// have the same arguments. A running value tween on the object stops the check.
    /// </summary>
    private void ConflictCheck()
    {
        foreach (iTween item in GetComponents<iTween>())
        {
            if (item == this || item.disposed || item.tweenArguments == null)
            {
                continue;
            }
            if (item.type == "value")
            {
                return;
            }
            if (item.isRunning && item.type == type)
            {
                if (item.method != method)
                {
                    return;
                }
                if (SameArguments(item.tweenArguments, tweenArguments))
                {
                    Dispose();
                }
                else
                {
                    item.Dispose();
                }
                return;
            }
        }
    }

    private static bool SameArguments(Hashtable a, Hashtable b)
    {
        if (a.Count != b.Count)
        {
            return false;
        }
        foreach (DictionaryEntry entry in b)
        {
            if (!a.Contains(entry.Key) || !Equals(a[entry.Key], entry.Value))
            {
                return false;
            }
        }
        return true;
    }

    private void Dispose()
    {
        disposed = true;
        isRunning = false;
        Destroy(this);
    }

    private void CallBack(string callbackType)
    {
        if (!tweenArguments.Contains(callbackType))
        {
            return;
        }
        GameObject target = tweenArguments.Contains(callbackType + "target") ? (GameObject)tweenArguments[callbackType + "target"] : gameObject;
        string methodName = tweenArguments[callbackType] as string;
        if (methodName == null)
        {
            Debug.LogError("iTween Error: Callback method references must be passed as a String!");
            Dispose();
            return;
        }
        target.SendMessage(methodName, tweenArguments[callbackType + "params"], SendMessageOptions.DontRequireReceiver);
    }

    private static Vector3 AxisValues(Hashtable args, Vector3 v)
    {
        if (args.Contains("x"))
        {
            v.x = (float)args["x"];
        }
        if (args.Contains("y"))
        {
            v.y = (float)args["y"];
        }
        if (args.Contains("z"))
        {
            v.z = (float)args["z"];
        }
        return v;
    }

    private Vector3 Amount()
    {
        return tweenArguments.Contains("amount") ? (Vector3)tweenArguments["amount"] : AxisValues(tweenArguments, Vector3.zero);
    }

    private void GenerateTargets()
    {
        Transform t = transform;
        float distance = 0f;
        if (type == "value")
        {
            // Only float "from" and "to" values work here; other types fail the cast. iTween's
            // ValueTo also tweens Vector2, Vector3, Color and Rect values.
            floats = new float[] { (float)tweenArguments["from"], (float)tweenArguments["to"], 0f };
            distance = Math.Abs(floats[1] - floats[0]);
        }
        else
        {
            vector3s = new Vector3[3];
            // A "path" argument is ignored here, so the object goes straight to "position" or the
            // axis values. iTween's MoveTo follows a curve through the path points.
            if (type == "move" && method == "to")
            {
                vector3s[0] = isLocal ? t.localPosition : t.position;
                object position = tweenArguments["position"];
                if (position is Transform)
                {
                    vector3s[1] = ((Transform)position).position;
                }
                else if (position != null)
                {
                    vector3s[1] = (Vector3)position;
                }
                else
                {
                    vector3s[1] = AxisValues(tweenArguments, vector3s[0]);
                }
            }
            else if (type == "scale")
            {
                vector3s[0] = t.localScale;
                object scale = tweenArguments["scale"];
                if (scale is Transform)
                {
                    vector3s[1] = ((Transform)scale).localScale;
                }
                else if (scale != null)
                {
                    vector3s[1] = (Vector3)scale;
                }
                else
                {
                    vector3s[1] = AxisValues(tweenArguments, vector3s[0]);
                }
            }
            else if (type == "rotate" && method == "to")
            {
                vector3s[0] = isLocal ? t.localEulerAngles : t.eulerAngles;
                object rotation = tweenArguments["rotation"];
                if (rotation is Transform)
                {
                    vector3s[1] = ((Transform)rotation).eulerAngles;
                }
                else if (rotation != null)
                {
                    vector3s[1] = (Vector3)rotation;
                }
                else
                {
                    vector3s[1] = AxisValues(tweenArguments, vector3s[0]);
                }
                // The shortest way round on each axis.
                vector3s[1] = new Vector3(Clerp(vector3s[0].x, vector3s[1].x, 1f), Clerp(vector3s[0].y, vector3s[1].y, 1f), Clerp(vector3s[0].z, vector3s[1].z, 1f));
            }
            else if (type == "rotate")
            {
                vector3s[1] = Amount() * 360f;
            }
            else if (type == "shake")
            {
                vector3s[0] = method == "position" ? (isLocal ? t.localPosition : t.position) : t.eulerAngles;
                vector3s[1] = Amount();
            }
            else
            {
                // "move by" and "punch" start from zero and apply the change since the last frame.
                vector3s[1] = Amount();
            }
            distance = Vector3.Distance(vector3s[0], vector3s[1]);
        }
        if (tweenArguments.Contains("speed") && type != "shake" && type != "punch")
        {
            time = distance / (float)tweenArguments["speed"];
        }
    }

    private void Apply(float percentage)
    {
        Transform t = transform;
        if (type == "value")
        {
            floats[2] = Ease(floats[0], floats[1], percentage);
            tweenArguments["onupdateparams"] = floats[2];
            return;
        }
        if (type == "shake")
        {
            float diminishingControl = 1f - percentage;
            Vector3 amount = vector3s[1];
            Vector3 offset = new Vector3(
                UnityEngine.Random.Range(-amount.x * diminishingControl, amount.x * diminishingControl),
                UnityEngine.Random.Range(-amount.y * diminishingControl, amount.y * diminishingControl),
                UnityEngine.Random.Range(-amount.z * diminishingControl, amount.z * diminishingControl));
            if (method == "position")
            {
                if (isLocal)
                {
                    t.localPosition = vector3s[0] + offset;
                }
                else
                {
                    t.position = vector3s[0] + offset;
                }
            }
            else
            {
                t.eulerAngles = vector3s[0];
                t.Rotate(offset, Space.Self);
            }
            return;
        }
        if (type == "punch")
        {
            Vector3 punched = new Vector3(Punch(vector3s[1].x, percentage), Punch(vector3s[1].y, percentage), Punch(vector3s[1].z, percentage));
            t.Rotate(punched - vector3s[2], Space.Self);
            vector3s[2] = punched;
            return;
        }
        Vector3 value = new Vector3(Ease(vector3s[0].x, vector3s[1].x, percentage), Ease(vector3s[0].y, vector3s[1].y, percentage), Ease(vector3s[0].z, vector3s[1].z, percentage));
        if (method == "by")
        {
            if (type == "move")
            {
                // Always moves in self space, ignoring any "space" argument. iTween honours that
                // argument and uses self space only as its default.
                t.Translate(value - vector3s[2], Space.Self);
            }
            else
            {
                t.Rotate(value - vector3s[2], isLocal ? Space.Self : Space.World);
            }
            vector3s[2] = value;
        }
        else if (type == "move")
        {
            if (isLocal)
            {
                t.localPosition = value;
            }
            else
            {
                t.position = value;
            }
        }
        else if (type == "scale")
        {
            t.localScale = value;
        }
        else if (isLocal)
        {
            t.localRotation = Quaternion.Euler(value);
        }
        else
        {
            t.rotation = Quaternion.Euler(value);
        }
    }

    private static float Clerp(float start, float end, float value)
    {
        const float half = 180f;
        if (end - start < -half)
        {
            return start + (360f - start + end) * value;
        }
        if (end - start > half)
        {
            return start - (360f - end + start) * value;
        }
        return start + (end - start) * value;
    }

    /// <summary>
    /// A decaying swing that starts and ends at zero; the sign of the amplitude gives the direction.
    /// </summary>
    private static float Punch(float amplitude, float value)
    {
        if (value <= 0f || value >= 1f || amplitude == 0f)
        {
            return 0f;
        }
        const float period = 0.3f;
        float swing = Math.Abs(amplitude) * (float)Math.Pow(2, -10 * value) * (float)Math.Sin(value * (2 * Math.PI) / period);
        return amplitude > 0f ? swing : -swing;
    }

    private float Ease(float start, float end, float value)
    {
        switch (easeType)
        {
            case EaseType.linear:
                return start + (end - start) * value;
            case EaseType.spring:
                value = (float)(Math.Sin(value * Math.PI * (0.2f + 2.5f * value * value * value)) * Math.Pow(1f - value, 2.2f) + value) * (1f + 1.2f * (1f - value));
                return start + (end - start) * value;
            case EaseType.easeOutQuad:
                return -(end - start) * value * (value - 2) + start;
            case EaseType.easeInCubic:
                return (end - start) * value * value * value + start;
            case EaseType.easeOutSine:
                return (end - start) * (float)Math.Sin(value * (Math.PI / 2)) + start;
            case EaseType.easeInOutSine:
                return -(end - start) / 2 * ((float)Math.Cos(Math.PI * value) - 1) + start;
            case EaseType.easeOutExpo:
                return (end - start) * (-(float)Math.Pow(2, -10 * value) + 1) + start;
            case EaseType.easeInOutExpo:
                value *= 2f;
                if (value < 1f)
                {
                    return (end - start) / 2 * (float)Math.Pow(2, 10 * (value - 1)) + start;
                }
                return (end - start) / 2 * (-(float)Math.Pow(2, -10 * (value - 1)) + 2) + start;
            case EaseType.easeOutBounce:
                return start + (end - start) * OutBounce(value);
            case EaseType.easeInOutBounce:
                if (value < 0.5f)
                {
                    return start + (end - start) * (1f - OutBounce(1f - value * 2)) * 0.5f;
                }
                return start + (end - start) * (OutBounce(value * 2 - 1f) * 0.5f + 0.5f);
            case EaseType.easeInBack:
                return (end - start) * value * value * ((BackOvershoot + 1) * value - BackOvershoot) + start;
            case EaseType.easeOutBack:
                value -= 1f;
                return (end - start) * (value * value * ((BackOvershoot + 1) * value + BackOvershoot) + 1) + start;
            default:
                // easeInOutBack
                float s = BackOvershoot * 1.525f;
                value *= 2f;
                if (value < 1f)
                {
                    return (end - start) / 2 * (value * value * ((s + 1) * value - s)) + start;
                }
                value -= 2f;
                return (end - start) / 2 * (value * value * ((s + 1) * value + s) + 2) + start;
        }
    }

    private const float BackOvershoot = 1.70158f;

    private static float OutBounce(float value)
    {
        if (value < 1f / 2.75f)
        {
            return 7.5625f * value * value;
        }
        if (value < 2f / 2.75f)
        {
            value -= 1.5f / 2.75f;
            return 7.5625f * value * value + 0.75f;
        }
        if (value < 2.5f / 2.75f)
        {
            value -= 2.25f / 2.75f;
            return 7.5625f * value * value + 0.9375f;
        }
        value -= 2.625f / 2.75f;
        return 7.5625f * value * value + 0.984375f;
    }
}
