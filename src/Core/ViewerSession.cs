using Microsoft.UI.Dispatching;
using RemoteApp.Interop;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Windows.Storage.Streams;
using static RemoteApp.Interop.Native;

namespace RemoteApp.Core;

/// <summary>
/// One live session. The shell runs one per open window: the home window holds the
/// control session, and each activated thumbnail holds its own view session.
/// </summary>
public sealed class ViewerSession : ObservableBase, IDisposable
{
    readonly CoreHandle _core;
    readonly DispatcherQueue _ui;
    /// <summary>
    /// Owns the native session handle; zero means no live session, and every input, display and
    /// file call checks it before touching native code.
    /// </summary>
    nint _session;
    /// <summary>
    /// Held in a field so the delegate behind the function pointer given to native code is not
    /// collected while the session can still call back.
    /// </summary>
    readonly RaViewerEventProc _proc;
    /// <summary>
    /// Sent by value on each connect; only Ctx changes between connects, carrying the generation
    /// that identifies which connection an event belongs to.
    /// </summary>
    RaViewerDelegate _delegate;

    public ViewerSession(CoreHandle core, DispatcherQueue ui, string title, bool control)
        : this(core, ui, title, control ? Mode.Control : Mode.View)
    {
    }

    public ViewerSession(CoreHandle core, DispatcherQueue ui, string title, Mode mode)
    {
        _core = core;
        _ui = ui;
        Title = title;
        SessionMode = mode;
        Control = mode == Mode.Control;
        _sendsInput = Control;
        RemoteFiles = new RemoteFileBrowser(this);
        _quality = core.DefaultQuality;
        // The pointer below comes from this same instance, so both must outlive every native
        // session opened through this object.
        _proc = OnViewerEvent;
        _delegate = new RaViewerDelegate { Ctx = nint.Zero, OnEvent = Marshal.GetFunctionPointerForDelegate(_proc) };
    }

    readonly Dictionary<byte, DisplayFrame> _frames = new();
    readonly object _pixelLock = new();
    public string Title { get; }
    public bool Control { get; }
    public Mode SessionMode { get; }
    public bool FilesOnly => SessionMode == Mode.Files;

    private RaSessionMode NativeMode => SessionMode switch
    {
        Mode.Control => RaSessionMode.Control,
        Mode.View => RaSessionMode.View,
        _ => RaSessionMode.Files,
    };
    public Phase State { get => _state; private set => Set(ref _state, value); }
    public bool AsksPassword { get => _asksPassword; private set => Set(ref _asksPassword, value); }
    public string Status { get => _status; private set => Set(ref _status, value); }
    public string HostName { get => _hostName; private set => Set(ref _hostName, value); }
    public string HostOs { get => _hostOs; private set => Set(ref _hostOs, value); }
    public bool HostIsAndroid => HostOs.StartsWith("android", StringComparison.OrdinalIgnoreCase);

    public uint Width { get => _width; private set => Set(ref _width, value); }
    public uint Height { get => _height; private set => Set(ref _height, value); }
    public uint DisplayCount { get => _displayCount; private set => Set(ref _displayCount, value); }
    public byte CurrentDisplay { get => _currentDisplay; private set => Set(ref _currentDisplay, value); }
    public bool ShowsAllDisplays { get => _showsAllDisplays; private set => Set(ref _showsAllDisplays, value); }
    public byte InputTarget { get => _inputTarget; private set => Set(ref _inputTarget, value); }
    public IReadOnlyList<byte> ActiveDisplays =>
        _showsAllDisplays
            ? Enumerable.Range(0, (int)Math.Max(1u, DisplayCount)).Select(static i => (byte)i).ToArray()
            : new[] { _currentDisplay };
    public event Action? DisplaysChanged;
    public bool SendsInput
    {
        get => _sendsInput;
        set
        {
            if (!Set(ref _sendsInput, value)) return;
            // Releasing when input is turned off keeps stuck modifiers off the host.
            if (!value) ReleaseAll();
        }
    }

    public bool WantsScreenBlank { get => _wantsScreenBlank; private set => Set(ref _wantsScreenBlank, value); }
    public bool WantsInputBlock { get => _wantsInputBlock; private set => Set(ref _wantsInputBlock, value); }
    public bool ScreenBlanked { get => _screenBlanked; private set => Set(ref _screenBlanked, value); }
    public bool InputBlocked { get => _inputBlocked; private set => Set(ref _inputBlocked, value); }

