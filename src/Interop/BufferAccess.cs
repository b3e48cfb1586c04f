using System;
using System.Runtime.InteropServices;
using Windows.Storage.Streams;

namespace RemoteApp.Interop;

/// <summary>Reads the bytes out of a WinRT <see cref="IBuffer"/>.</summary>
internal static class BufferAccess
{
    // IBufferByteAccess, "{905a0fef-bc53-11df-8c49-001e4fc686da}".
    private static readonly Guid IBufferByteAccessIid = new("905a0fef-bc53-11df-8c49-001e4fc686da");
}
