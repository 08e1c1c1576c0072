/*
 * Serializable min/max pair that yields random floats or ints within its bounds; when max is not
 * above min, min is returned instead.
 */
using System;
using UnityEngine;

namespace Renvefen.Framework
{
    [Serializable]
    public struct FloatRange
    {
        public float min;
        public float max;

        public float Random()
        {
            if (max <= min)
            {
                return min;
            }
            
            return UnityEngine.Random.Range(min, max);
        }
        
        public int RandomInt()
        {
            if (max <= min)
            {
                return (int)min;
            }
            
            // Unity's int Range excludes max, so min 1.9 and max 3.7 become Range(1, 3) and give 1
            // or 2.
            return UnityEngine.Random.Range((int)min, (int)max);
        }
    }
}