    public QualityPreset Quality { get => _quality; private set => Set(ref _quality, value); }

    public RemoteFileBrowser RemoteFiles { get; }
    public ObservableCollection<Transfer> Transfers { get; } = [];
    public int TransferCompletions { get => _transferCompletions; private set => Set(ref _transferCompletions, value); }
    public SessionStats Stats { get => _stats; private set { _stats = value; Notify(); } }

    public event Action<byte>? FrameReady;
    public event Action<string>? Closed;

    // ─── Connecting ───────────────────────────────────────────────────────────

    public bool ConnectDirect(string address, string key, string password)
    {
        _routeAddress = address;
        _routeKey = key;
        _routeDeviceId = null;
        _password = password;
        return OpenNative();
    }

    public bool ConnectById(uint deviceId, string password)
    {
        _routeDeviceId = deviceId;
        _routeAddress = null;
        _routeKey = null;
        _password = password;
        return OpenNative();
    }

    /// <summary>
    /// Tries again with a different password over a NEW session built from the same
    /// target. Doing it on the old one would discard an authenticated connection
    /// and leave both ends disagreeing about it.
    /// </summary>
    public bool Retry(string password)
    {
        if (_disposed) return false;   // window gone → don't reconnect-and-leak
        // The old handle is freed before the new connect, so only one native session per object
        // ever exists and late events from it fail the generation check.
        if (_session != nint.Zero) { Native.ra_session_free(_session); _session = nint.Zero; }
        // An empty password is sent as null, which the Auth handling later reads as "connected
        // without a password".
        _password = string.IsNullOrEmpty(password) ? null : password;
        AsksPassword = false;
        _esperabaAprobacion = false;
        _authFailure = null;
        // Resetting the counter makes a manual retry start a fresh reconnect sequence instead of
        // continuing an exhausted one.
        ReconnectAttempt = 0;
        State = Phase.Connecting;
        Status = "Conectando…";
        return OpenNative();
    }

    bool OpenNative()
    {
        // Each open bumps the generation, so events still in flight from an earlier handle carry
        // an older ctx and are dropped in OnViewerEvent.
        _delegate.Ctx = new nint(Interlocked.Increment(ref _generation));
        // A device id takes precedence; otherwise the address route is used, with an empty key
        // passed as null.
        _session = _routeDeviceId is { } id
            ? Native.ra_session_connect_by_id(_core.Raw, id, _password, NativeMode, _delegate)
            : Native.ra_session_connect(_core.Raw, _routeAddress ?? string.Empty, string.IsNullOrEmpty(_routeKey) ? null : _routeKey, _password, NativeMode, _delegate);

        // A zero handle means the native connect failed at once; Fail reports the native last
        // error and raises Closed.
        if (_session == nint.Zero)
        {
            Fail(Native.LastError());
            return false;
        }
        return true;
    }

    public int ReconnectAttempt { get => _reconnectAttempt; private set => Set(ref _reconnectAttempt, value); }
    public bool IsAutoReconnecting => ReconnectAttempt > 0;

    bool TryScheduleReconnect(RaDisconnect reason)
    {
        // Reconnects only for a session that once reached Live, so a first connection that never
        // worked fails straight away instead of retrying.
        if (!_everLive || _disposed) return false;
        // An idle timeout starts the sequence; a connect failure only continues one already
        // running. Every other reason closes the session.
        if (reason != RaDisconnect.IdleTimeout &&
            !(IsAutoReconnecting && reason == RaDisconnect.ConnectFailed)) return false;
        // Six delays give at most six attempts, for example 1 s, 2 s, 3 s, 5 s, 8 s and 10 s,
        // about 29 s in all.
        if (ReconnectAttempt >= ReconnectDelaysMs.Length) return false;

        var delay = ReconnectDelaysMs[ReconnectAttempt];
        // Incremented before the status text, so the first attempt reads "intento 1 de 6".
        ReconnectAttempt++;
        // Freed now so the timer tick can tell from a zero handle that no other connect has
        // happened in the meantime.
        if (_session != nint.Zero) { Native.ra_session_free(_session); _session = nint.Zero; }
        State = Phase.Connecting;
        Status = $"Se perdió la conexión. Reconectando… (intento {ReconnectAttempt} de {ReconnectDelaysMs.Length})";

        var timer = _ui.CreateTimer();
        timer.Interval = TimeSpan.FromMilliseconds(delay);
        timer.IsRepeating = false;
        timer.Tick += (_, _) =>
        {
            // Skips if the window closed or a manual Retry already opened a new session during the
            // wait.
            if (_disposed || _session != nint.Zero) return;
            OpenNative();
        };
        timer.Start();
        return true;
    }

