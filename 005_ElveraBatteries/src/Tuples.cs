namespace Elvera.Batteries
{
    public static class Tuples
    {
        public static T2 Second<T1, T2>((T1, T2) pair)
        {
            return pair.Item2;
        }
    }
}
