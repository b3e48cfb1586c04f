/*
 * Hosts remote-session views as tabs in WinUI windows. It keeps a static list of live windows, the
 * most recently activated one, and an optional principal window whose tab for the start page
 * cannot be closed. The static Open and OpenDisplayTab methods choose a window, then call Adopt to
 * wire up the view and insert its tab, and Bring to raise the window. Every move between windows
 * (the context menu, tear-out, or a drop from another window) releases the tab from its source and
 * adopts it into the destination, so the view's HostWindow, Activate callback and event handlers
 * move with it. Closing a window with its X shuts down every view it still hosts, unless the
 * window closed because it had become empty.
 */
using RemoteApp.Core;
using Microsoft.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Win32;

namespace RemoteApp.Views;

/// <summary>Ventana que aloja todas las sesiones como pestañas.</summary>
public sealed partial class SessionsWindow : Window
{
    /// <summary>
    /// Holds every open window. The constructor adds each window and OnClosed removes it. Other
    /// code checks this list to see whether s_last or Principal is still open, and to find a
    /// destination window.
    /// </summary>
    private static readonly List<SessionsWindow> s_windows = new();
    /// <summary>
    /// Set whenever a window gains activation. When that window closes, this falls back to the last
    /// window still in the list.
    /// </summary>
    private static SessionsWindow? s_last;
    /// <summary>
    /// Set just before Close when the window runs out of tabs, so that OnClosed does not shut down
    /// views that were already shut down or moved away.
    /// </summary>
    private bool _empty;                 // cierre por terminar la última sesión
    /// <summary>
    /// Set only in the principal window. In other windows it stays null, so SelectHome does nothing
    /// there.
    /// </summary>
    private readonly TabViewItem? _home; // Inicio: la pestaña siempre disponible
    private const string SettingsKey = @"Software\RemoteApp";

    /// <summary>
    /// Ventana principal: trae Inicio y retransmite eventos (el tray) a quien esté
    /// seleccionado.
    /// </summary>
    public static SessionsWindow? Principal { get; private set; }

    /// <summary>
    /// A secondary window with no start tab, used for sessions when tabs are off and for tabs moved
    /// or torn out.
    /// </summary>
    public SessionsWindow()
        : this(principal: false)
    {
    }

    public SessionsWindow(bool principal)
    {
        InitializeComponent();
        s_windows.Add(this);
        s_last = this;
        Title = "RemoteApp";
        AppWindow.SetIcon("Assets/AppIcon.ico");

        // A new principal window replaces any earlier value of Principal.
        if (principal)
        {
            Principal = this;
            WindowSizing.Apply(this, width: 1060, height: 720,
                minWidth: 820, minHeight: 560);
            // Its Tag is a string, not an ISessionTab, so Adopt, Release, SessionCount,
            // UpdateShown and the close handlers all skip it. Because this tab is never released,
            // the principal window never empties itself and closes through Release.
            _home = new TabViewItem
            {
                Header = "Inicio",
                IconSource = new FontIconSource { Glyph = "\uE80F" }, // casita
                IsClosable = false,
                Content = new HomeView(),
                Tag = "inicio",
            };
            Tabs.TabItems.Add(_home);
            Tabs.SelectedItem = _home;
        }
        else
        {
            WindowSizing.Apply(this, width: 1280, height: 800,
                minWidth: 720, minHeight: 400);
        }

        // al activarse pasa a ser la última ventana usada y avisa a la sesión elegida
        Activated += (_, e) =>
        {
            // Any state other than Deactivated counts as on screen. Only then does this window
            // become s_last.
            bool onScreen = e.WindowActivationState != WindowActivationState.Deactivated;
            if (onScreen)
            {
                s_last = this;
            }
            // The selected view is notified on both activation and deactivation.
            Selected?.OnHostActivated(onScreen);
        };
        // cambios de visibilidad/ventana: repinta al minimizar y al restaurar
        AppWindow.Changed += (_, e) =>
        {
            // Minimizing, restoring, hiding or showing the window re-runs UpdateShown, so the
            // selected view stops or resumes being shown.
            if (e.DidPresenterChange || e.DidVisibilityChange)
            {
                UpdateShown();
            }
        };
        Closed += OnClosed;
    }

