using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// Directions that the tween or panel can be playing in.
    /// </summary>

    public enum Direction
    {
        /// <summary>
        /// Signed values: -1 for reverse and 1 for forward.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// Possible tweening conditions for UIPlayTween script and other triggers.
    /// </summary>

    public enum Trigger
    {
        /// <summary>
        /// Values are implicit by position. Unity stores enum fields as integers, so add new
        /// members only at the end.
        /// </summary>
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }

    /// <summary>
    /// Target condition before an animation is allowed to be enabled.
    /// Example: Say you're using the mouse scroll wheel to animate some element. Once it finished animating at one end, you don't
    /// want the animation to keep getting enabled again and again until you move the mouse scroll to go the other way. To prevent
    /// this define a condition in your animation. For example if it finished playing in the forward direction, next time it will
    /// be allowed to play in the reverse.
    /// </summary>

    public enum EnableCondition
    {
        /// <summary>
        /// Animation will be enabled without any conditions.
        /// </summary>

        DoNothing = 0,

        /// <summary>
        /// Target game object will first be enabled, and only then the animation will be allowed to continue.
        /// </summary>

        EnableThenPlay = 1,

        /// <summary>
        /// Target game object will not be checked. Animation will remain disabled if it's currently disabled.
        /// </summary>

        IgnoreDisabledState = 2,
    }

    /// <summary>
    /// Also used by UIPlayTween, this property defines what happens to the target game object when a tween is at its beginning or end.
    /// </summary>

    public enum DisableCondition
    {
        /// <summary>
        /// Don't do anything.
        /// </summary>

        DoNotDisable = 0,

        /// <summary>
        /// If the tween is at the beginning and is playing in reverse direction, disable the target object.
        /// </summary>

        DisableAfterReverse = -1,

        /// <summary>
        /// If the tween is at the end and is playing in forward direction, disable the target object.
        /// </summary>

        DisableAfterForward = 1,
    }
}
