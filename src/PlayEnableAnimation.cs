/*
 * Replays the named clip forward through NGUI's ActiveAnimation each time the object is enabled.
 */
using UnityEngine;

public class PlayEnableAnimation : MonoBehaviour
{

    public string state;

    void OnEnable()
    {
        ActiveAnimation.Play(GetComponent<Animation>(), state, AnimationOrTween.Direction.Forward);
    }

}
