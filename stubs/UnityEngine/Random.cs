// Stand-in for UnityEngine.Random: a generator with the engine's ranges:
// float Range is inclusive, int Range excludes its upper bound.
namespace UnityEngine
{
    public class Random
    {
        private static readonly System.Random s_Random = new System.Random();

        public static float value
        {
            get { return (float)s_Random.NextDouble(); }
        }

        public static float Range(float min, float max)
        {
            return min + (float)s_Random.NextDouble() * (max - min);
        }

        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return s_Random.Next(min, max);
        }
    }
}
