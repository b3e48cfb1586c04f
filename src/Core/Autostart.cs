using System;
using Microsoft.Win32;

namespace RemoteApp.Core;

/// <summary>
/// Arranque automático con Windows y, dentro de él, la ventana minimizada.
///
/// Es por usuario y sin privilegios: HKCU...\Run, con la ruta del ejecutable y el
/// argumento <see cref="Argument"/>, que permite saber si el proceso lo lanzó Windows
/// al entrar al escritorio.
/// </summary>
public static class Autostart
{
    private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
    private const string ValueName = "RemoteApp";
    private const string SettingsKey = @"Software\RemoteApp";

    /// <summary>Argumento con el que Windows lanza la aplicación al entrar al escritorio.</summary>
    public const string Argument = "--autostart";

    private static string Command
    {
        get
        {
            // ProcessPath can be null, which would write a quoted empty path.
            var ruta = Environment.ProcessPath;
            return $"\"{ruta}\" {Argument}";
        }
    }

    /// <summary>
    /// Si el proceso lo lanzó Windows al entrar al escritorio. Se compara cada
    /// argumento entero.
    /// </summary>
    public static bool LaunchedAtLogin
    {
        get
        {
            foreach (var arg in Environment.GetCommandLineArgs())
                if (arg == Argument)
                    return true;
            return false;
        }
    }

    /// <summary>
    /// Abrir la ventana minimizada. Ausente o a cero, la ventana se abre como siempre.
    /// </summary>
    public static bool StartHidden
    {
        get
        {
            try
            {
                using var key = Registry.CurrentUser.OpenSubKey(SettingsKey);
                // Only a DWORD reads as int; a value of another kind counts as off.
                return key?.GetValue("IniciarMinimizado") is int v && v != 0;
            }
            catch
            {
                return false;
            }
        }
        set
        {
            try
            {
                using var key = Registry.CurrentUser.CreateSubKey(SettingsKey)!;
                key.SetValue("IniciarMinimizado", value ? 1 : 0, RegistryValueKind.DWord);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Si está activado, reescribe la entrada para que apunte al ejecutable actual.
    /// </summary>
    public static void Refresh()
    {
        // Rewriting the value keeps the Run entry valid after the executable moves.
        if (Enabled)
            Enabled = true;
    }

    /// <summary>Activa o desactiva el arranque con Windows. Ante un fallo devuelve false.</summary>
    public static bool Enabled
    {
        get
        {
            try
            {
                using var key = Registry.CurrentUser.OpenSubKey(RunKey);
                // Any string value counts as enabled, even one pointing at another path.
                return key?.GetValue(ValueName) is string;
            }
            catch
            {
                return false;
            }
        }
        set
        {
            try
            {
                using var key = Registry.CurrentUser.OpenSubKey(RunKey, writable: true)
                    ?? Registry.CurrentUser.CreateSubKey(RunKey);
                if (value)
                    key!.SetValue(ValueName, Command, RegistryValueKind.String);
                else
                    key!.DeleteValue(ValueName, throwOnMissingValue: false);
            }
            catch
            {
            }
        }
    }
}
