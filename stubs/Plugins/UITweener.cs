// Stand-in for NGUI's UITweener (the tween base class of the NGUI plugin), written from scratch
// with the members the game calls.
using UnityEngine;

/// <summary>
/// Moves a factor from 0 to 1 (forward) or 1 to 0 (reverse) over duration seconds after delay,
/// and hands the curve's value at that factor to OnUpdate. Disabling the component pauses it.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public float duration = 1f;
    public float delay;
    public Style style = Style.Once;
    public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    private float factor;
    private float direction = 1f;
    private float delayLeft;

    /// <summary>
    /// Plays from the current factor towards 1.
    /// </summary>
    public void PlayForward()
    {
        Play(1f);
    }

    /// <summary>
    /// Plays from the current factor towards 0.
    /// </summary>
    public void PlayReverse()
    {
        Play(-1f);
    }

    /// <summary>
    /// Rewinds to the start of the current direction and applies it. With play, the tween also
    /// runs again from there; otherwise it only rewinds.
    /// </summary>
    public void ResetToBeginning(bool play = true)
    {
        factor = direction < 0f ? 1f : 0f;
        delayLeft = delay;
        Sample();
        if (play)
        {
            enabled = true;
        }
    }

    private void Play(float dir)
    {
        direction = dir;
        delayLeft = delay;
        enabled = true;
    }

    private void Update()
    {
        if (delayLeft > 0f)
        {
            delayLeft -= Time.deltaTime;
            return;
        }
        factor += direction * (duration > 0f ? Time.deltaTime / duration : 1f);
        bool finished = false;
        if (factor > 1f || factor < 0f)
        {
            switch (style)
            {
                case Style.Once:
                    factor = Mathf.Clamp01(factor);
                    finished = true;
                    break;
                case Style.Loop:
                    factor -= Mathf.Floor(factor);
                    break;
                case Style.PingPong:
                    factor = factor > 1f ? 2f - factor : -factor;
                    direction = -direction;
                    break;
            }
        }
        Sample();
        if (finished)
        {
            enabled = false;
        }
    }

    private void Sample()
    {
        OnUpdate(animationCurve.Evaluate(factor));
    }

    /// <summary>
    /// Applies the curve value (0 = from, 1 = to) to the target.
    /// </summary>
    protected abstract void OnUpdate(float value);
}
