/*
 * Server reply to a support-code activation: after the base fields it reads promo, value and type
 * from the hashtable, defaulting to NaN, 0 and 0.
 */
using System.Collections;
using UnityEngine;

namespace GameEngine
{
    public class PromoResult : ServerResponce
    {
        public string promo;
        public int value;
        public int type;
        public override void Apply(Hashtable hash)
        {
            base.Apply(hash);
            promo = hash.ToStr("promo", "NaN");
            value = hash.ToInt("value", 0);
            type = hash.ToInt("type", 0);
        }
    }
}
