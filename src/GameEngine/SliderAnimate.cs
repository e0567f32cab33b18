/*
 * Copies value onto the slider every frame, in edit mode too, so an animation can drive the slider
 * through this field.
 */
using UnityEngine;

namespace GameEngine
{
    [ExecuteInEditMode]
    public class SliderAnimate : MonoBehaviour
    {
        public float value;
        public UISlider slider;

        void Update()
        {
            slider.value = value;
        }
    }
}
