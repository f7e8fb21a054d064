/*
 * Applies a by-reference transform to each element of a fresh copy of a struct array. The caller's
 * reference is replaced by the copy, even when nothing changes. It returns whether any call
 * reported a change.
 */
namespace Elvera.Services.CoreApi.Utils
{
    internal class ArrayExtensions
    {
        public delegate bool UpdateArrayTransform<T>(ref T x);

        public static bool Update<T>(ref T[] array, UpdateArrayTransform<T> transform) where T : struct
        {
            array = (T[])array.Clone();
            var updated = false;
            for (var i = 0; i < array.Length; ++i)
            {
                if (transform(ref array[i]))
                {
                    updated = true;
                }
            }

            return updated;
        }
    }
}
