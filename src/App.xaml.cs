using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using RemoteApp.Core;
using RemoteApp.Interop;
using RemoteApp.Views;

namespace RemoteApp {
    public partial class App : Application {
        Window? _window;
        TrayIcon? _tray;
        DispatcherQueue? _ui;
        bool _reallyClosing;

        public static CoreHandle? Core { get; private set; }
        public static HostController? Host { get; private set; }
        public static AccountController? Account { get; private set; }

        /// <summary>Presencia y ruteo a través del RemoteAppService. Null sin el servicio.</summary>
        public static ServiceClient? Service { get; private set; }
        public static string StartupError { get; private set; } = string.Empty;

        const string InstanceMutexName = @"Local\RemoteApp.SingleInstance";
        const string ShowEventName = @"Local\RemoteApp.ShowExisting";
        Mutex? _instanceMutex;
        EventWaitHandle? _showEvent;
        RegisteredWaitHandle? _showRegistration;

        /// <summary>La petición sigue al foco: el proceso que saca el aviso tiene el foco, y sin este
        /// permiso la ventana de la primera instancia parpadea en la barra de tareas sin salir al frente.</summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        static extern bool AllowSetForegroundWindow(int dwProcessId);

        static string ViewerConfigDir() => System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RemoteApp", "viewer");
        static string PortableConfigDir() => System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".remoteapp");

        /// <summary>Una sola vez: la cuenta y la agenda pasan de una carpeta de configuración a la otra,
        /// solo si el destino todavía no tiene cuenta.</summary>
        static void BringAccount(string from, string to) {
            try {
                // Moving only when the source has an account and the destination has none keeps an
                // existing account from being overwritten, and running it again does nothing.
                if (!System.IO.File.Exists(System.IO.Path.Combine(from, "account.json")) || System.IO.File.Exists(System.IO.Path.Combine(to, "account.json"))) return;
                System.IO.Directory.CreateDirectory(to);
                // account.json moves last; if moving the book fails, the account stays in the
                // source and the next start tries again.
                foreach (var name in new[] { "account-book.json", "account.json" }) {
                    var src = System.IO.Path.Combine(from, name);
                    if (System.IO.File.Exists(src)) System.IO.File.Move(src, System.IO.Path.Combine(to, name), true);
                }
            } catch (Exception) { }
        }
        readonly List<Views.ApprovalWindow> _approvals = new();

        public App() {
            InitializeComponent();
            // Una excepción sin capturar se anota en crash.log.
            UnhandledException += (_, e) => { LogCrash(e.Exception); };
            AppDomain.CurrentDomain.UnhandledException += (_, e) => {
                if (e.ExceptionObject is Exception ex) LogCrash(ex);
            };
            TaskScheduler.UnobservedTaskException += (_, e) => LogCrash(e.Exception);
        }

        static void LogCrash(Exception ex) {
            try {
                // The log goes to the same folder the environment variable selects, or to the
                // portable folder, without depending on the core having started.
                string? dir = Environment.GetEnvironmentVariable("REMOTEAPP_CONFIG_DIR");
                if (string.IsNullOrEmpty(dir)) dir = PortableConfigDir();
                System.IO.Directory.CreateDirectory(dir);
                // Each entry ends with two blank lines to separate it from the next in the file.
                string[] lines = [$"{DateTimeOffset.Now:u}", ex.ToString(), "", ""];
                string text = string.Join(Environment.NewLine, lines);
                System.IO.File.AppendAllText(System.IO.Path.Combine(dir, "crash.log"), text);
            } catch (Exception) { }
        }

        /// <summary>Si la instalación dejó en el registro un perfil de despliegue, lo aplica y devuelve
        /// el servidor que fija, o null si no hay nada que aplicar.</summary>
        static string? ApplyInstallerProfile(CoreHandle core) {
            try {
                using var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\RemoteApp");
                if (key?.GetValue("Instalador") is not string file || !System.IO.File.Exists(file)) return null;
                // Any failure while reading the registry, applying or parsing JSON returns null,
                // as if there were no profile.
                using var doc = System.Text.Json.JsonDocument.Parse(Native.TakeString(Native.ra_profile_apply(core.Raw, file)));
                var res = doc.RootElement;
                // A server is returned only when the result says applied is true and includes
                // server; a non-boolean applied throws and ends in null.
                return res.TryGetProperty("applied", out var applied) && applied.GetBoolean() && res.TryGetProperty("server", out var server)
                    ? server.GetString() : null;
            } catch { return null; }
        }

