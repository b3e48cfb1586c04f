using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RemoteApp.Core;

/// <summary>
/// Base de los modelos que enlaza la interfaz: avisa de cada propiedad que cambia.
/// </summary>
public abstract class ObservableBase : INotifyPropertyChanged
{
    public event PropertyChangedEventHandler? PropertyChanged;

    /// <summary>
    /// Guarda el valor y avisa; devuelve false sin avisar si no cambió.
    /// </summary>
    protected bool Set<T>(ref T field, T value, [CallerMemberName] string? name = null)
    {
        if (EqualityComparer<T>.Default.Equals(field, value)) return false;
        field = value;
        Notify(name);
        return true;
    }

    /// <summary>
    /// Avisa del cambio de una propiedad; un nombre vacío vale por todas.
    /// </summary>
    protected void Notify([CallerMemberName] string? name = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
}
