/*
 * Declares the native calls for running as a host (listener, passwords, approval, direct and
 * passwordless switches), settings password, rendezvous registration and lookup, viewer connection
 * and input, and viewer preferences. It also defines the enums and sequential structs that cross
 * the boundary. Host and rendezvous events arrive through a RaHostDelegate, and viewer events
 * through a RaViewerDelegate. Each of these is a pair of raw pointers (context and callback) that
 * native code calls with RaHostEvent or RaViewerEvent by value. All enums rely on implicit
 * numbering, so their member order is part of the native contract.
 */
using System;
using System.Runtime.InteropServices;

namespace RemoteApp.Interop;
// Native interop — host/viewer hosting FFI plus shared enums and delegate types.
internal static partial class Native
{
    // ---- Host (start/stop a passive listener; peer-auth crosses via the event delegate) ----
    [LibraryImport(Lib)] internal static partial ushort ra_host_start(nint core, ushort port, RaHostDelegate del);
    /// <summary>
    /// ra_host_start takes the delegate struct by value, so native code keeps only the two raw
    /// pointers, and whatever they refer to must stay valid while host events can still fire.
    /// </summary>
    [LibraryImport(Lib)] internal static partial void ra_host_stop(nint core);
    [LibraryImport(Lib)] internal static partial ushort ra_host_port(nint core);
    [LibraryImport(Lib)] internal static partial nint ra_host_session_password(nint core);
    [LibraryImport(Lib)] internal static partial nint ra_host_rotate_session_password(nint core);

    /// <summary>
    /// The password crosses as a temporary UTF-8 buffer, and success comes back as a one-byte bool.
    /// </summary>
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_host_set_unattended_password(nint core, string password);

