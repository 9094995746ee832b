// Stand-in for Unity's Random (UnityEngine): Range (int: max exclusive, float: max inclusive), value; setting "random.seed" makes runs repeatable.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random rng;

        static System.Random Rng
        {
            get
            {
                if (rng == null)
                    rng = int.TryParse(Engine.Setting("random.seed", null), out int seed) ? new System.Random(seed) : new System.Random();
                return rng;
            }
        }

        public static int Range(int min, int max) => max <= min ? min : Rng.Next(min, max);

        public static float Range(float min, float max) => min + (max - min) * value;

        public static float value => (float)(Rng.Next(0, 16777217) / 16777216.0);
    }
}
