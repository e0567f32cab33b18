/*
 * View for one grid cell. The cell shows a numbered tile, a lock that takes two hits, or a bomb.
 * blockHealth holds the lock state, and the Set methods switch the sprites and that state
 * together. Damage removes one lock layer per call and defers the sprite change with GameAnimator
 * until its delay has passed. Once a box has no lock, Damage fades it out and marks it destroyed.
 * GetBoxType maps the current state back to a BoxType.
 */
using UnityEngine;
using GameEngine.Tweens;
using System;

namespace GameEngine
{
    public class Box : MonoBehaviour
    {
        public Transform Transform;

        public UISprite Sprite;

        public UILabel Text;

        public UISprite NumberSprite;

        public AnimatedAlpha Alpha;

        public Color[] Colors;

        public Color BlockedColor;

        public UISprite Block;

        public GameObject Bomb;

        public int Number;
        public int c;
        public int r;

        public bool IsBomb;

        /// <summary>
        /// 2 is a full lock, 1 is a broken lock, 0 is no lock, and -1 is set once Damage has
        /// started hiding the box. IsBlocked tests != 0, so -1 also counts as blocked.
        /// </summary>
        [SerializeField]
        private int blockHealth = 0;

        private Animation Anim;
        public bool IsBlocked { get { return blockHealth != 0; } }

        private void Awake()
        {

            Transform = transform;
            Anim = GetComponent<Animation>();
		}

        public void SetNumber(int num)
        {
            // An out-of-range number is only logged, and the sprite name is still built from it
            // below.
            if (num < 0 || num > 7)
            {
                Debug.LogError(num);
            }

            IsBomb = false;
            Number = num;
            Alpha.alpha = 1;
            blockHealth = 0;
            // For example, 3 selects sprite "n3". MakePixelPerfect sizes it to the sprite's own
            // pixels, and the next line halves that.
            NumberSprite.spriteName = "n" + num;
            NumberSprite.MakePixelPerfect();
            NumberSprite.transform.localScale = new Vector3(0.5f, 0.5f);
            NumberSprite.SetActive(true);
            Block.SetActive(false);
            Bomb.SetActive(false);

        }

        public void Hide(Action onComplete, float delay = 0)
        {
            // Fades alpha from 1 to 0 over 0.15 s. With a delay, the fade and the destroy sound
            // both wait the same time.
            var t = GameAnimator.Alpha(Alpha, 1, 0, 0.15f).SetOnComplete(OnHide).SetOnComplete(onComplete);
            if (delay > 0)
            {
                t.SetDelay(delay);
                GameSound.Play("destroy", delay);
            }
            else
                GameSound.Play("destroy");
        }

        public void SetBlocked()
        {
            IsBomb = false;
            NumberSprite.SetActive(false);
            Block.SetActive(true);
            Bomb.SetActive(false);
            Block.spriteName = "Icon_lock2";
            blockHealth = 2;
        }

        public void SetBrokeBlocked()
        {
            // Reuses the full lock setup and then steps down to one hit left with the cracked
            // sprite.
            SetBlocked();
            blockHealth = 1;
            Block.spriteName = "Icon_lock";

        }

        public void SetBomb()
        {
            // Number is left unchanged, so it keeps its earlier value while IsBomb is set.
            NumberSprite.SetActive(false);
            Bomb.SetActive(true);
            Block.SetActive(false);
            blockHealth = 0;
            IsBomb = true;
        }

        /// <summary>
        /// Each call removes one layer and returns true only when the box itself starts hiding.
        /// Tracing a full lock: 2 goes to 1 and the sprite cracks, 1 goes to 0 and the number
        /// shows, and 0 goes to -1 and the box fades. A box already at -1 returns false and
        /// onComplete is not called.
        /// </summary>
        public bool Damage(Action onComplete, float delay)
        {
            switch (blockHealth)
            {
                case 0:
                    blockHealth = -1;
                    Hide(onComplete, delay);
                    return true;
                case 1:
                    blockHealth = 0;
                    GameAnimator.Delay(delay, OnDamage).SetOnComplete(onComplete);
                    return false;
                case 2:
                    blockHealth = 1;
                    GameAnimator.Delay(delay, OnDamage).SetOnComplete(onComplete);
                    return false;
            }
            return false;

        }

        private void OnDamage()
        {
            // Reads blockHealth when the delay ends, not when Damage ran, so it updates the
            // sprites to whatever state the box has reached by then.
            switch (blockHealth)
            {
                case 0:
                    NumberSprite.SetActive(true);
                    Bomb.SetActive(false);
                    Block.SetActive(false);
                    break;
                case 1:
                    Block.spriteName = "Icon_lock";
                    break;
            }
        }

        public void OnFallBox()
        {
            ActiveAnimation.Play(Anim, "BoxFall", AnimationOrTween.Direction.Forward);

        }

        public void OnBoxDrop()
        {
            ActiveAnimation.Play(Anim, "BoxDrop", AnimationOrTween.Direction.Forward);
            GameSound.Play("drop");
        }

        public void OnHide()
        {
            this.SetActive(false);
        }

        public void OnShow()
        {
            this.SetActive(true);
            Alpha.alpha = 1;

        }

        public BoxType GetBoxType()
        {
            // A box at -1 counts as blocked but matches neither case, so it falls through to the
            // bomb and number checks.
            if (IsBlocked)
            {
                if (blockHealth == 2) return BoxType.Block;
                else if (blockHealth == 1) return BoxType.BlockBroke;
            }
            if (IsBomb)
                return BoxType.Bomb;
            else
                return (BoxType)Number;

		}

        [ContextMenu("DestroyBox")]
        public void DestroyBox()
        {
			// Editor context-menu entry that sends the destroy request through the shared Game
			// instance.
			Game.Instance.DestroyBox(this);
        }
    }
}
