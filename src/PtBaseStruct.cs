/*
 * Shared marshaling base for the wrapper's structures. Blit() sizes the object with MarshalSize,
 * allocates a zero-filled block through LocalAlloc from coredll and fills it with Blit(IntPtr).
 * Blit(IntPtr) returns the address just past what it wrote, so subclasses can chain fields. UnBlit
 * reads the object back. Sequential classes use the Marshal defaults, and variable-layout classes
 * override all three.
 */
using System;

using System.Runtime.InteropServices;

namespace TfmCENet
{
	/// <summary>
	/// Base class of all structures and unions used in the Turbo CENET wrapper class
	/// </summary>
	public abstract class PtBaseStruct
	{
        protected internal const int structByteAlignment = 4;

        protected internal const int INT_SIZE = 4;
        protected internal const int BYTE_SIZE = 1;

        internal const uint LMEM_FIXED = 0x0000;
        internal const uint LMEM_MOVEABLE = 0x0002;
        internal const uint LMEM_ZEROINIT = 0x0040;

        [DllImport("coredll.dll", EntryPoint = "LocalAlloc", SetLastError = true)]
        internal static extern IntPtr LocalAlloc(uint uFlags, uint uBytes);

        [DllImport("coredll.dll", EntryPoint = "LocalFree", SetLastError = true)]
        internal static extern IntPtr LocalFree(IntPtr hMem);

        protected internal int AlignStructSize(int size)
        {
            // Rounds up to a multiple of 4: 21 gives 21 + (4 - 1) % 4 = 24, while 20 gives 20 + 4
            // % 4 = 20.
            return (size + (structByteAlignment - size%structByteAlignment)%structByteAlignment);
        }

        protected internal virtual int MarshalSize()
        {
            return Marshal.SizeOf(this);
        }

        protected internal virtual IntPtr Blit()
        {
            int size = MarshalSize();

            // The returned block belongs to the caller; LocalFree is the matching release.
            IntPtr structPtr = LocalAlloc(LMEM_ZEROINIT, (uint)size);
            if (structPtr == IntPtr.Zero)
                return IntPtr.Zero;

            Blit(structPtr);

            return structPtr;
        }

        protected internal virtual IntPtr Blit(IntPtr structPtr)
        {
            if (structPtr == IntPtr.Zero)
                return IntPtr.Zero;

            Marshal.StructureToPtr(this, structPtr, false);

            return new IntPtr(structPtr.ToInt32() + MarshalSize());
        }

        protected internal virtual bool UnBlit(IntPtr structPtr)
        {
            if (structPtr == IntPtr.Zero)
                return false;

            Marshal.PtrToStructure(structPtr, this);

            return true;
        }
	}
}
