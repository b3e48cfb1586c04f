using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using H.NotifyIcon.Core;
using NotifyIcon = H.NotifyIcon.Core.TrayIcon;

namespace RemoteApp.Views;

/// <summary>
/// El icono de la bandeja. Un clic (o doble clic) abre la ventana; el menú, que se arma cada
/// vez que se abre, trae «Abrir RemoteApp», una entrada por sesión abierta y «Salir».
/// </summary>
internal sealed partial class TrayIcon : IDisposable
{
    private readonly NotifyIcon _icon;
    private readonly nint _hicon;

    public Action? OnOpen { get; set; }
    public Action? OnQuit { get; set; }
    /// <summary>Las sesiones abiertas (id, título) en el momento de abrir el menú.</summary>
    public Func<IReadOnlyList<(string Id, string Label)>>? Sessions { get; set; }
    public Action<string>? OnSession { get; set; }

    public TrayIcon(string tip)
    {
        _hicon = LoadImage(0, Path.Combine(AppContext.BaseDirectory, "Assets", "AppIcon.ico"),
            ImageIcon, 0, 0, LoadFromFile | DefaultSize);
        _icon = new NotifyIcon(tip) { ToolTip = tip, Icon = _hicon };
        _icon.Create();
        _icon.MessageWindow.MouseEventReceived += (_, e) =>
        {
            switch (e.MouseEvent)
            {
                case MouseEvent.IconLeftMouseUp:
                case MouseEvent.IconLeftDoubleClick:
                case MouseEvent.IconDoubleClick:
                    OnOpen?.Invoke();
                    break;
                case MouseEvent.IconRightMouseUp:
                    ShowMenu(e.Point.X, e.Point.Y);
                    break;
            }
        };
    }

    private void ShowMenu(int x, int y)
    {
        var menu = new PopupMenu();
        menu.Items.Add(new PopupMenuItem("Abrir RemoteApp", (_, _) => OnOpen?.Invoke()));
        var sessions = Sessions?.Invoke() ?? [];
        if (sessions.Count > 0) menu.Items.Add(new PopupMenuSeparator());
        foreach (var (id, label) in sessions)
            menu.Items.Add(new PopupMenuItem(label, (_, _) => OnSession?.Invoke(id)));
        menu.Items.Add(new PopupMenuSeparator());
        menu.Items.Add(new PopupMenuItem("Salir", (_, _) => OnQuit?.Invoke()));
        // Sin ser la ventana del frente, el menú no se cierra al hacer clic fuera de él.
        SetForegroundWindow(_icon.WindowHandle);
        menu.Show(_icon.WindowHandle, x, y);
    }

    public void Dispose()
    {
        _icon.Dispose();
        if (_hicon != 0) DestroyIcon(_hicon);
    }

    private const uint ImageIcon = 1;
    private const uint LoadFromFile = 0x10;
    private const uint DefaultSize = 0x40;

    [LibraryImport("user32.dll", EntryPoint = "LoadImageW", StringMarshalling = StringMarshalling.Utf16)]
    private static partial nint LoadImage(nint instance, string name, uint type, int cx, int cy, uint load);

    [LibraryImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static partial bool DestroyIcon(nint icon);

    [LibraryImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static partial bool SetForegroundWindow(nint window);
}
