/*
 * Declares UTF-8 native entry points for sending files, commands on a remote directory tree, the
 * contacts store, key trust and account calls. Each one is a source-generated LibraryImport stub
 * on the shared partial Native class, and takes a session or core handle as its first argument.
 * Every string argument is converted to a temporary null-terminated UTF-8 buffer for the call.
 * Every bool result is read as a single byte.
 */
using System.Runtime.InteropServices;

namespace RemoteApp.Interop;
// Native interop — file transfer, remote-directory operations, contacts,
// key trust and account management.
internal static partial class Native
{
    // ---- Files browser ----
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial uint ra_session_send_file(nint session, string path);

    /// <summary>
    /// Unlike send_file, this takes all paths as one string and returns a one-byte bool instead of
    /// a uint; x and y pass through unchanged as floats.
    /// </summary>
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_session_drop_files(nint session, string paths, float x, float y);

    // ---- Remote filesystem ops, correlated by requestId ----
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial void ra_session_fs_list(nint session, uint requestId, string path);

    /// <summary>
    /// Like fs_list, this returns nothing, so any result can only reach managed code later, tied to
    /// the requestId the caller chose.
    /// </summary>
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial void ra_session_fs_mkdir(nint session, uint requestId, string path, string name);

    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial void ra_session_fs_delete(nint session, uint requestId, string path);

    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial void ra_session_fs_rename(nint session, uint requestId, string path, string newName);

    /// <summary>
    /// Download and upload take no requestId and return a uint, unlike the list, mkdir, delete and
    /// rename calls above.
    /// </summary>
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial uint ra_session_fs_download(nint session, string remotePath, string localDir);

    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial uint ra_session_fs_upload(nint session, string localPath, string remoteDir);

    // ---- Contacts store ----
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_contacts_set_json(nint core, string json);

    // ---- Key trust ----
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static partial bool ra_trust_key(nint core, string key);

    // ---- Account ----
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial nint ra_account_login(nint core, string email, string password);

    /// <summary>
    /// Like ra_account_login, this returns a raw nint that the marshaller does not interpret, so
    /// the caller decides how to read it and whether to release it.
    /// </summary>
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial nint ra_account_change_password(nint core, string current, string newPassword);

    /// <summary>
    /// The entries go across as one JSON string, so nothing here checks their shape before the
    /// native call.
    /// </summary>
    [LibraryImport(Lib, StringMarshalling = StringMarshalling.Utf8)]
    internal static partial nint ra_account_sync(nint core, string entriesJson);
}