    /// <summary>Si las sesiones se abren como pestañas; si no, cada sesión es una ventana propia.</summary>
    public static bool TabsEnabled
    {
        get
        {
            try
            {
                using RegistryKey? key = Registry.CurrentUser.OpenSubKey(SettingsKey);
                // Tabs stay on when the key or value is missing or the value is not an int. Only a
                // stored 0 turns them off. For example, 1 gives true and 0 gives false.
                return key?.GetValue("SesionesEnPestanas") is not int v || v != 0;
            }
            catch
            {
                // Any registry failure falls back to tabs on.
                return true;
            }
        }
        set
        {
            try
            {
                using RegistryKey key = Registry.CurrentUser.CreateSubKey(SettingsKey);
                // Stored as a DWord, which the getter reads back as an int.
                key.SetValue("SesionesEnPestanas", value ? 1 : 0, RegistryValueKind.DWord);
            }
            catch
            {
                // sin registro no hay preferencia que guardar
            }
        }
    }

    /// <summary>
    /// Abre una sesión: como pestaña en la ventana de sesiones (desktop) o como
    /// ventana propia si esa opción está desactivada.
    /// </summary>
    public static void Open(ViewerSession session, ConnectionTarget target)
    {
        var view = new SessionView(session, target);
        SessionsWindow window;
        if (!TabsEnabled)
        {
            // With tabs off, each session gets a fresh window of its own.
            window = new SessionsWindow();
        }
        else
        {
            SessionsWindow? active = s_last;
            // Prefers the last-used window if it is still open, then the principal window, then a
            // new window.
            window = active is not null && s_windows.Contains(active) ? active : Principal ?? new SessionsWindow();
        }
        window.Adopt(NewTab(view), index: null, select: true);
        // Passing null keeps the selection Adopt just made and only raises the window.
        window.Bring(null);
    }

    /// <summary>
    /// Pestaña de UNA pantalla de una sesión: sigue a su sesión (se cierra sola
    /// con ella) pero se mueve libre como cualquier otra pestaña.
    /// </summary>
    public static void OpenDisplayTab(ViewerSession session, byte display)
    {
        var view = new DisplayView(session, display);
        // Chooses the window that holds the owning session's tab. If no window has it, the display
        // tab goes to the principal window or a new one, where it is appended at the end.
        SessionsWindow window = s_windows.FirstOrDefault(w => w.SessionTabOf(session) is not null)
                                ?? Principal
                                ?? new SessionsWindow();
        int? index = null;
        TabViewItem? host = window.SessionTabOf(session);
        if (host is not null)
        {
            // junto a los pequeños de su sesión, no al final
            int idx = window.Tabs.TabItems.IndexOf(host) + 1;
            while (idx < window.Tabs.TabItems.Count &&
                   window.Tabs.TabItems[idx] is TabViewItem t &&
                   t.Tag is DisplayView d && ReferenceEquals(d.Session, session))
            {
                idx++;
            }
            index = idx;
        }
        window.Adopt(NewTab(view), index, select: true);
        window.Bring(null);
    }

    /// <summary>
    /// The view is both the content and the Tag. Every lookup in this class identifies a tab's view
    /// through its Tag.
    /// </summary>
    private static TabViewItem NewTab(ISessionTab view) => new()
    {
        Header = view.TabTitle,
        Content = view,
        Tag = view,
        IconSource = new FontIconSource { Glyph = view.TabGlyph },
    };

    // pestaña de la sesión dueña, para ubicar tabs de pantalla junto a ella
    private TabViewItem? SessionTabOf(ViewerSession session) => Items
        .FirstOrDefault(t => t.Tag is SessionView v && ReferenceEquals(v.Session, session));

    /// <summary>
    /// Null when the start tab or nothing is selected.
    /// </summary>
    private ISessionTab? Selected => (Tabs.SelectedItem as TabViewItem)?.Tag as ISessionTab;

    /// <summary>Selecciona la pestaña Inicio.</summary>
    public void SelectHome()
    {
        if (_home is not null)
        {
            Tabs.SelectedItem = _home;
        }
    }

    /// <summary>Sesiones abiertas (Inicio no cuenta).</summary>
    private int SessionCount => Items.Count(t => t.Tag is ISessionTab);

    private IEnumerable<TabViewItem> Items => Tabs.TabItems.OfType<TabViewItem>();

    /// <summary>
    /// Binds the view to this window: its host, its Activate callback that brings this window
    /// forward, its events, and a new context menu whose actions act on this window. Tabs that are
    /// not session tabs are ignored.
    /// </summary>
    private void Adopt(TabViewItem tab, int? index, bool select)
    {
        if (tab.Tag is not ISessionTab view)
        {
            return;
        }
        view.HostWindow = this;
        view.Activate = () => Bring(view);
        view.CloseRequested += OnViewCloseRequested;
        view.TitleChanged += OnViewTitleChanged;
        tab.ContextFlyout = TabMenu(view);
        // The uint cast rejects negative indexes. An index equal to Count appends through Insert,
        // and any larger index falls through to Add.
        if (index is int i && (uint)i <= Tabs.TabItems.Count)
        {
            Tabs.TabItems.Insert(i, tab);
        }
        else
        {
            Tabs.TabItems.Add(tab);
        }
        if (select)
        {
            Tabs.SelectedItem = tab;
        }
        UpdateTitle();
        UpdateShown();
    }

