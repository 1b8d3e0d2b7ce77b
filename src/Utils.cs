/*
 * A shared random source and two helpers built on it.
 */
using System;

namespace WpfGA
{
    class Utils
    {
        public static Random GlobalRandom = new Random();
        /// <summary>
        /// Returns the numbers 0 to n-1 in random order using a Fisher–Yates shuffle; zero gives an
        /// empty array.
        /// </summary>
        public static int[] GetRandomPermutationMask(int numberOfElements)
        {
            int[] mask = new int[numberOfElements];

            for (int i = 0; i < numberOfElements; i++)
            {
                mask[i] = i;
            }

            for (int perm = numberOfElements; perm > 1; perm--)
            {
                int randPos = GlobalRandom.Next(perm);
                int tempColNum = mask[randPos];
                mask[randPos] = mask[perm - 1];
                mask[perm - 1] = tempColNum;
            }
            return mask;
        }


        /// <summary>
        /// True when probability is at least a draw from [0,1), so a probability of 1 or more
        /// always succeeds and a negative one never does.
        /// </summary>
        public static bool HasEventHappened(double probability)
        {
            if (probability >= GlobalRandom.NextDouble())
                return true; else return false;
        }
    }
}
