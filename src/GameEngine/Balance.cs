/*
 * Picks box types by weighted chance from settings set in the Unity editor. The first call to
 * GetRandom or GetNumber builds two static BalanceChoice tables, so later calls reuse them.
 * Because the tables are static, all Balance instances share whichever settings were loaded first.
 * GetRandom draws from every type with a nonzero chance, and GetNumber draws only from the number
 * types.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameEngine
{
    public class Balance : ScriptableObject
    {
        [SerializeField]
        private BalanceSetting[] settings;

        private static BalanceChoice choice;
        private static BalanceChoice choiceNumber;

        public int GetRandom()
        {
            if (choice == null)
                Init();
            // Random.Range with ints excludes its upper bound, so the draw falls in
            // 0..ChanceTotal-1. With an empty table it returns 0, and Choice then returns -1.
            return choice.Choice(UnityEngine.Random.Range(0, choice.ChanceTotal));
        }

        public int GetNumber()
        {
            if (choiceNumber == null)
                Init();
            return choiceNumber.Choice(UnityEngine.Random.Range(0, choiceNumber.ChanceTotal));
        }

        private void Init()
        {
            // Both tables are filled in one pass, so a call to either getter sets up the other as
            // well.
            choice = new BalanceChoice();
            choiceNumber = new BalanceChoice();
            for (int i = 0; i < settings.Length; i++)
            {
                choice.Add((int)settings[i].Type, settings[i].Chance);
                // Only types from Num1 to Num7 by enum value feed GetNumber, so it never returns a
                // lock or bomb.
                if (settings[i].Type >= BoxType.Num1 && settings[i].Type <= BoxType.Num7)
                    choiceNumber.Add((int)settings[i].Type, settings[i].Chance);
            }
        }
    }

    [Serializable]
    public class BalanceSetting
    {
        public int Chance;
        public BoxType Type;
    }

    public class BalanceChoice
    {
        public int ChanceTotal;

        private List<int> IDs = new List<int>();

        private List<int> Chances = new List<int>();

        public void Clear()
        {
            IDs.Clear();
            Chances.Clear();
            ChanceTotal = 0;
        }

        /// <summary>
        /// Entries with zero chance are skipped so they can never be picked. Negative chances are
        /// not filtered and would lower ChanceTotal.
        /// </summary>
        public void Add(int id, int chance)
        {
            if (chance == 0)
                return;
            IDs.Add(id);
            Chances.Add(chance);
            ChanceTotal += chance;
        }

        /// <summary>
        /// Walks the cumulative weights. With chances [3,5] and choice 4: 4 is not below 3, so
        /// choice becomes 1, which is below 5, and IDs[1] is returned.
        /// </summary>
        public int Choice(int choice)
        {
            // Any value outside 0..ChanceTotal-1 gives -1 rather than an id.
            if (choice < 0 || ChanceTotal <= choice)
                return -1;

            for (int i = 0; i < Chances.Count; i++)
            {
                if (choice < Chances[i])
                    return IDs[i];
                choice -= Chances[i];
            }
            return -1;
        }
    }
}
