using System;
using System.Linq;
using RemoteApp.Core;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;

namespace RemoteApp.Views;

/// <summary>
/// Formulario de conexión saliente: o ID + contraseña, o
/// dirección + contraseña para conectar sin pasar por el rendezvous.
/// </summary>
public sealed partial class ConnectPanel : UserControl
{
    /// <summary>
    /// 0 and 1 follow the item order in ModeButtons: "Por ID", then "Directo".
    /// </summary>
    private bool ById => ModeButtons.SelectedIndex == 0;

    public ConnectPanel()
    {
        InitializeComponent();
        RememberCheck.Checked += (_, _) => AliasBox.Visibility = Visibility.Visible;
        RememberCheck.Unchecked += (_, _) => AliasBox.Visibility = Visibility.Collapsed;
        UpdateMode();
        if (App.Host != null)
        {
            // Any Host property change re-evaluates the warning, since the registration state is
            // read from Host.
            App.Host.PropertyChanged += (_, _) => UpdateRendezvousWarning();
        }
        UpdateRendezvousWarning();
        if (App.Account != null)
        {
            App.Account.PropertyChanged += (_, _) => UpdateRememberAvailability();
        }
        UpdateRememberAvailability();
    }

    /// <summary>Guardar equipos es de la cuenta, no del equipo.</summary>
    private bool CanRemember => App.Account?.CanSync ?? false;

    private void UpdateRememberAvailability()
    {
        RememberCheck.IsEnabled = CanRemember;
        if (!CanRemember)
        {
            // The box is unchecked as well as disabled, so a tick made earlier cannot reach Save.
            RememberCheck.IsChecked = false;  // guarda todo localmente → fingiría que guarda
        }
        ToolTipService.SetToolTip(RememberCheck, CanRemember
            ? null
            : "Para guardar equipos, inicia sesión con tu cuenta en Ajustes › Cuenta.");
    }

    private void OnModeChanged(object sender, SelectionChangedEventArgs e)
    {
        UpdateMode();
    }

    private void UpdateMode()
    {
        // Este handler se dispara también durante el constructor, antes de que el árbol XAML
        // esté cargado: si aún no hay nada que enseñar, no hay nada que refrescar.
        if (IdForm == null || DirectForm == null)
        {
            return;
        }
        // Solo la mitad que toca; la otra, colapsada: sin pestañas, sin ruido.
        IdForm.Visibility = ById ? Visibility.Visible : Visibility.Collapsed;
        DirectForm.Visibility = ById ? Visibility.Collapsed : Visibility.Visible;
        Subtitle.Text = ById
            ? "Pide el ID y la contraseña a quien vayas a ayudar."
            : "Dirección y contraseña, y a volar. Sirve para la misma red.";
        UpdateRendezvousWarning();
    }

    /// <summary>
    /// Conectar por ID es inútil si tu equipo no está registrado en el rendezvous.
    /// Esto lo avisa.
    /// </summary>
    private void UpdateRendezvousWarning()
    {
        if (RendezvousWarning == null)
        {
            return;
        }
        bool registered = App.Host?.Rendezvous == HostController.RendezvousState.Registered;
        RendezvousWarning.IsOpen = ById && !registered;
    }

    /// <summary>
    /// Pega del portapapeles y rellena el formulario: el ID y la clave llegan
    /// juntos, en líneas distintas, a veces el mensaje entero con los dos dentro.
    ///
    /// ID y dirección se distinguen por forma: la dirección tiene puntos y dos puntos ("192.168.1.5:2222"),
    /// el ID son nueve dígitos. O sea, el texto puede rellenar los dos campos y, si acierta con cuál, dejar
    /// también el modo correspondiente. Lo demás que quepa en 32 caracteres va al campo de contraseña.
    /// </summary>
    private async void OnPaste(object sender, RoutedEventArgs e)
    {
        string text;
        try
        {
            var content = Windows.ApplicationModel.DataTransfer.Clipboard.GetContent();
            if (!content.Contains(Windows.ApplicationModel.DataTransfer.StandardDataFormats.Text))
            {
                return;
            }
            text = await content.GetTextAsync();
        }
        catch (Exception ex)
        {
            ShowError("No se pudo leer el portapapeles: " + ex.Message);
            return;
        }

        bool foundAddress = false, foundId = false;
        // With CRLF text each part keeps a trailing '\r'. Trim removes it before the length and
        // shape checks.
        foreach (string raw in text.Split('\n'))
        {
            string part = raw.Trim();
            if (part.Length == 0)
            {
                continue;
            }
            // The address check runs first. A line with both ':' and '.' never reaches the ID or
            // password branches.
            if (part.Contains(':') && part.Contains('.'))
            {
                AddressBox.Text = part;
                foundAddress = true;
                continue;
            }
            // Una dirección del rendezvous casi seguro: 52 letras y números.
            if (part.Length == 52 && part.All(c => char.IsAsciiLetterUpper(c) || char.IsAsciiDigit(c)))
            {
                continue;
            }
            if (DeviceId.Parse(part) != null)
            {
                IdBox.Text = part;
                foundId = true;
            }
            else if (part.Length <= 32)
            {
                PasswordBox.Password = part;
            }
        }

        // Si cayó una dirección, a modo directo; si solo un ID, a modo ID. Con las dos, gana la dirección.
        if (foundAddress)
        {
            ModeButtons.SelectedIndex = 1;
        }
        else if (foundId)
        {
            ModeButtons.SelectedIndex = 0;
        }
    }