    void Fail(string? reason)
    {
        // Clearing the counter makes IsAutoReconnecting false, so a later disconnect is not read
        // as a continued sequence.
        ReconnectAttempt = 0;
        State = Phase.Closed;
        Status = string.IsNullOrEmpty(reason) ? "No se pudo conectar" : reason;
        Closed?.Invoke(Status);
    }

    // ─── Frames ────────────────────────────────────────────────────────────────
    //
    // Convert straight into the target buffer with a single memcpy. Going through
    // System.Drawing allocates a 1080p Bitmap plus a MemoryStream, with LOH pinning, on
    // every single frame — at 60 fps that churn is a lot of phantom work.

    sealed class DisplayFrame
    {
        /// <summary>
        /// Counts stored frames; readers compare it with their last seen value so the same frame is
        /// never written twice.
        /// </summary>
        public long Generation;
        public int Width;
        public int Height;
        public byte[] Pixels = [];
    }

    public bool TryWriteFrame(byte display, ref long seen, Func<int, int, IBuffer?> target)
    {
        // The same lock guards the native-thread copy in OnViewerEvent, so a frame is never read
        // while being resized or overwritten.
        lock (_pixelLock)
        {
            // One display's frame arriving must not flip another display's canvas
            // pogo-style between two frame sizes, so store frames independently.
            if (!_frames.TryGetValue(display, out var frame) || frame.Pixels.Length == 0 || frame.Generation == seen)
                return false;
            // Recorded before the size checks, so a malformed frame is skipped once and not
            // retried on every call.
            seen = frame.Generation;

            // Four bytes per pixel; a 1920×1080 frame needs 8,294,400 bytes.
            var bytes = frame.Width * frame.Height * 4;
            if (frame.Width <= 0 || frame.Height <= 0 || frame.Pixels.Length < bytes) return false;

            // The caller gets the frame size first, so it can return a buffer sized to match or
            // null to skip this frame.
            var buffer = target(frame.Width, frame.Height);
            return buffer is not null && BufferAccess.Write(buffer, frame.Pixels, bytes);
        }
    }

    // ─── Input ─────────────────────────────────────────────────────────────────
    //
    // These are deliberately thin.

    bool CanSendInput => _session != nint.Zero && SendsInput;

    public void PointerMove(float x, float y, InputMods mods)
    {
        if (CanSendInput) Native.ra_session_pointer_move(_session, x, y, (byte)mods);
    }

    public void PointerButton(float x, float y, byte button, bool pressed, InputMods mods)
    {
        if (CanSendInput) Native.ra_session_pointer_button(_session, x, y, button, pressed, (byte)mods);
    }

    /// <summary>
    /// Suspends decoding while no window is on screen, so keeping a session open in the
    /// background costs nothing.
    /// </summary>
    public void SetVideoPaused(bool paused)
    {
        // Guard FilesOnly here, not at both shell call sites.
        if (_session != nint.Zero && !FilesOnly) Native.ra_session_set_video_paused(_session, paused);
    }

    /// <summary>
    /// A press and release at the screen centre; the button code is sent unchanged as given, and
    /// both calls are dropped when input is off.
    /// </summary>
    public void AndroidNav(byte boton)
    {
        PointerButton(0.5f, 0.5f, boton, true, InputMods.None);
        PointerButton(0.5f, 0.5f, boton, false, InputMods.None);
    }

    public void Scroll(float x, float y, float dx, float dy, bool precise, InputMods mods)
    {
        if (CanSendInput) Native.ra_session_scroll(_session, x, y, dx, dy, precise, (byte)mods);
    }

    public void Key(ushort hid, bool pressed, InputMods mods)
    {
        if (CanSendInput) Native.ra_session_key(_session, hid, pressed, (byte)mods);
    }

    public void Text(string text)
    {
        if (CanSendInput && text.Length > 0) Native.ra_session_text(_session, text);
    }

    public void ReleaseAll()
    {
        if (_session != nint.Zero) Native.ra_session_release_all(_session);
    }

    public void SetHostPrivacy(bool blankScreen, bool blockInput)
    {
        if (_session == nint.Zero) return;
        // The wanted state is stored on request; ScreenBlanked and InputBlocked change only when
        // the host confirms through a HostPrivacy event.
        WantsScreenBlank = blankScreen;
        WantsInputBlock = blockInput;
        Native.ra_session_set_host_privacy(_session, blankScreen, blockInput);
    }

