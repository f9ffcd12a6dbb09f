// The Unity stand-in: UnityEngine.Random, a seeded pseudo-random source.
namespace UnityEngine
{
    public sealed class Random
    {
        private static System.Random ms_Random = new System.Random();

        public static float value
        {
            // Never reaches 1 or max, unlike Unity's inclusive value and float Range.
            get { return (float)ms_Random.NextDouble(); }
        }

        public static float Range(float min, float max)
        {
            return min + (float)ms_Random.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return ms_Random.Next(min, max);
        }

        public static Quaternion rotation
        {
            get { return Quaternion.Euler(Range(0f, 360f), Range(0f, 360f), Range(0f, 360f)); }
        }
    }
}