    private void OnConnect(object sender, RoutedEventArgs e)
    {
        if (App.Core == null)
        {
            return;
        }
        ErrorBar.IsOpen = false;
        bool control = ControlCheck.IsChecked == true;
        // "Solo archivos" takes precedence over ControlCheck, even if ControlCheck is still
        // ticked.
        ViewerSession.Mode mode = FilesOnlyCheck.IsChecked == true ? ViewerSession.Mode.Files
            : control ? ViewerSession.Mode.Control
            : ViewerSession.Mode.View;
        // An empty box is passed as null, not as an empty string.
        string? password = PasswordBox.Password.Length > 0 ? PasswordBox.Password : null;
        var dispatcher = Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread();

        if (ById)
        {
            uint? id = DeviceId.Parse(IdBox.Text);
            if (id == null)
            {
                ShowError("El ID debe tener nueve dígitos.");
                return;
            }
            var idTarget = ConnectionTarget.ById(id.Value);
            // An open session to the same target is brought to the front, so no second session is
            // created for it.
            if (OpenSessions.TryActivateExisting(idTarget))
            {
                ShowInfo("Ya hay una sesión abierta con " + DeviceId.Format(id.Value) + "; se ha traído al frente.");
                return;
            }
            // The formatted ID doubles as the session label and as the default alias in Remember.
            var session = new ViewerSession(App.Core, dispatcher, DeviceId.Format(id.Value), mode);
            if (!session.ConnectById(id.Value, password))
            {
                ShowError(session.Status);
                return;
            }
            // The connection is only remembered after ConnectById accepts it. A rejected connect
            // leaves both the recents and the address book untouched.
            Remember(idTarget, DeviceId.Format(id.Value), password);
            OpenWindowFor(session, idTarget);
        }
        else
        {
            string address = AddressBox.Text.Trim();
            if (address.Length == 0)
            {
                ShowError("Falta la dirección (IP o nombre del equipo).");
                return;
            }
            // Direct targets are built with null as the second argument, both here and in
            // ConnectDirect.
            var directTarget = ConnectionTarget.Direct(address, null);
            if (OpenSessions.TryActivateExisting(directTarget))
            {
                ShowInfo("Ya hay una sesión abierta con " + address + "; se ha traído al frente.");
                return;
            }
            var session = new ViewerSession(App.Core, dispatcher, address, mode);
            if (!session.ConnectDirect(address, null, password))
            {
                ShowError(session.Status);
                return;
            }
            Remember(directTarget, address, password);
            OpenWindowFor(session, directTarget);
        }
    }

    /// <summary>
    /// "Solo archivos" abre el navegador, no el escritorio: no hay nada que ver y sí mucha navegación.
    /// </summary>
    private static void OpenWindowFor(ViewerSession session, ConnectionTarget target)
    {
        if (session.FilesOnly)
        {
            new FileManagerWindow(session, target).Activate();
            return;
        }
        SessionsWindow.Open(session, target);
    }

    /// <summary>Sin video que gestionar no hay control del equipo que valga.</summary>
    private void OnFilesOnlyChanged(object sender, RoutedEventArgs e)
    {
        // This only disables the box and leaves IsChecked as it is. OnConnect ignores it while
        // "Solo archivos" is ticked.
        ControlCheck.IsEnabled = FilesOnlyCheck.IsChecked != true;
    }

    private void Remember(ConnectionTarget target, string label, string? password)
    {
        // Recents are recorded on every successful connect, whether or not saving is checked or
        // the account can sync.
        AddressBook.Shared.RecordRecent(target, label);
        // CanRemember is checked again because the account state may have changed after the box
        // was ticked.
        if (RememberCheck.IsChecked != true || !CanRemember)
        {
            return;
        }
        // The duplicate check applies only to ID targets. Direct addresses are saved each time.
        if (target.DeviceId is uint id)
        {
            var existing = AddressBook.Shared.FindByDeviceId(id);
            if (existing != null)
            {
                // Ya está: no se guardan dos veces ni se pisa, ni se crea otro
                // grupo con el mismo ID.
                ShowWarning("Ese ID ya está guardado como «" + existing.Alias + "»; no se ha añadido otra vez.");
                return;
            }
        }
        string alias = AliasBox.Text.Trim();
        AddressBook.Shared.Save(new SavedConnection
        {
            Alias = alias.Length > 0 ? alias : label,
            Target = target,
            Password = password
        });
    }

    /// <summary>
    /// ShowError, ShowWarning and ShowInfo share ErrorBar, so each message replaces the previous
    /// one. OnConnect closes the bar before it tries again.
    /// </summary>
    private void ShowError(string message)
    {
        ErrorBar.Severity = InfoBarSeverity.Error;
        ErrorBar.Message = message;
        ErrorBar.IsOpen = true;
    }

    /// <summary>Avisos que no son fallos: que ya existía, algo se ha saltado…</summary>
    private void ShowWarning(string message)
    {
        ErrorBar.Severity = InfoBarSeverity.Warning;
        ErrorBar.Message = message;
        ErrorBar.IsOpen = true;
    }

    /// <summary>Para lo que se ha RESUELTO (o se ha encontrado ya hecho): un aviso es otra cosa.</summary>
    private void ShowInfo(string message)
    {
        ErrorBar.Severity = InfoBarSeverity.Informational;
        ErrorBar.Message = message;
        ErrorBar.IsOpen = true;
    }
}