    public void SetQuality(QualityPreset preset)
    {
        if (_session == nint.Zero || preset == Quality) return;
        Quality = preset;
        Native.ra_session_set_quality(_session, (uint)preset);
    }

    /// <summary>
    /// Switches the shown screen. Only asks for it here; the host stops sending the other.
    /// </summary>
    public void SelectDisplay(byte stream)
    {
        if (_session == nint.Zero) return;
        // In all-monitors mode, picking the current display still leaves that mode.
        if (!_showsAllDisplays && stream == CurrentDisplay) return;
        ShowsAllDisplays = false;
        CurrentDisplay = stream;
        // Input follows the selected screen, since it is now the only one shown in the main view.
        InputTarget = stream;
        // A display shown in the main view no longer needs its own pop-out window.
        if (_extraDisplays.Remove(stream)) ExtraDisplaysChanged?.Invoke();
        ApplyDisplays();
        UpdatePrimarySize();
        DisplaysChanged?.Invoke();
    }

    public void SetShowsAllDisplays(bool on)
    {
        // With a single monitor "all monitors" would match the normal view, so the request is
        // ignored.
        if (_session == nint.Zero || DisplayCount <= 1) return;
        ShowsAllDisplays = on;
        // "All monitors" already covers every screen, so pop-out windows would only duplicate the same pixels.
        if (on && _extraDisplays.Count > 0) { _extraDisplays.Clear(); ExtraDisplaysChanged?.Invoke(); }
        // In all-monitors mode input keeps going to the last selected screen until the user picks
        // another one.
        InputTarget = CurrentDisplay;
        ApplyDisplays();
        UpdatePrimarySize();
        DisplaysChanged?.Invoke();
    }

    // ─── Live-streamed secondary displays ──────────────────────────────────────
    //
    // A monitor can be open in its own window and keep showing a full-size stream while
    // the primary view shows something else (or "all monitors") — pure screen space
    // management, closing one of these windows never changes what the primary shows.

    readonly HashSet<byte> _extraDisplays = [];

    public IReadOnlyCollection<byte> ExtraDisplays => _extraDisplays;

    /// <summary>Fires whenever the *set* of pop-out windows changes (a display is opened or closed).</summary>
    public event Action? ExtraDisplaysChanged;

    /// <summary>
    /// Every display the host is currently streaming — the primary ones plus any pop-out
    /// windows. This is what actually decides whether the host keeps encoding a screen,
    /// so it's the one that must match across "main window" and "every pop-out at once",
    /// not just the primary part alone.
    /// </summary>
    public IReadOnlyList<byte> StreamedDisplays =>
        ActiveDisplays.Union(_extraDisplays).OrderBy(static d => d).ToArray();

    /// <summary>A pop-out window makes sense for any monitor that isn't already on the main stream.</summary>
    public bool CanOpenDisplayWindow(byte display)
        => !_showsAllDisplays && display != CurrentDisplay && !_extraDisplays.Contains(display);

    public void OpenDisplayWindow(byte display)
    {
        // Ignored with a single monitor, for a display already on the main stream, or for one
        // already popped out; the HashSet Add also rejects duplicates.
        if (DisplayCount <= 1 || ActiveDisplays.Contains(display) || !_extraDisplays.Add(display)) return;
        ApplyDisplays();
        ExtraDisplaysChanged?.Invoke();
    }

    public void CloseDisplayWindow(byte display)
    {
        if (!_extraDisplays.Remove(display)) return;
        ApplyDisplays();
        ExtraDisplaysChanged?.Invoke();
    }

    public void CloseAllDisplayWindows()
    {
        // Unlike closing a single window, this does not call ApplyDisplays, so the host stream is
        // left as it is.
        if (_extraDisplays.Count == 0) return;
        _extraDisplays.Clear();
        ExtraDisplaysChanged?.Invoke();
    }

