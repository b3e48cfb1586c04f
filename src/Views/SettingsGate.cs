using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.System;

namespace RemoteApp.Views;

/// <summary>
/// Los Ajustes del host no se ven a quien vino a controlar. La contraseña
/// nace en 1234. El host la pregunta antes de enseñarlos.
/// </summary>
internal static class SettingsGate
{
    static SettingsWindow? _open;

    public static async Task OpenAsync(XamlRoot root)
    {
        if (App.Host is null) return;
        // A window that is already open is brought forward without asking again.
        if (_open is not null) { _open.Activate(); return; }
        if (!await AskPasswordAsync(root)) return;

        _open = new SettingsWindow();
        // Clearing the field on close means the next open asks for the password again.
        _open.Closed += (_, _) => _open = null;
        _open.Activate();
    }

    /// <summary>
    /// Un diálogo con su caja de contraseña. Preguntar aquí en vez de
    /// mostrar la ventana y dejarla encendida detrás es a propósito: el
    /// punto de esto es que no se pueda mirar nada de Ajustes mientras no
    /// se sepa la contraseña, ni siquiera un instante.
    /// </summary>
    static async Task<bool> AskPasswordAsync(XamlRoot root)
    {
        var box = new PasswordBox {
            PlaceholderText = "Contraseña de los ajustes",
            Margin = new Thickness(0, 12, 0, 0)
        };

        var error = new TextBlock {
            Visibility = Visibility.Collapsed,
            Margin = new Thickness(0, 8, 0, 0),
            TextWrapping = TextWrapping.Wrap
        };
        error.Foreground = (Brush)Application.Current.Resources["SystemFillColorCriticalBrush"];

        var hint = new TextBlock {
            Text = App.Host.SettingsPasswordIsDefault
                ? "Sigue siendo la de fábrica. Conviene cambiarla dentro."
                : "La que configuraste en Seguridad.",
            TextWrapping = TextWrapping.Wrap,
            Opacity = 0.7
        };

        var panel = new StackPanel { Children = { hint, box, error } };
        var dialog = new ContentDialog {
            XamlRoot = root,
            Title = "Ajustes protegidos",
            Content = panel,
            PrimaryButtonText = "Abrir",
            CloseButtonText = "Cancelar",
            DefaultButton = ContentDialogButton.Primary
        };

        var granted = false;

        // Enter en la caja comprueba la clave, no cierra el diálogo sin más.
        box.KeyDown += (_, e) =>
        {
            if (e.Key != VirtualKey.Enter) return;
            // Marking Enter handled stops the default Primary button from also firing, so one
            // keypress checks the password only once.
            e.Handled = true;
            if (App.Host.VerifySettingsPassword(box.Password))
            {
                // This must be set before Hide, because ShowAsync returns as soon as the dialog
                // hides and granted is then read.
                granted = true;
                dialog.Hide();
                return;
            }

            error.Text = "Contraseña incorrecta.";
            error.Visibility = Visibility.Visible;
            // The wrong entry is cleared so the next attempt starts from an empty box.
            box.Password = string.Empty;
        };

        dialog.PrimaryButtonClick += (_, args) =>
        {
            if (App.Host.VerifySettingsPassword(box.Password))
            {
                granted = true;
                return;
            }

            // Cancelling keeps the dialog open after a wrong password, so the user can retry
            // without the window ever being created.
            args.Cancel = true;
            error.Text = "Contraseña incorrecta.";
            error.Visibility = Visibility.Visible;
            box.Password = string.Empty;
        };

        dialog.Opened += (_, _) => box.Focus(FocusState.Programmatic);

        await dialog.ShowAsync();
        // This stays false when the user cancels or dismisses the dialog in any other way, so only
        // a verified password opens the window.
        return granted;
    }
}
