// Stand-in for NGUI's TweenRotation (NGUI plugin), written from scratch.
using UnityEngine;

/// <summary>
/// Tweens transform.localRotation between two Euler angles.
/// </summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float value)
    {
        transform.localRotation = Quaternion.Euler(from + (to - from) * value);
    }
}
