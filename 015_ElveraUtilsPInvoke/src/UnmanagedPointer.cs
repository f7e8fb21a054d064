/*
 * Copies a managed structure into unmanaged global heap memory and frees it on Dispose, so native
 * calls can be given the structure as a raw pointer.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Elvera.Utils.PInvoke
{
    using static Marshal;
    using static Interlocked;

    public static class UnmanagedPointer
    {
        public static UnmanagedPointer<T> FromStructure<T>(T structure) where T : struct =>
            new UnmanagedPointer<T>(structure);
    }

    public struct UnmanagedPointer<T> : IDisposable where T : struct 
    {
        public IntPtr Pointer;

        public UnmanagedPointer(T structure)
        {
            Pointer = AllocHGlobal(SizeOf<T>());
            // Passing false is correct because the block was just allocated and holds no earlier
            // marshaled data to release.
            StructureToPtr(structure, Pointer, false);
        }

        public void Dispose()
        {
            // Zero is swapped in before freeing, so a repeated Dispose on this instance finds zero
            // and does nothing.
            IntPtr oldPointer = Exchange(ref Pointer, IntPtr.Zero);
            if (oldPointer != IntPtr.Zero)
            {
                DestroyStructure<T>(oldPointer);
                FreeHGlobal(oldPointer);
            }
        }
    }
}
