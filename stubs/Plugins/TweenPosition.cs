// Stand-in for NGUI's TweenPosition (NGUI plugin), written from scratch.
using UnityEngine;

/// <summary>
/// Tweens transform.localPosition from "from" to "to".
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float value)
    {
        transform.localPosition = from + (to - from) * value;
    }
}
