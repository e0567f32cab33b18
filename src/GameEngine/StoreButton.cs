/*
 * A store entry button. Init sets its price label and its enabled look, and a click calls back
 * into the StoreCtrl, buying the item named by Key or, when Key is empty, asking for an ad.
 * WidgetColorBlock switches groups of widgets between their active and inactive colours.
 */
using System;
using UnityEngine;

namespace GameEngine
{
    public class StoreButton : MonoBehaviour
    {
        public UILabel Price;
        public WidgetColorBlock[] Blocks;

        public string Key;

        private StoreCtrl store;

        public void Init(bool active, string price, string iso, StoreCtrl store)
        {
            Price.text = price;
            this.store = store;

            SetColorBlock(active);
        }

        /// <summary>
        /// Leaves the price label as it is.
        /// </summary>
        public void Init(bool active, StoreCtrl store)
        {
            SetColorBlock(active);
            this.store = store;
        }

        /// <summary>
        /// Disabling the collider stops clicks from reaching OnClick, on top of the colour change.
        /// </summary>
        void SetColorBlock(bool active)
        {
            GetComponent<Collider>().enabled = active;
            for (int i = 0; i < Blocks.Length; i++)
            {
                Blocks[i].SetState(active);
            }
        }

        void OnClick()
        {
            if (string.IsNullOrEmpty(Key))
            {
                store.OnAds();
            }
            else
            {
                store.OnBuy(Key);
            }
        }

        /// <summary>
        /// Editor context menu entries for previewing both states.
        /// </summary>
        [ContextMenu("Activate")]
        void SetActiveColorBlock()
        {
            SetColorBlock(true);
        }

        [ContextMenu("Deactivate")]
        void SetDeactiveColorBlock()
        {
            SetColorBlock(false);
        }
    }

    [Serializable]
    public struct WidgetColorBlock
    {
        public Color ActiveColor;
        public Color DeactiveColor;

        public UIWidget[] Widgets;

        /// <summary>
        /// A widget is hidden when the colour for the state is fully transparent, so an alpha of 0
        /// means the widget is not shown in that state.
        /// </summary>
        public void SetState(bool active)
        {
            for (int w = 0; w < Widgets.Length; w ++)
            {
                Widgets[w].color = active ? ActiveColor : DeactiveColor;
                if (active)
                {
                    Widgets[w].SetActive(ActiveColor.a > 0);
                }
                else
                {
                    Widgets[w].SetActive(DeactiveColor.a > 0);
                }
            }
        }
    }
}