    unsafe void ApplyDisplays()
    {
        if (_session == nint.Zero) return;
        // One combined list, even with no "all monitors" entries at all — otherwise
        // closing the last pop-out window would leave the host streaming a monitor
        // nobody is looking at anymore.
        var streamed = StreamedDisplays;
        // A single display goes through the plain select call; two or more go as one list with
        // set_displays.
        if (streamed.Count == 1) Native.ra_session_select_display(_session, streamed[0]);
        else
        {
            // Stack space is bounded because the display ids are bytes, so the list holds at most
            // 256 entries.
            var buffer = stackalloc byte[streamed.Count];
            for (var i = 0; i < streamed.Count; i++) buffer[i] = streamed[i];
            Native.ra_session_set_displays(_session, buffer, (nuint)streamed.Count);
        }
        // If the input screen is no longer streamed, input moves to the lowest streamed one,
        // because StreamedDisplays is sorted.
        if (!streamed.Contains(InputTarget) && streamed.Count > 0) InputTarget = streamed[0];
        Native.ra_session_set_input_target(_session, InputTarget);
    }

    // ─── Video pause tracking ──────────────────────────────────────────────────
    // A session's video is decoded only while some window is actually showing it.
    readonly HashSet<object> _shownWindows = [];

    /// <summary>
    /// A window toggling in/out of the visible set. Decoding pauses once the last one
    /// hides, and the first one to come back resumes — so it's one shared decode for any
    /// number of pop-outs, never one each.
    /// </summary>
    public void SetWindowShown(object window, bool shown)
    {
        // Windows are keyed by reference; showing or hiding the same window twice has no extra
        // effect on the count.
        if (shown) _shownWindows.Add(window);
        else _shownWindows.Remove(window);
        SetVideoPaused(_shownWindows.Count == 0);
    }

    public void SetInputTarget(byte display)
    {
        if (_session == nint.Zero || _inputTarget == display) return;
        InputTarget = display;
        Native.ra_session_set_input_target(_session, display);
        UpdatePrimarySize();   // coordinates are relative to the input target
    }

    void UpdatePrimarySize()
    {
        // In all-monitors mode the reported size is the input target's, because pointer
        // coordinates are relative to that screen.
        var shown = _showsAllDisplays ? _inputTarget : _currentDisplay;
        // If no VideoSize has arrived yet for that display, the previous Width and Height stay.
        if (_displaySizes.TryGetValue(shown, out var size)) { Width = size.Width; Height = size.Height; }
    }

    // ─── File transfer ─────────────────────────────────────────────────────────

    /// <summary>
    /// Sends one file to the host. A native file picker hands back one path at a time,
    /// so there is nothing to batch — several picks are several calls.
    /// The result arrives as FileComplete/FileFailed events, so the Transfers list is
    /// kept up to date through the normal event loop rather than assumed to have worked.
    ///
    /// Returns false when nothing was started, so the caller can't end up with a
    /// second entry for the same file.
    /// </summary>
    public bool SendFile(string path)
    {
        if (_session == nint.Zero) return false;
        var id = Native.ra_session_send_file(_session, path);
        // A zero id means the native side started nothing, so no Transfers entry is made.
        if (id == 0) return false;   // file unreadable / over the cap
        AddTransfer(new Transfer(id, System.IO.Path.GetFileName(path), outgoing: true));
        return true;
    }

    /// <summary>
    /// Hands a drop of local paths to the host.
    /// </summary>
    public bool DropFiles(IReadOnlyList<string> paths, double x, double y)
    {
        if (_session == nint.Zero || paths.Count == 0) return false;
        // Only the full control viewer has the native drop path, which also carries which
        // screen of a multi-monitor host the drop landed on. Every other mode gets
        // one send per file through the same path as the picker button.
        if (SessionMode != Mode.Control)
        {
            var any = false;
            // Paths that are not existing files, for example folders, are skipped; the result is
            // true if at least one send started.
            foreach (var path in paths) if (System.IO.File.Exists(path)) any |= SendFile(path);
            return any;
        }
        // All paths go as one newline-separated string together with the drop point.
        return Native.ra_session_drop_files(_session, string.Join("\n", paths), (float)x, (float)y);
    }

    /// <summary>Browses the host's folders from the side panel.</summary>
    public void FsList(uint requestId, string path)
    {
        if (_session != nint.Zero) Native.ra_session_fs_list(_session, requestId, path);
    }

    public void FsMakeDir(uint requestId, string path, string name)
    {
        if (_session != nint.Zero) Native.ra_session_fs_mkdir(_session, requestId, path, name);
    }

    public void FsDelete(uint requestId, string path)
    {
        if (_session != nint.Zero) Native.ra_session_fs_delete(_session, requestId, path);
    }

    public void FsRename(uint requestId, string path, string newName)
    {
        if (_session != nint.Zero) Native.ra_session_fs_rename(_session, requestId, path, newName);
    }

