using UnityEngine;

namespace Assets.Scripts.Common
{
    public static class Utility
    {
        /// <summary>
        /// Returns 0 to mod - 1 from a 0..99 roll, like the builders' own GetRandom.
        /// </summary>
        public static int GetRandom(int mod)
        {
            var a = Random.Range(0, 100);
            return a % mod;
        }
    }
}