        protected override void OnLaunched(LaunchActivatedEventArgs args) {
            _ui = DispatcherQueue.GetForCurrentThread();
            Native.ra_keep_process_responsive();

            if (!TryBecomePrimaryInstance()) {
                SignalExistingInstance();
                Exit();
                return;
            }

            // El servicio no se arranca por esto: se contacta, y hay app con servicio si ya responde.
            if (Task.Run(() => ServiceClient.IsAvailableAsync(400)).GetAwaiter().GetResult()) {
                Service = new ServiceClient(_ui);
                Service.Start();
            }

            // The environment variable overrides everything and then no account is moved;
            // otherwise the folder follows the mode: with the service, the viewer folder; without
            // it, null, which leaves the folder choice to the core.
            string? configDir = Environment.GetEnvironmentVariable("REMOTEAPP_CONFIG_DIR");
            if (string.IsNullOrEmpty(configDir)) {
                if (Service != null) {
                    configDir = ViewerConfigDir();
                    // The move goes towards the folder that will be used, so switching mode
                    // carries the account over once.
                    BringAccount(PortableConfigDir(), configDir);
                } else BringAccount(ViewerConfigDir(), PortableConfigDir());
            }
            Core = CoreHandle.Create(string.IsNullOrEmpty(configDir) ? null : configDir, out var coreError);
            StartupError = coreError;
            var appliedServer = Core is null ? null : ApplyInstallerProfile(Core);

            if (Core != null) {
                Host = new HostController(Core, _ui, Service);
                // Con un perfil de instalación, el despliegue manda sobre el servidor que pudiera haber en la cuenta.
                if (appliedServer != null && Service != null) Host.SetServer(appliedServer);
                Host.ApprovalRequested += OnApprovalRequested;
                Host.StartRendezvous();
                // Direct listening on port 7777 happens only without the service.
                if (Service == null && Host.DirectEnabled)
                    Host.Start(HostController.DirectPort);
                Account = new AccountController(Core, AddressBook.Shared);
            }
            Autostart.Refresh();

            _window = new SessionsWindow(principal: true);
            SetupBackground(_window);
            if (Autostart.LaunchedAtLogin && Autostart.StartHidden) {
                // Arrancada oculta al iniciar sesión: las actualizaciones se buscan la primera vez que se muestre la ventana.
                var window = _window;
                Windows.Foundation.TypedEventHandler<object, WindowActivatedEventArgs>? onActivated = null;
                // The handler removes itself before checking, so only the first activation
                // triggers the update check and later activations do nothing.
                onActivated = (_, _) => { window.Activated -= onActivated; _ = CheckForUpdatesAsync(window, silentIfNone: true); };
                window.Activated += onActivated;
            } else {
                _window.Activate();
                _ = CheckForUpdatesAsync(_window, silentIfNone: true);
            }
        }

        /// <summary>Pregunta si hay versión nueva y, si la hay, ofrece instalarla. Solo avisa si la hay —o si pidió
        /// comprobarlo a mano—, para no molestar al arrancar por nada.</summary>
        public static async Task CheckForUpdatesAsync(Window? window, bool silentIfNone) {
            var found = await Updater.CheckAsync();
            var root = window?.Content?.XamlRoot;
            // Without a XamlRoot no dialog can be shown, so nothing is reported even if an update
            // was found.
            if (root is null) return;
            if (found is null) {
                if (silentIfNone) return;
                var uptodate = new Microsoft.UI.Xaml.Controls.ContentDialog {
                    XamlRoot = root, Title = "RemoteApp está al día",
                    Content = $"Tienes la última versión ({CoreHandle.Version}).", CloseButtonText = "Entendido",
                };
                await uptodate.ShowAsync();
                return;
            }
            string notes = string.IsNullOrWhiteSpace(found.Notes) ? string.Empty : "\n\n" + found.Notes;
            var dialog = new Microsoft.UI.Xaml.Controls.ContentDialog {
                XamlRoot = root, Title = $"Hay una versión nueva ({found.Version})",
                Content = $"Tienes la {CoreHandle.Version}. ¿Actualizar ahora? Se cerrará un momento para instalarla." + notes,
                PrimaryButtonText = "Actualizar ahora", CloseButtonText = "Más tarde",
                DefaultButton = Microsoft.UI.Xaml.Controls.ContentDialogButton.Primary,
            };
            if (await dialog.ShowAsync() != Microsoft.UI.Xaml.Controls.ContentDialogResult.Primary) return;

            string? failed = await Updater.DownloadAndRunAsync(found);
            if (failed is not null) {
                var error = new Microsoft.UI.Xaml.Controls.ContentDialog {
                    XamlRoot = root, Title = "No se pudo actualizar", Content = failed, CloseButtonText = "Entendido",
                };
                await error.ShowAsync();
            }
        }

        void SetupBackground(Window window) {
            var appWindow = window.AppWindow;
            // Closing the window only hides it, leaving the app in the tray; QuitApp sets
            // _reallyClosing first so the final Close does go through.
            appWindow.Closing += (sender, closeArgs) => {
                if (_reallyClosing) return;
                closeArgs.Cancel = true;
                sender.Hide();
            };
            _tray = new TrayIcon("RemoteApp") {
                OnOpen = () => _ui?.TryEnqueue(() => { ShowMainWindow(appWindow, window); }),
                OnQuit = () => _ui?.TryEnqueue(QuitApp),
                Sessions = OpenSessions.List,
                OnSession = (sessionId) => _ui?.TryEnqueue(() => {
                    // Una sesión cerrada a mitad de la lista no debe dejar el clic sin respuesta.
                    if (!OpenSessions.Activate(sessionId)) ShowMainWindow(appWindow, window);
                }),
            };
            // Sin sesiones abiertas, la lista de tareas no ofrece nada que anclar a medias.
            TaskbarJumpList.Update(Array.Empty<(string, string)>());
        }

