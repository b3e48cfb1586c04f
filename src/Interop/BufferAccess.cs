using System;
using System.Runtime.InteropServices;
using Windows.Storage.Streams;

namespace RemoteApp.Interop;

/// <summary>Reads the bytes out of a WinRT <see cref="IBuffer"/>.</summary>
internal static class BufferAccess
{
    // IBufferByteAccess, "{905a0fef-bc53-11df-8c49-001e4fc686da}".
    private static readonly Guid IBufferByteAccessIid = new("905a0fef-bc53-11df-8c49-001e4fc686da");

    /// <summary>
    /// Copies the first <paramref name="count"/> bytes of <paramref name="source"/> into the
    /// buffer's memory and sets its length. False when they don't fit or the buffer exposes no
    /// memory.
    /// </summary>
    public static unsafe bool Write(IBuffer buffer, byte[] source, int count)
    {
        if (count < 0 || count > source.Length || buffer.Capacity < (uint)count) return false;
        var unknown = WinRT.MarshalInspectable<IBuffer>.FromManaged(buffer);
        try
        {
            if (Marshal.QueryInterface(unknown, IBufferByteAccessIid, out var access) != 0) return false;
            try
            {
                // IBufferByteAccess::Buffer is the first method after IUnknown's three.
                byte* memory;
                var getBuffer = (delegate* unmanaged[Stdcall]<nint, byte**, int>)(*(void***)access)[3];
                if (getBuffer(access, &memory) != 0 || memory == null) return false;
                Marshal.Copy(source, 0, (nint)memory, count);
            }
            finally { Marshal.Release(access); }
        }
        finally { Marshal.Release(unknown); }
        buffer.Length = (uint)count;
        return true;
    }
}