    /// <summary>
    /// Detaches this window's handlers and removes the tab but does not shut the view down. Callers
    /// either shut it down (CloseView) or adopt it elsewhere.
    /// </summary>
    private void Release(TabViewItem tab)
    {
        if (tab.Tag is ISessionTab view)
        {
            view.CloseRequested -= OnViewCloseRequested;
            view.TitleChanged -= OnViewTitleChanged;
        }
        Tabs.TabItems.Remove(tab);
        // Only a secondary window can reach zero tabs. _empty is set before Close so OnClosed
        // skips the shutdown.
        if (Tabs.TabItems.Count == 0)
        {
            _empty = true;
            Close();
            return;
        }
        UpdateTitle();
        UpdateShown();
    }

    private TabViewItem? TabOf(ISessionTab view) =>
        Items.FirstOrDefault(t => ReferenceEquals(t.Tag, view));

    private void Bring(ISessionTab? view)
    {
        if (view is not null)
        {
            TabViewItem? tab = TabOf(view);
            if (tab is not null)
            {
                Tabs.SelectedItem = tab;
            }
        }
        // Show un-hides the window before it is activated and raised to the top of the z-order.
        AppWindow.Show();
        Activate();
        AppWindow.MoveInZOrderAtTop();
    }

    private void CloseView(ISessionTab view)
    {
        TabViewItem? tab = TabOf(view);
        if (tab is null)
        {
            return;
        }
        // The tab is removed and its handlers detached before Shutdown. If it was the last tab,
        // the window has already closed with _empty set, so the view is not shut down twice.
        Release(tab);
        view.Shutdown();
    }

    private void OnViewCloseRequested(ISessionTab view) => CloseView(view);

    private void OnViewTitleChanged(ISessionTab view)
    {
        TabViewItem? tab = TabOf(view);
        if (tab is not null)
        {
            tab.Header = view.TabTitle;
        }
        UpdateTitle();
    }

    private void OnTabCloseRequested(TabView sender, TabViewTabCloseRequestedEventArgs args)
    {
        // The start tab cannot be closed and has no ISessionTab tag, so only session tabs reach
        // CloseView.
        if (args.Tab.Tag is ISessionTab view)
        {
            CloseView(view);
        }
    }

