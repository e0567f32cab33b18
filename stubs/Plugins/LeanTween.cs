// Stand-in for the LeanTween plug-in: LeanTween.value tweens a float linearly over the frames,
// run by a hidden object as the plug-in does.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
    internal GameObject target;
    internal float from, to, time, passed;
    internal Action<float> onUpdate;

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        this.onUpdate = onUpdate;
        return this;
    }
}

public class LeanTween : MonoBehaviour
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();
    static LeanTween runner;

    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        if (runner == null) runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
        var tween = new LTDescr { target = gameObject, from = from, to = to, time = time };
        tweens.Add(tween);
        return tween;
    }

    void Update()
    {
        foreach (var tween in tweens.ToArray())
        {
            tween.passed += Time.deltaTime;
            if (tween.target != null && tween.onUpdate != null) tween.onUpdate(Mathf.Lerp(tween.from, tween.to, tween.passed / tween.time));
            if (tween.passed >= tween.time || tween.target == null) tweens.Remove(tween);
        }
    }
}