    /// <summary>
    /// Pulls one file from the host into a local folder. Reports back through the
    /// same FileComplete/FileFailed events as an upload — only what it *means* (a local
    /// write finished vs. a remote one) changes, not the event itself.
    /// </summary>
    public void FsDownload(string remotePath, string name, ulong size, string localDir)
    {
        if (_session == nint.Zero) return;
        var id = Native.ra_session_fs_download(_session, remotePath, localDir);
        if (id == 0) return;
        AddTransfer(new Transfer(id, name, outgoing: false) { Total = size });
    }

    /// <summary>
    /// Pushes a LOCAL file up to a chosen remote folder. The Transfers entry is added here
    /// under the id the native side hands back.
    /// </summary>
    public void FsUpload(string localPath, string remoteDir)
    {
        if (_session == nint.Zero) return;
        var name = System.IO.Path.GetFileName(localPath);
        ulong size = 0;
        // The size is only for the progress display; if it cannot be read, the total stays 0 until
        // a progress event reports a larger one.
        try { size = (ulong)new System.IO.FileInfo(localPath).Length; } catch { }
        var id = Native.ra_session_fs_upload(_session, localPath, remoteDir);
        if (id == 0) return;
        AddTransfer(new Transfer(id, name, outgoing: true) { Total = size });
    }

    /// <summary>Dedups by id — may already have arrived via event before this runs.</summary>
    void AddTransfer(Transfer transfer)
    {
        if (Find(transfer.Id) is not null) return;
        // The newest entry goes first in the list.
        Transfers.Insert(0, transfer);
    }

    // ─── Event marshalling ─────────────────────────────────────────────────────

