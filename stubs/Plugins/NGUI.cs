// Stand-in for the NGUI plug-in: the widgets, the button, the input field and the helpers the
// game calls. Compiled with the game's scripts, as NGUI's AnimationOrTween enums live there.
// Nothing is drawn: widgets hold the state that NGUI would draw.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    [SerializeField] private Color mColor = Color.white;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = value; } }
}

public class UISprite : UIWidget
{
    public string spriteName;

    /// <summary>Sizes the widget to its sprite's pixels; there are no atlases here.</summary>
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISlider : MonoBehaviour
{
    [SerializeField] private float mValue;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

/// <summary>Takes clicks while its collider is enabled, and runs onClick on each.</summary>
public class UIButton : MonoBehaviour
{
    public Action onClick;

    public bool isEnabled
    {
        get { return enabled && GetComponent<Collider>().enabled; }
        set { GetComponent<Collider>().enabled = value; }
    }

    void OnClick()
    {
        if (isEnabled && onClick != null) onClick();
    }
}

public class UIInput : MonoBehaviour
{
    public Action onChange;
    [SerializeField] private string mValue = string.Empty;

    public string value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            if (onChange != null) onChange();
        }
    }

    /// <summary>Takes the keyboard focus away; there is no on-screen keyboard here.</summary>
    public void RemoveFocus() { }
}

/// <summary>Applies its alpha to the widget on its object.</summary>
public class AnimatedAlpha : MonoBehaviour
{
    [SerializeField] private float mAlpha = 1;

    public float alpha
    {
        get { return mAlpha; }
        set
        {
            mAlpha = value;
            var widget = GetComponent<UIWidget>();
            if (widget != null) widget.alpha = value;
        }
    }
}

public class ActiveAnimation : MonoBehaviour
{
    public static void Play(Animation anim, string clipName, AnimationOrTween.Direction playDirection)
    {
        anim.Play(clipName);
    }
}

public static class NGUIMath
{
    /// <summary>Wraps val into 0..max-1, e.g. -1 gives max-1.</summary>
    public static int RepeatIndex(int val, int max)
    {
        return max < 1 ? 0 : (val % max + max) % max;
    }
}