    [LibraryImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_host_has_unattended_password(nint core);

    /// <summary>
    /// U1 on a parameter keeps a bool one byte wide going into native code, matching the one-byte
    /// return values elsewhere; without it the default is a four-byte Win32 BOOL.
    /// </summary>
    [LibraryImport(Lib)]
    internal static partial void ra_host_resolve_approval(nint core, uint requestId, [MarshalAs(UnmanagedType.U1)] bool granted);

    [LibraryImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_host_allow_passwordless(nint core);

    /// <summary>
    /// Each setter returns a one-byte bool of its own, separate from the getter above it.
    /// </summary>
    [LibraryImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_host_set_allow_passwordless(nint core, [MarshalAs(UnmanagedType.U1)] bool allow);

    [LibraryImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_host_direct_enabled(nint core);

    [LibraryImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_host_set_direct_enabled(nint core, [MarshalAs(UnmanagedType.U1)] bool enabled);

    // ---- Settings password ----
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_settings_verify_password(nint core, string password);

    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_settings_set_password(nint core, string password);

    [LibraryImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_settings_password_is_default(nint core);

    // ---- Rendezvous transport (server registration + ID resolution) ----
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_rendezvous_set_server(nint core, string address);

    /// <summary>
    /// Rendezvous reuses RaHostDelegate, so its events arrive with the Rendezvous* kinds of
    /// RaHostEventKind through the same callback shape as host events.
    /// </summary>
    [LibraryImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_rendezvous_start(nint core, RaHostDelegate del);

    [LibraryImport(Lib)] internal static partial void ra_rendezvous_stop(nint core);
    [LibraryImport(Lib)] internal static partial uint ra_rendezvous_status(nint core);
    [LibraryImport(Lib)] internal static partial void ra_rendezvous_retry_now(nint core);
    [LibraryImport(Lib)] internal static partial void ra_rendezvous_reconnect(nint core);
    [LibraryImport(Lib)] internal static partial uint ra_rendezvous_device_id(nint core);
    /// <summary>
    /// Returns a plain int, not a one-byte bool like the other yes/no queries here.
    /// </summary>
    [LibraryImport(Lib)] internal static partial int ra_rendezvous_is_online(nint core, uint id);

    /// <summary>
    /// Only the pointer and count cross the boundary, so ids must stay pinned for the call, and
    /// count is the number of uint entries, not bytes.
    /// </summary>
    [LibraryImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe partial bool ra_rendezvous_query_presence(nint core, uint* ids, nuint count);

    [LibraryImport(Lib)] internal static partial nint ra_rendezvous_server(nint core);

    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_rendezvous_set_extra_servers(nint core, string list);

    [LibraryImport(Lib)] internal static partial nint ra_rendezvous_extra_servers(nint core);
    /// <summary>
    /// Unlike the other rendezvous calls, this takes no core handle.
    /// </summary>
    [LibraryImport(Lib)] internal static partial nint ra_rendezvous_default_server();

    // ---- Session (connect as a viewer) ----
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial nint ra_session_connect(nint core, string address, string key, string password, RaSessionMode mode, RaViewerDelegate del);

    /// <summary>
    /// Same as ra_session_connect, but the peer is named by a numeric device id instead of an
    /// address and key.
    /// </summary>
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial nint ra_session_connect_by_id(nint core, uint deviceId, string password, RaSessionMode mode, RaViewerDelegate del);

    // ---- Live input shipping ----
    [LibraryImport(Lib)]
    internal static partial void ra_session_pointer_button(nint session, float x, float y, byte button, [MarshalAs(UnmanagedType.U1)] bool pressed, byte mods);

    /// <summary>
    /// dx and dy are floats, and precise is one byte, so fine-grained deltas pass through without
    /// rounding.
    /// </summary>
    [LibraryImport(Lib)]
    internal static partial void ra_session_scroll(nint session, float x, float y, float dx, float dy, [MarshalAs(UnmanagedType.U1)] bool precise, byte mods);

    /// <summary>
    /// The key is a ushort HID usage rather than a character; text entry goes through
    /// ra_session_text instead.
    /// </summary>
    [LibraryImport(Lib)]
    internal static partial void ra_session_key(nint session, ushort hid, [MarshalAs(UnmanagedType.U1)] bool pressed, byte mods);

    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial void ra_session_text(nint session, string text);

    [LibraryImport(Lib)]
    internal static partial void ra_session_set_host_privacy(nint session, [MarshalAs(UnmanagedType.U1)] bool blankScreen, [MarshalAs(UnmanagedType.U1)] bool blockInput);

    // ---- Viewer preferences ----
    [LibraryImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_viewer_set_default_quality(nint core, uint preset);

    [LibraryImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_viewer_adapt_shortcuts(nint core);

    [LibraryImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_viewer_set_adapt_shortcuts(nint core, [MarshalAs(UnmanagedType.U1)] bool enabled);

    [LibraryImport(Lib)]
    internal static partial void ra_session_set_video_paused(nint session, [MarshalAs(UnmanagedType.U1)] bool paused);

    /// <summary>
    /// Values are implicit from 0 (Ok = 0 … Denied = 6), so inserting or reordering members shifts
    /// the numbers native code sends.
    /// </summary>
    internal enum RaAuth : uint
    {
        Ok,
        PendingUserApproval,
        BadPassword,
        Throttled,
        NoAccessConfigured,
        Blocked,
        Denied,
    }
    /// <summary>
    /// Ten members numbered 0 to 9 by position, for example PlanLimit = 9.
    /// </summary>
    internal enum RaDisconnect : uint
    {
        UserClosed,
        HostRevoked,
        VersionMismatch,
        AuthFailed,
        Busy,
        Internal,
        IdleTimeout,
        ConnectFailed,
        NoDisplay,
        PlanLimit,
    }
    internal enum RaSessionMode : uint
    {
        Control,
        View,
        Files,
    }
    /// <summary>
    /// Distinct bits combine, for example Shift | Ctrl = 3 and Ctrl | Alt | Meta = 14, and fit in
    /// the byte the input calls take.
    /// </summary>
    [Flags]
    internal enum Mods : byte
    {
        None = 0,
        Shift = 1,
        Ctrl = 2,
        Alt = 4,
        Meta = 8,
        CapsLock = 16,
    }
    /// <summary>
    /// Sequential layout means field order and types must match the native struct exactly. Text and
    /// Sample are raw pointers that are not read or freed automatically.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct RaViewerEvent
    {
        public RaViewerEventKind Kind;
        public nint Text;
        public uint Code;
        public uint Width;
        public uint Height;
        public nint Sample;
        public RaStats Stats;
        public ulong FileTransferred;
        public ulong FileTotal;
    }
    internal enum RaViewerEventKind : uint
    {
        Connected,
        Auth,
        Started,
        VideoSize,
        Sample,
        Stats,
        HostPrivacy,
        FileIncoming,
        FileProgress,
        FileComplete,
        FileFailed,
        Disconnected,
        FsListing,
        FsDone,
        FileOutgoing,
    }
    /// <summary>
    /// LatencyValid is marshalled as one byte, so the ulong counters after it sit wherever native
    /// alignment puts them after a one-byte bool.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct RaStats
    {
        public float Fps, Loss;
        public uint Kbps, RttUs, LatencyMs;
        [MarshalAs(UnmanagedType.U1)]
        public bool LatencyValid;
        public ulong FramesReceived;
        public ulong SlicesRecovered;
        public ulong Retransmits;
    }
    /// <summary>
    /// Cdecl must match the native caller. A pointer made from a managed delegate with
    /// Marshal.GetFunctionPointerForDelegate stays valid only while that delegate is reachable.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void RaViewerEventProc(nint ctx, RaViewerEvent evt);
    /// <summary>
    /// OnEvent is meant to point at a RaViewerEventProc-shaped function, and Ctx is handed back to
    /// it unchanged as its first argument.
    /// </summary>
    internal struct RaViewerDelegate { public nint Ctx; public nint OnEvent; }
    /// <summary>
    /// Nine kinds numbered 0 to 8 by position, for example ApprovalRequested = 8.
    /// </summary>
    internal enum RaHostEventKind : uint
    {
        Listening,
        PeerConnected,
        PeerAuthenticated,
        PeerDisconnected,
        Error,
        RendezvousConnecting,
        RendezvousRegistered,
        RendezvousDisconnected,
        ApprovalRequested,
    }
    /// <summary>
    /// A smaller sibling of RaViewerEvent with only kind, text pointer and code, laid out in that
    /// order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct RaHostEvent
    {
        public RaHostEventKind Kind;
        public nint Text;
        public uint Code;
    }
    [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
    internal delegate void RaHostEventProc(nint ctx, RaHostEvent evt);
    internal struct RaHostDelegate { public nint Ctx; public nint OnEvent; }
}