    void OnViewerEvent(nint ctx, RaViewerEvent evt)
    {
        // Runs on a native thread. Events from an older connection are dropped before any copy or
        // UI work.
        if (ctx.ToInt64() != Interlocked.Read(ref _generation)) return;

        // Samples are copied out here on the native thread; storing them is cheap and the
        // generation check drops events from an older connection.
        if (evt.Kind == RaViewerEventKind.Sample)
        {
            if (evt.Sample != nint.Zero && evt.Width > 0 && evt.Height > 0)
            {
                // For Sample events, Code carries the display index.
                var display = (byte)evt.Code;
                // Checked, so an overflowing size throws here instead of allocating a wrong-sized
                // buffer for Marshal.Copy.
                var size = checked((int)(evt.Width * evt.Height * 4));
                lock (_pixelLock)
                {
                    if (!_frames.TryGetValue(display, out var frame))
                    {
                        frame = new DisplayFrame();
                        _frames[display] = frame;
                    }
                    // The buffer is reused while the size stays the same, so a steady stream
                    // allocates nothing per frame.
                    if (frame.Pixels.Length != size) frame.Pixels = new byte[size];
                    Marshal.Copy(evt.Sample, frame.Pixels, 0, size);
                    frame.Width = (int)evt.Width;
                    frame.Height = (int)evt.Height;
                    frame.Generation++;
                }
                // Only the display index is posted; the UI thread pulls the pixels later through
                // TryWriteFrame.
                _ui.TryEnqueue(() => FrameReady?.Invoke(display));
            }
            return;
        }

        // The text and every field are copied now, because evt may not be valid once the queued
        // lambda runs on the UI thread.
        var text = Native.BorrowString(evt.Text);
        var kind = evt.Kind;
        var code = evt.Code;
        var width = evt.Width;
        var height = evt.Height;
        var stats = evt.Stats;
        var fileTransferred = evt.FileTransferred;
        var fileTotal = evt.FileTotal;

        _ui.TryEnqueue(() =>
        {
            // Checked again on the UI thread, since a reconnect can start between queueing and
            // running.
            if (ctx.ToInt64() != Interlocked.Read(ref _generation)) return;

            switch (kind)
            {
                case RaViewerEventKind.Connected:
                    // "name\nos" from the host.
                    var parts = text.Split('\n');
                    HostName = parts.Length > 0 ? parts[0] : string.Empty;
                    HostOs = parts.Length > 1 ? parts[1] : string.Empty;
                    Status = parts.Length > 1 ? parts[0] + " · " + parts[1] : parts[0];
                    // Code carries the host's monitor count, which is kept at least 1.
                    DisplayCount = Math.Max(1, code);
                    State = Phase.Authenticating;
                    break;

                case RaViewerEventKind.Auth:
                    // Only Ok, or a rejection that asked nothing, clears the approval flag; a
                    // pending approval sets it for the next rejection's wording.
                    var auth = (RaAuth)code;
                    if (auth != RaAuth.Ok)
                    {
                        Status = auth switch
                        {
                            RaAuth.BadPassword       => _password == null
                                                        ? "Ese equipo pide una contraseña para entrar"
                                                        : "Contraseña incorrecta",
                            RaAuth.Throttled         => "Demasiados intentos; espera un momento",
                            RaAuth.NoAccessConfigured => "El otro equipo no tiene acceso configurado",
                            RaAuth.Blocked           => "Este equipo está bloqueado en el otro extremo",
                            RaAuth.PendingUserApproval
                                => "Conectaste sin contraseña: están pidiendo permiso en la pantalla del otro equipo. Si no hay nadie delante, escribe su contraseña:",
                            _                        => _esperabaAprobacion
                                                        ? "Nadie aceptó la conexión en el otro equipo. Escribe su contraseña para entrar sin que nadie tenga que aceptar:"
                                                        : "Autenticación rechazada. Escribe la contraseña de ese equipo:",
                        };
                        // Only re-ask for a password when one would actually help —
                        // not "no access configured" or "blocked", which no retry fixes.
                        AsksPassword = auth is not (RaAuth.Throttled or RaAuth.NoAccessConfigured or RaAuth.Blocked);
                    }
                    _esperabaAprobacion = auth == RaAuth.PendingUserApproval;
                    // Either way this round is over — two failure cards must never show at once.
                    if (auth == RaAuth.Ok) AsksPassword = false;
                    // The stored message is shown later if the host then disconnects with
                    // AuthFailed. Ok and a pending approval keep no message.
                    _authFailure = auth is RaAuth.Ok or
                                   RaAuth.PendingUserApproval ? null : Status;
                    break;

                case RaViewerEventKind.Started:
                    State = Phase.Live;
                    Status = HostName;
                    _everLive = true;
                    ReconnectAttempt = 0;
                    // Every secondary display already being streamed as its own window must be
                    // re-pointed at the fresh session, or those windows would stop receiving.
                    if (_extraDisplays.Count > 0 || _showsAllDisplays) ApplyDisplays();
                    // Connecting by ID arrived with no address in hand — record the one
                    // the host reports back.
                    if (_routeDeviceId is { } routedId && _session != nint.Zero)
                    {
                        // TakeString is given the pointer from peer_ip, unlike BorrowString used
                        // for event text.
                        var peer = Native.TakeString(Native.ra_session_peer_ip(_session));
                        if (!string.IsNullOrEmpty(peer))
                            AddressBook.Shared.RecordPeerIp(ConnectionTarget.ById(routedId), peer);
                    }
                    break;

                case RaViewerEventKind.VideoSize:
                    // Sizes are kept per display, so switching screens can restore the size right
                    // away without waiting for a new VideoSize event.
                    _displaySizes[(byte)code] = (width, height);
                    UpdatePrimarySize();
                    break;

                case RaViewerEventKind.Stats:
                    Stats = new SessionStats(
                        stats.Fps,
                        stats.Loss,
                        stats.Kbps,
                        stats.RttUs / 1000u,
                        stats.LatencyValid ? stats.LatencyMs : null,
                        stats.FramesReceived);
                    break;

                case RaViewerEventKind.HostPrivacy:
                    // Bit 0 means the host screen is blanked; bit 1 means its input is blocked.
                    ScreenBlanked = (code & 1) != 0;
                    InputBlocked = (code & 2) != 0;
                    break;

                case RaViewerEventKind.FileIncoming:
                    AddTransfer(new Transfer(code, text, outgoing: false) { Total = fileTotal });
                    break;

                case RaViewerEventKind.FileOutgoing:
                    AddTransfer(new Transfer(code, text, outgoing: true) { Total = fileTotal });
                    break;

                case RaViewerEventKind.FileProgress:
                    // Progress for an id without an entry is ignored.
                    if (Find(code) is { } t)
                    {
                        t.Transferred = fileTransferred;
                        // Adopt a larger announced total so the percentage bar works.
                        if (fileTotal > t.Total) t.Total = fileTotal;
                    }
                    break;

                case RaViewerEventKind.FileComplete:
                    if (Find(code) is { } done)
                    {
                        done.Done = true;
                        done.Detail = string.IsNullOrEmpty(text) ? "Enviado" : text;

                    }
                    // Only ids without the high bit bump TransferCompletions, which the
                    // side panel watches to refresh.
                    if (code < 0x80000000u) TransferCompletions++;
                    break;

                case RaViewerEventKind.FileFailed:
                    // No FileComplete arrives for these, so mark them failed here.
                    if (Find(code) is { } failed)
                    {
                        failed.Done = true;
                        failed.Failed = true;
                        failed.Detail = text;
                    }
                    break;

                case RaViewerEventKind.FsListing:
                    // For filesystem replies the Width field carries the success flag, not a size.
                    RemoteFiles.HandleListing(code, ok: width != 0, text);
                    break;

                case RaViewerEventKind.FsDone:
                    RemoteFiles.HandleDone(code, ok: width != 0, text);
                    break;

                case RaViewerEventKind.Disconnected:
                    var reason = (RaDisconnect)code;
                    if (!TryScheduleReconnect(reason))
                    {
                        // Reaching here while the counter is nonzero means the attempts ran out or
                        // a non-retryable reason came mid-sequence; a plan limit keeps its own
                        // message.
                        var exhausted = IsAutoReconnecting &&
                                        reason != RaDisconnect.PlanLimit;
                        ReconnectAttempt = 0;
                        State = Phase.Closed;
                        Status = exhausted ? "No se pudo recuperar la conexión tras varios intentos" :
                        reason switch
                        {
                            RaDisconnect.PlanLimit => string.IsNullOrEmpty(text)
                                                    ? "Tu plan no permite más sesiones a la vez"
                                                    : text,
                            RaDisconnect.UserClosed    => "Sesión terminada",
                            RaDisconnect.AuthFailed    => _authFailure ?? "No se pudo autenticar",
                            // The native side's text names the spot (setup / session socket),
                            // so the connection screen can say WHERE it gave up.
                            RaDisconnect.ConnectFailed => string.IsNullOrEmpty(text)
                                                    ? "No se pudo conectar"
                                                    : text,
                            RaDisconnect.VersionMismatch =>
                                "El otro equipo tiene una versión de RemoteApp que no admite esto. Actualízalo e inténtalo de nuevo.",
                            RaDisconnect.IdleTimeout   => "Se perdió la conexión con el otro equipo",
                            RaDisconnect.HostRevoked   => "El otro equipo cerró la sesión",
                            RaDisconnect.NoDisplay     =>
                                "El otro equipo no tiene ninguna pantalla encendida que mostrar (¿monitor apagado o desconectado?). "
                                + "Enciéndelo e inténtalo de nuevo; para pasar archivos, usa «Sólo transferir archivos», que no necesita pantalla.",
                            _                          => string.IsNullOrEmpty(text) ? "Sesión terminada" : text,
                        };
                        Closed?.Invoke(Status);
                    }
                    break;
            }
        });
    }

