/*
 * Holds the shared library name, core lifecycle, logging, version and update-signature calls,
 * identity queries, core session and display controls, and helpers that turn native UTF-8 pointers
 * into managed strings. Strings obtained through TakeString are released with ra_string_free.
 * Strings read through BorrowString are left to the library.
 */
using System.Runtime.InteropServices;

namespace RemoteApp.Interop;

/// <summary>
/// Thin <c>LibraryImport</c> bindings over the native <c>remoteapp_ffi</c> library,
/// plus helpers that read the UTF-8 strings it hands back.
/// </summary>
internal static partial class Native
{
    /// <summary>
    /// No extension or prefix is given, so the runtime's native-library probing adds the platform's
    /// naming for each OS.
    /// </summary>
    private const string Lib = "remoteapp_ffi";

    /// <summary>
    /// Windows API call; a result of 96 corresponds to 100% scaling.
    /// </summary>
    [LibraryImport("user32.dll", EntryPoint = "GetDpiForWindow")]
    internal static partial uint GetDpiForWindow(nint hwnd);

    // ---- panic / diagnostics plumbing ---------------------------------------
    [LibraryImport(Lib)] internal static partial void ra_core_free(nint core);
    [LibraryImport(Lib)] internal static partial nint ra_diagnostics_report(nint core);
    /// <summary>
    /// Read through BorrowString by LastError below, so this pointer is never passed to
    /// ra_string_free.
    /// </summary>
    [LibraryImport(Lib)] internal static partial nint ra_last_error();
    [LibraryImport(Lib)] internal static partial void ra_string_free(nint s);

    // ---- OS power-throttle opt-out ------------------------------------------
    [LibraryImport(Lib)] internal static partial void ra_keep_process_responsive();

    // ---- Build provenance ---------------------------------------------------
    [LibraryImport(Lib)] internal static partial nint ra_version();
    [LibraryImport(Lib)] internal static partial nint ra_update_url();

    /// <summary>
    /// The native side receives only a pointer to each array, so jsonLen and sigLen must not exceed
    /// the actual array lengths.
    /// </summary>
    [LibraryImport(Lib)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_update_verify(byte[] json, nuint jsonLen, byte[] sig, nuint sigLen);

    // ---- Core identity / logging ---------------------------------------------
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial nint ra_core_new(string configDir);

    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial void ra_log_init(string filter);

    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial nint ra_log_init_file(string filter, string path);

    [LibraryImport(Lib)] internal static partial nint ra_core_public_key(nint core);
    [LibraryImport(Lib)] internal static partial nint ra_core_fingerprint(nint core);
    [LibraryImport(Lib)] internal static partial nint ra_core_device_name(nint core);
    [LibraryImport(Lib)] internal static partial nint ra_core_os(nint core);

    // ---- Core / session -------------------------------------------------------
    [LibraryImport(Lib)] internal static partial void ra_session_free(nint session);
    /// <summary>
    /// Modifier bytes across the input calls are built from the InputMods flags, so a new bit must
    /// be added there and natively together.
    /// </summary>
    [LibraryImport(Lib)] internal static partial void ra_session_pointer_move(nint session, float x, float y, byte mods);
    [LibraryImport(Lib)] internal static partial void ra_session_release_all(nint session);
    // multi-monitor protocol
    [LibraryImport(Lib)] internal static partial void ra_session_select_display(nint session, byte stream);
    /// <summary>
    /// streams must stay pinned for the call, and count is the number of byte entries.
    /// </summary>
    [LibraryImport(Lib)] internal static unsafe partial void ra_session_set_displays(nint session, byte* streams, nuint count);
    [LibraryImport(Lib)] internal static partial void ra_session_set_input_target(nint session, byte display);
    [LibraryImport(Lib)] internal static partial void ra_session_set_quality(nint session, uint preset);
    [LibraryImport(Lib)] internal static partial uint ra_viewer_default_quality(nint core);
    [LibraryImport(Lib)] internal static partial nint ra_session_peer_ip(nint session);

    // ---- Contacts store ------------------------------------------------------
    [LibraryImport(Lib)] internal static partial nint ra_contacts_json(nint core);

    // ---- Account + remote profiles -------------------------------------------
    [LibraryImport(Lib)] internal static partial nint ra_account_status(nint core);
    [LibraryImport(Lib)] internal static partial void ra_account_logout(nint core);
    [LibraryImport(Lib)] internal static partial nint ra_account_info(nint core);
    [LibraryImport(Lib)] internal static partial nint ra_profile_status(nint core);

    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial nint ra_profile_apply(nint core, string source);

    // ---- String helpers --------------------------------------------------------
    // Reads an owned native string and releases it with ra_string_free.
    internal static string TakeString(nint pointer)
    {
        // A null pointer returns empty without calling ra_string_free. Callers therefore cannot
        // tell a null result from an empty native string.
        if (pointer == 0)
            return string.Empty;
        // The finally block releases the pointer even if decoding throws, so the pointer must not
        // be used again after this call.
        try
        {
            return Marshal.PtrToStringUTF8(pointer) ?? string.Empty;
        }
        finally
        {
            ra_string_free(pointer);
        }
    }

    // Reads a borrowed native string; the library keeps ownership.
    internal static string BorrowString(nint pointer)
        => pointer == 0 ? string.Empty : Marshal.PtrToStringUTF8(pointer) ?? string.Empty;

    /// <summary>
    /// Borrowed, not taken: the string stays owned by the library, and an absent error reads as an
    /// empty string.
    /// </summary>
    internal static string LastError() => BorrowString(ra_last_error());
}