        static void ShowMainWindow(Microsoft.UI.Windowing.AppWindow appWindow, Window window) {
            (window as SessionsWindow)?.SelectHome();
            appWindow.Show(); window.Activate(); appWindow.MoveInZOrderAtTop();
        }

        /// <summary>
        /// Revisa el well-known mutex. Si soy el primero, creo la escucha de "mostrar ventana".
        /// </summary>
        bool TryBecomePrimaryInstance() {
            // The initial-ownership flag is ignored if the mutex already exists; isFirst alone
            // decides. The mutex is held in a field so it lives until QuitApp releases it.
            _instanceMutex = new Mutex(true, InstanceMutexName, out bool isFirst);
            if (!isFirst) return false;

            // Created only by the primary instance, so a second instance that finds no event to
            // open just exits without waking anything.
            _showEvent = new EventWaitHandle(false, EventResetMode.AutoReset, ShowEventName);
            _showRegistration = ThreadPool.RegisterWaitForSingleObject(
                _showEvent,
                (_, _) => _ui?.TryEnqueue(ShowExistingWindow),
                null, Timeout.Infinite, false
            );
            return true;
        }

        static string PeticionPath => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RemoteApp", "peticion.txt");

        /// <summary>Deja los argumentos de esta segunda instancia para la primera, le permite salir al
        /// frente y la despierta para que muestre su ventana.</summary>
        static void SignalExistingInstance() {
            try {
                var args = Environment.GetCommandLineArgs();
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(PeticionPath)!);
                // Only the arguments after the program path are saved, joined with spaces; with no
                // arguments, Math.Max keeps the count at 0 and an empty file is written.
                System.IO.File.WriteAllText(PeticionPath, string.Join(" ", args, 1, Math.Max(0, args.Length - 1)));
                // -1 grants the right to any process, since this instance doesn't know the
                // primary's process id.
                AllowSetForegroundWindow(-1);
            } catch (Exception) { }
            try {
                // Setting an AutoReset event wakes the primary's wait once per signal; the handle
                // is closed right away because this instance is about to exit.
                if (EventWaitHandle.TryOpenExisting(ShowEventName, out var ev)) { ev.Set(); ev.Dispose(); }
            } catch (Exception) { }
        }

        /// <summary>
        /// Muestra la ventana de sesiones y la trae al frente. Usa la misma técnica de
        /// re-activación que el click normal.
        /// </summary>
        void ShowExistingWindow() {
            if (_window is null) return;
            // Si la segunda instancia pidió una sesión abierta, se trae esa; si no, la ventana principal.
            string request = string.Empty;
            try {
                if (System.IO.File.Exists(PeticionPath)) {
                    request = System.IO.File.ReadAllText(PeticionPath).Trim();
                    // Deleting the file after reading it keeps a later wake-up without arguments
                    // from repeating an old request.
                    System.IO.File.Delete(PeticionPath);
                }
            } catch (Exception) { }
            const string open = "--sesion ";
            // Example: "--sesion abc" activates session "abc"; if it doesn't exist or the text
            // doesn't start like that, the main window is shown.
            if (request.StartsWith(open, StringComparison.Ordinal) && OpenSessions.Activate(request[open.Length..].Trim())) return;
            ShowMainWindow(_window.AppWindow, _window);
        }

        void OnApprovalRequested(HostController.ApprovalRequestInfo request) {
            if (Host is null) return;
            var window = new Views.ApprovalWindow(Host, request.RequestId, request.Fingerprint, request.Caller);
            // The list holds a reference to each prompt while it is open, and Closed removes it so
            // it doesn't grow.
            _approvals.Add(window);
            window.Closed += (_, _) => _approvals.Remove(window);
        }

        void QuitApp() {
            _reallyClosing = true;

            // The wait is unregistered before the event is disposed so the callback doesn't run on
            // a closed handle.
            _showRegistration?.Unregister(null);
            _showRegistration = null;
            _showEvent?.Dispose();
            _showEvent = null;
            if (_instanceMutex is not null) {
                // ReleaseMutex fails if called from a thread that doesn't own the mutex; the
                // exception is ignored so the quit can finish anyway.
                try { _instanceMutex.ReleaseMutex(); } catch (Exception) { }
                _instanceMutex.Dispose();
                _instanceMutex = null;
            }

            _tray?.Dispose();
            _tray = null;

            _window?.Close();
        }
    }
}