    /// <summary>
    /// A linear scan; ids are compared without regard to direction.
    /// </summary>
    Transfer? Find(uint id)
    {
        foreach (var t in Transfers) if (t.Id == id) return t;
        return null;
    }

    static readonly int[] ReconnectDelaysMs = [1000, 2000, 3000, 5000, 8000, 10000];

    public void Dispose()
    {
        // Set before freeing, so pending reconnect timers and Retry calls see it and don't open a
        // new session.
        _disposed = true;
        if (_session == nint.Zero) return;
        Native.ra_session_free(_session);
        _session = nint.Zero;
        State = Phase.Closed;
    }

    public enum Phase { Connecting, Authenticating, Live, Closed }
    public enum Mode { Control, View, Files }
    Phase _state;
    bool _esperabaAprobacion;
    string? _authFailure;
    bool _asksPassword;
    uint? _routeDeviceId;
    string? _routeAddress;
    string? _routeKey;
    string? _password;
    byte _currentDisplay;
    bool _showsAllDisplays;
    byte _inputTarget;
    bool _wantsScreenBlank;
    bool _wantsInputBlock;
    bool _screenBlanked;
    bool _inputBlocked;
    string _status = "Conectando…";
    string _hostName = string.Empty;
    string _hostOs = string.Empty;
    uint _width;
    uint _height;
    uint _displayCount = 1;
    bool _sendsInput;
    readonly Dictionary<byte, (uint Width, uint Height)> _displaySizes = new();
    int _transferCompletions;
    SessionStats _stats;
    QualityPreset _quality = QualityPreset.Balanced;
    /// <summary>
    /// Read with Interlocked on both threads; written only through Interlocked.Increment in
    /// OpenNative.
    /// </summary>
    long _generation;
    bool _disposed;
    bool _everLive;
    int _reconnectAttempt;
}
