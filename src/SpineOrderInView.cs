using UnityEngine;

/// <summary>
/// A character's Spine animation inside the UI. No Spine runtime exists here, so it keeps the
/// skin, the animation, its speed and the loop flag as its state.
/// </summary>
public class SpineOrderInView : MonoBehaviour
{
    /// <summary>
    /// The canvas whose sorting order the animation follows.
    /// </summary>
    public Canvas canvas;

    private string skinName;
    private string animationName;
    private float timeScale = 1f;
    // Walk cycles never set it, so it starts on.
    private bool loop = true;

    public string GetSkinName
    {
        get { return skinName; }
    }

    public void OnChangeSkin(string skin)
    {
        skinName = skin;
    }

    /// <summary>
    /// Starts an animation at the given speed, looping per the current loop flag.
    /// </summary>
    public void OnPlay(string anim, float timeScale)
    {
        animationName = anim;
        this.timeScale = timeScale;
    }

    /// <summary>
    /// Sets looping for the current and later animations.
    /// </summary>
    public void SetPlayLoop(bool loop)
    {
        this.loop = loop;
    }

    /// <summary>
    /// Rebuilds the skeleton after a skin change; with no skeleton there is nothing to rebuild.
    /// </summary>
    public void Initialize()
    {
    }
}
