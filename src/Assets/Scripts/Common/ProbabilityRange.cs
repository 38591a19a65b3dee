using System;

namespace Assets.Scripts.Common
{
    /// <summary>
    /// A percentage drawn anew on each read, between Min and Max.
    /// </summary>
    [Serializable]
    public class ProbabilityRange
    {
        public float Min;
        public float Max;

        public ProbabilityRange(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public float Random
        {
            get { return UnityEngine.Random.Range(Min, Max); }
        }
    }
}
