/*
 * Runs frame-driven tweens without MonoBehaviours, and a host must call GameAnimator.Update every
 * frame. Factory methods create move, alpha, value or plain delay animations and append them to a
 * delayed queue. Update sorts that queue by start time, moves due entries into the active list and
 * calls Start on them, then advances each active entry with Play until it reports completion.
 * While an animation waits in the queue its time field holds an absolute start timestamp; once it
 * starts, the field holds progress from 0 to 1. Chained successors are kept out of the queue and
 * re-added with a fresh start time when their predecessor completes, and Stop discards everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameEngine.Tweens
{
    public static class GameAnimator
    {
        /// <summary>
        /// Earliest start time among queued animations. A value of 0 means not yet computed and -1
        /// means the queue emptied; both disable the start check below.
        /// </summary>
        private static float _nextAnimation = 0;
        /// <summary>
        /// Set by every AddAnimation so that the next Update re-sorts the queue.
        /// </summary>
        private static bool _updateAnimation;
        /// <summary>
        /// Raised by Stop so that loops in Update which run callbacks bail out once the lists have
        /// been cleared under them.
        /// </summary>
        private static bool _stop;

        //Для использования без монобехов
        public static void Update()
        {
            float time = Time.time;
            float deltaTime = Time.deltaTime;

            // A Stop made before this Update has already cleared both lists; only one made during
            // it may cut its loops short.
            _stop = false;

            //Движение
            if (_updateAnimation && delayed.Count > 0)
            {
                // Sorting by start time lets the loop below stop at the first entry that is not
                // yet due.
                delayed.Sort(CompareGameAnimation);
                _nextAnimation = delayed[0].time;

                // Animations never given a delay keep time 0. This floor keeps the start check,
                // which needs a positive value, enabled, so they start once game time passes 0.1
                // seconds.
                if (_nextAnimation <= 0) _nextAnimation = 0.1f;

                _updateAnimation = false;
            }

            if (_nextAnimation < time && _nextAnimation > 0)
            {
                // The count is captured first, so entries queued by start callbacks are not
                // visited this frame.
                for (int j = delayed.Count, i = 0; i < j; i++)
                {
                    if (delayed[i].time < time)
                    {
                        active.Add(delayed[i]);
                        delayed[i].Start();

                        // Every entry was due, so the whole list has started; entries that a start
                        // callback queued past it stay. A Stop from that callback has cleared it.
                        if (i == j - 1 && !_stop) delayed.RemoveRange(0, j);
                    }
                    else
                    {
                        // Reached the first entry that is not yet due: drop the i entries already
                        // started and remember the new head's time. Example: queued times 1.0, 1.2
                        // and 3.0 at time 2.0 start two entries, keep one and set the next check
                        // to 3.0.
                        delayed.RemoveRange(0, i);

                        if (delayed.Count > 0)
                            _nextAnimation = delayed[0].time;
                        else
                            _nextAnimation = -1;
                        break;
                    }

                    if (_stop) break;
                }
            }

            // Iterates backwards so that RemoveAt does not skip the next entry.
            for (int i = active.Count - 1; i >= 0; i--)
            {
                // Stopped animations are dropped without a final frame or an OnComplete call.
                if (active[i].markStop)
                {
                    active.RemoveAt(i);
                    continue;
                }

                if (active[i].Play(deltaTime))
                {
                    // A completion callback that called Stop has already emptied the list, so
                    // removing index i would throw.
                    if (_stop) break;

                    active.RemoveAt(i);
                }

                if (_stop) break;
            }

            if (_stop) _stop = false;
        }

        public static void Stop()
        {
            // Running animations get no completion callback, and their chained successors are
            // never queued.
            active.Clear();
            delayed.Clear();
            _stop = true;
        }

        public static MoveAnimation Move(Transform transform, Vector3 to, float time)
        {
            // The start point is the transform's localPosition when Move is called, not when the
            // tween actually starts.
            return Move(transform, transform.localPosition, to, time);
        }

        public static MoveAnimation Move(Transform transform, Vector3 from, Vector3 to, float time)
        {
            var anim = new MoveAnimation()
            {
                transform = transform,
                from = from,
                to = to,
                speed = time
            };

            // The new animation has time 0, so it starts on the next Update unless SetDelay is
            // chained before then.
            AddAnimation(anim);

            return anim;
        }

        public static AlphaAnimation Alpha(AnimatedAlpha alpha, float to, float time)
        {
            return Alpha(alpha, alpha.alpha, to, time);
        }

        public static AlphaAnimation AlphaAndBreak(AnimatedAlpha alpha, float to, float time)
        {
            return AlphaAndBreak(alpha, alpha.alpha, to, time);
        }

        public static AlphaAnimation Alpha(AnimatedAlpha alpha, float from, float to, float time)
        {
            var anim = new AlphaAnimation()
            {
                alpha = alpha,
                from = from,
                to = to,
                speed = time
            };

            AddAnimation(anim);

            return anim;
        }

        public static AlphaAnimation AlphaAndBreak(AnimatedAlpha alpha, float from, float to, float time)
        {
            // Cancels the first unstopped animation found on the same AnimatedAlpha, checking
            // queued ones before running ones, so two fades do not fight over its alpha.
            StopAnimation(FindAnimation(alpha));
            return Alpha(alpha, from, to, time);
        }

        public static ValueAnimation Value(float from, float to, float time, Action<float> onValue)
        {
            var v = new ValueAnimation()
            {
                from = from,
                to = to,
                speed = time,
                OnValue = onValue
            };

            AddAnimation(v);

            return v;
        }

        /// <summary>
        /// A plain BaseAnimation whose DoPlay jumps to the end, so it completes on its first Play
        /// after delay seconds and then runs onComplete.
        /// </summary>
        public static BaseAnimation Delay(float delay, Action onComplete = null)
        {
            var b = new BaseAnimation()
            {
                delay = delay,
                OnComplete = onComplete,
                speed = 1
            };

            b.SetDelay(delay);

            AddAnimation(b);

            return b;
        }

        internal static void RemoveAnimation(BaseAnimation anim)
        {
            // Takes an animation out of both lists without marking it stopped. SetNextAnimation
            // relies on this to hold a successor back until its predecessor completes.
            if (anim == null) return;

            if (delayed.Contains(anim))
                delayed.Remove(anim);

            if (active.Contains(anim))
                active.Remove(anim);
        }

        /// <summary>
        /// Appends without ordering; the sort in the next Update restores the order.
        /// </summary>
        internal static void AddAnimation(BaseAnimation anim)
        {
            delayed.Add(anim);
            _updateAnimation = true;
        }

        public static void StopAnimation(BaseAnimation anim)
        {
            // A queued animation is removed outright, while a running one is only marked so that
            // Update drops it; Stoped reports true in both cases.
            if (anim == null) return;

            if (delayed.Contains(anim)) delayed.Remove(anim);
            anim.markStop = true;
        }

        /// <summary>
        /// Matches by reference against each animation's target, which is the transform, the
        /// AnimatedAlpha, the value callback or, for a plain delay, its OnComplete delegate.
        /// </summary>
        private static BaseAnimation FindAnimation(object obj)
        {
            for (int i = 0; i < delayed.Count; i++)
            {
                if (delayed[i].target == obj && delayed[i].markStop == false)
                    return delayed[i];
            }

            for (int i = 0; i < active.Count; i++)
            {
                if (active[i].target == obj && active[i].markStop == false)
                    return active[i];
            }

            return null;
        }

        static List<BaseAnimation> delayed = new List<BaseAnimation>();
        static List<BaseAnimation> active = new List<BaseAnimation>();

        /// <summary>
        /// Orders queued animations by the absolute start timestamp held in time.
        /// </summary>
        private static int CompareGameAnimation(BaseAnimation a1, BaseAnimation a2)
        {
            return a1.time.CompareTo(a2.time);
        }
    }

    /// <summary>
    /// Base tween: speed is the duration in seconds, delay is the wait before starting, and
    /// subclasses apply the progress in DoPlay.
    /// </summary>
    public class BaseAnimation
    {
        internal Action OnComplete;
        internal Action OnStart;
        internal float delay;
        internal float speed;
        /// <summary>
        /// Absolute start timestamp while queued; after Start resets it, progress from 0 to 1.
        /// </summary>
        internal float time;
        /// <summary>
        /// Set by StopAnimation; Update removes marked animations from the active list.
        /// </summary>
        internal bool markStop;

        public bool Stoped
        {
            get { return markStop; }
        }

        /// <summary>
        /// Successors queued when this animation completes, each starting delay seconds after that
        /// moment.
        /// </summary>
        protected List<BaseAnimation> nextAnimations;

        /// <summary>
        /// Update function
        /// </summary>
        /// <param name="dt">Delta Time</param>
        /// <returns>true if out of time</returns>
        public bool Play(float dt)
        {
            // Example: speed 0.2 with dt 0.05 adds 0.25 per frame, so the tween finishes on the
            // fourth frame, and time is clamped to exactly 1 for the last DoPlay.
            time += dt / speed;
            if (time >= 1)
            {
                time = 1;
                DoPlay();
                OnAnimationComplete();
                return true;
            }
            else
            {
                DoPlay();
                return false;
            }
        }

        public object target
        {
            get { return GetTarget(); }
        }

        /// <summary>
        /// A plain animation has no object to animate, so its completion delegate serves as its
        /// identity for FindAnimation.
        /// </summary>
        protected virtual object GetTarget()
        {
            return OnComplete;
        }

        protected virtual void DoPlay()
        {
            // Jumps straight to the end, so a plain animation finishes on its first Play.
            time = 1;
        }

        internal virtual void Start()
        {
            // Switches time from a start timestamp to progress. OnStart fires once and is then
            // cleared.
            time = 0;

            if (OnStart != null)
            {
                OnStart();
                OnStart = null;
            }
        }

        protected virtual void OnAnimationComplete()
        {
            if (OnComplete != null)
                OnComplete();

            if (nextAnimations != null)
            {
                for (int i = 0; i < nextAnimations.Count; i++)
                {
                    // Each successor gets an absolute start time of now plus its own delay before
                    // it is queued.
                    nextAnimations[i].time = Time.time + nextAnimations[i].delay;
                    GameAnimator.AddAnimation(nextAnimations[i]);
                }
            }
        }

        public BaseAnimation SetOnComplete(Action onComplete)
        {
            if (OnComplete == null)
            {
                OnComplete = onComplete;
            }
            else
            {
                // Later handlers are combined with earlier ones rather than replacing them. For a
                // plain delay this also changes the delegate that FindAnimation matches.
                OnComplete += onComplete;
            }

            return this;
        }

        public BaseAnimation SetOnStart(Action onStart)
        {
            if (OnStart == null)
            {
                OnStart = onStart;
            }
            else
            {
                OnStart += onStart;
            }

            return this;
        }

        public BaseAnimation SetDelay(float delay)
        {
            this.delay = delay;
            // Stores an absolute timestamp, so it delays the start only if called while the
            // animation is still queued.
            this.time = Time.time + delay;

            return this;
        }

        public BaseAnimation SetNextAnimation(BaseAnimation anim)
        {
            if (nextAnimations == null)
            {
                nextAnimations = new List<BaseAnimation>();
            }

            nextAnimations.Add(anim);

            // The successor was already queued by its factory method; removing it keeps it from
            // starting on its own before this animation completes.
            GameAnimator.RemoveAnimation(anim);

            return this;
        }

        public BaseAnimation SetPrevAnimation(BaseAnimation anim)
        {
            // Chains in reverse: this animation waits for anim to complete.
            anim.SetNextAnimation(this);
            return this;
        }

        public void Log()
        {
            Debug.Log(this.time);
        }
    }

    public class ValueAnimation : BaseAnimation
    {
        internal Action<float> OnValue;
        internal float from;
        internal float to;

        protected override void DoPlay()
        {
            // Interpolates linearly from from to to by progress and passes the result to OnValue
            // on every frame.
            OnValue(Mathf.Lerp(from, to, time));
        }

        protected override object GetTarget()
        {
            return OnValue;
        }
    }

    public class MoveAnimation : BaseAnimation
    {
        internal Transform transform;
        internal Vector3 from;
        internal Vector3 to;

        protected override void DoPlay()
        {
            // Overwrites localPosition every frame, so other movement of the transform is lost
            // while the tween runs.
            transform.localPosition = Vector3.Lerp(from, to, time);
        }

        protected override object GetTarget()
        {
            return transform;
        }
    }

    public class AlphaAnimation : BaseAnimation
    {
        internal AnimatedAlpha alpha;
        internal float from;
        internal float to;

        protected override void DoPlay()
        {
            alpha.alpha = Mathf.Lerp(from, to, time);
        }

        protected override object GetTarget()
        {
            return alpha;
        }
    }
}