    private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        UpdateTitle();
        UpdateShown();
        // The newly selected view is told its window is active, matching the Activated handler.
        Selected?.OnHostActivated(true);
    }

    private void UpdateTitle()
    {
        ISessionTab? sel = Selected;
        Title = sel is null ? "RemoteApp" : $"RemoteApp — {sel.TabTitle}";
    }

    // Solo la pestaña elegida de una ventana visible y no minimizada se marca
    // como mostrada; las demás quedan ocultas.
    private void UpdateShown()
    {
        // && binds tighter than ||, so this reads as (minimized presenter) || hidden. In either
        // case no view is shown.
        bool minimized = AppWindow.Presenter is OverlappedPresenter p && p.State == OverlappedPresenterState.Minimized ||
                         !AppWindow.IsVisible;
        ISessionTab? sel = Selected;
        foreach (TabViewItem t in Items)
        {
            if (t.Tag is ISessionTab view)
            {
                // At most one view per window, the selected one, is marked shown.
                view.SetShown(!minimized && ReferenceEquals(view, sel));
            }
        }
    }

    private MenuFlyout TabMenu(ISessionTab view)
    {
        var menu = new MenuFlyout();
        var toWindow = new MenuFlyoutItem
        {
            Text = "Mover a una ventana nueva",
            Icon = new FontIcon { Glyph = "\uE8A7" },
        };
        toWindow.Click += (_, _) => MoveToNewWindow(view);
        var toSession = new MenuFlyoutItem
        {
            Text = view is DisplayView ? "Juntar con su sesión" : "Juntar con las demás sesiones",
            Icon = new FontIcon { Glyph = "\uE8F1" },
        };
        toSession.Click += (_, _) => MergeInto(view);
        var close = new MenuFlyoutItem
        {
            Text = view is DisplayView ? "Cerrar esta pantalla" : "Cerrar la sesión",
            Icon = new FontIcon { Glyph = "\uE711" },
        };
        close.Click += (_, _) => CloseView(view);
        menu.Items.Add(toWindow);
        menu.Items.Add(toSession);
        menu.Items.Add(new MenuFlyoutSeparator());
        menu.Items.Add(close);
        menu.Opening += (_, _) =>
        {
            // The principal window keeps its start tab, so even its only session can leave. A
            // secondary window needs at least two, because moving its only tab would just swap it
            // for another empty window.
            toWindow.IsEnabled = this == Principal ? SessionCount >= 1 : SessionCount > 1;
            // Merging needs some other open window to receive the tab.
            toSession.IsEnabled = s_windows.Any(w => w != this);
        };
        return menu;
    }

    private void MoveToNewWindow(ISessionTab view)
    {
        TabViewItem? tab = TabOf(view);
        if (tab is null)
        {
            return;
        }
        // If Release closes this window, the tab then goes to the window created here.
        var nueva = new SessionsWindow();
        Release(tab);
        nueva.Adopt(tab, null, true);
        nueva.Bring(view);
    }

    // una pantalla se junta con la ventana que tiene su sesión; si no hay,
    // con la principal u otra ventana de sesiones
    private void MergeInto(ISessionTab view)
    {
        DisplayView? dv = view as DisplayView;
        // A display tab goes to the window holding its session's tab. Otherwise the tab goes to
        // the principal window if it is still open and not this one, or else to any other window.
        SessionsWindow? destino = dv is not null
            ? s_windows.FirstOrDefault(w => w != this && w.SessionTabOf(dv.Session) is not null)
            : null;
        destino ??= Principal is not null && Principal != this && s_windows.Contains(Principal) ? Principal
                   : s_windows.FirstOrDefault(w => w != this);
        if (destino is null)
        {
            return;
        }
        if (TabOf(view) is not TabViewItem tab)
        {
            return;
        }
        Release(tab);
        destino.Adopt(tab, null, true);
        destino.Bring(view);
    }

    private void OnTearOutWindowRequested(TabView sender, TabViewTabTearOutWindowRequestedEventArgs args)
    {
        // The TabView gets the new window's id, and OnTearOutRequested later moves the dragged
        // tabs into that window.
        var nueva = new SessionsWindow();
        args.NewWindowId = nueva.AppWindow.Id;
    }

    private void OnTearOutRequested(TabView sender, TabViewTabTearOutRequestedEventArgs args)
    {
        // Finds the tear-out window by matching its AppWindow id.
        SessionsWindow? target = s_windows.FirstOrDefault(w => w.AppWindow.Id.Value == args.NewWindowId.Value);
        if (target is null)
        {
            return;
        }
        // Only session tabs move, so the start tab never leaves the principal window.
        foreach (TabViewItem tab in args.Tabs.OfType<TabViewItem>().Where(t => t.Tag is ISessionTab).ToList())
        {
            Release(tab);
            target.Adopt(tab, null, true);
        }
        // If only the start tab was dragged, nothing arrives and the new window closes as empty.
        if (target.SessionCount == 0)
        {
            // no llegó ninguna sesión: la ventana nueva sobra
            target._empty = true;
            target.Close();
        }
        else
        {
            target.Bring(null);
        }
    }

    private void OnExternalTabsDropping(TabView sender, TabViewExternalTornOutTabsDroppingEventArgs args)
    {
        // Drops from any other window are accepted.
        args.AllowDrop = true;
    }

    private void OnExternalTabsDropped(TabView sender, TabViewExternalTornOutTabsDroppedEventArgs args)
    {
        int index = args.DropIndex;
        foreach (TabViewItem tab in args.Tabs.OfType<TabViewItem>().Where(t => t.Tag is ISessionTab).ToList())
        {
            // Releases the tab from whichever other window holds it. index++ keeps dropped tabs in
            // their order: with DropIndex 1 and two tabs, they land at 1 and 2.
            s_windows.FirstOrDefault(w => w != this && w.Tabs.TabItems.Contains(tab))?.Release(tab);
            Adopt(tab, index++, true);
        }
        Bring(null);
    }

    private void OnClosed(object sender, WindowEventArgs args)
    {
        // Unregistering first means the s_last fallback below cannot pick this closing window.
        s_windows.Remove(this);
        if (Principal == this)
        {
            Principal = null;
        }
        if (s_last == this)
        {
            s_last = s_windows.LastOrDefault();
        }
        if (_empty)
        {
            return;
        }
        // cierre de toda la ventana (X): se desconectan todas las sesiones
        var views = Items.Select(t => t.Tag).OfType<ISessionTab>().ToList();
        // Handlers are removed before any Shutdown, so events raised while views shut down do not
        // reach this closing window.
        foreach (ISessionTab view in views)
        {
            view.CloseRequested -= OnViewCloseRequested;
            view.TitleChanged -= OnViewTitleChanged;
        }
        foreach (ISessionTab view in views)
        {
            view.Shutdown();
        }
        Tabs.TabItems.Clear(); // suelta el contenido hospedado
    }
}
