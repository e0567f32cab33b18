/*
 * Pages through tutorial screens so that only the page at index is active, with the label showing
 * its 1-based position out of the total. Next and previous wrap around with NGUIMath.RepeatIndex,
 * and because index survives disabling, reopening shows the last page viewed.
 */
using UnityEngine;

namespace GameEngine
{
    public class TutorialScreen : MonoBehaviour
    {
        public GameObject[] Pages;
        public UILabel Number;

        private int index;

        private void OnEnable()
        {
            Set(index);
        }

        public void OnNext()
        {
            // Example: on the last of three pages, index 3 wraps to 0 and the label reads 1/3.
            Set(NGUIMath.RepeatIndex(index + 1, Pages.Length));
        }

        public void OnPrev()
        {
            Set(NGUIMath.RepeatIndex(index - 1, Pages.Length));
        }

        private void Set(int idx)
        {
            index = idx;

            for (int i = 0; i < Pages.Length; i++)
            {
                Pages[i].SetActive(index == i);
            }

            Number.text = (index + 1) + "/" + Pages.Length;
        }
    }
}
