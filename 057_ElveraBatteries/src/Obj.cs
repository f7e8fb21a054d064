/*
 * Inlined null checks for reference types and nullable structs.
 */
using System.Runtime.CompilerServices;

namespace Elvera.Batteries
{
    public static class Obj
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsNotNull<T>(this T target) where T : class => !IsNull(target);

        /// <summary>
        /// ReferenceEquals ignores any overloaded == or Equals, so only a real null reference
        /// counts.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsNull<T>(T target) where T : class => ReferenceEquals(target, default(T));

        /// <summary>
        /// True when the nullable holds no value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool IsNull<T>(T? target) where T : struct => target == null;
    }
}
