using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;

namespace RemoteApp.Views;

/// <summary>
/// "Conectar": a un lado controlas un equipo remoto (pestañas para conectar o
/// para la libreta de direcciones), al otro ves quién te puede controlar y bajo qué ID.
/// </summary>
public sealed partial class HomeView : UserControl
{
    /// <summary>
    /// Tabs start on "Conectar"; ShowTab(false) is called explicitly so the address book is not
    /// refreshed at construction. When App.Core is null the overlay covers both columns and the
    /// panels beneath stay inert.
    /// </summary>
    public HomeView()
    {
        InitializeComponent();
        Tabs.SelectedItem = TabConnect;
        ShowTab(false);
        if (App.Core is null)
        {
            StartupErrorText.Text = string.IsNullOrEmpty(App.StartupError)
                ? "Error desconocido." : App.StartupError;
            StartupErrorOverlay.Visibility = Visibility.Visible;
        }
    }

    private async void OnOpenSettings(object sender, RoutedEventArgs e)
    {
        await SettingsGate.OpenAsync(XamlRoot);
    }

    private void OnTabChanged(SelectorBar sender, SelectorBarSelectionChangedEventArgs args)
        => ShowTab(sender.SelectedItem == TabBook);

    private void ShowTab(bool book)
    {
        ConnectSide.Visibility = book ? Visibility.Collapsed : Visibility.Visible;
        BookSide.Visibility = book ? Visibility.Visible : Visibility.Collapsed;
        // The address book reloads every time its tab is shown, so changes made elsewhere appear
        // without a manual refresh.
        if (book) BookSide.Refresh();
    }
}
