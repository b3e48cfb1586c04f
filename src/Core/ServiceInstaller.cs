using System.ComponentModel;
using System.Diagnostics;
using Microsoft.Win32;

namespace RemoteApp.Core;

/// <summary>
/// Instala o quita el agente (RemoteAppService.exe, junto a la app) como servicio de Windows.
/// Hace falta ser administrador: cada operación pide permiso con UAC y devuelve false si se
/// cancela o falla. El agente deja su registro en ProgramData\RemoteApp\logs.
/// </summary>
public static class ServiceInstaller
{
    private const string ServiceName = "RemoteAppService";

    private static string AgentPath => Path.Combine(AppContext.BaseDirectory, ServiceName + ".exe");

    /// <summary>El ejecutable del agente está junto a la app.</summary>
    public static bool AgentAvailable => File.Exists(AgentPath);

    /// <summary>El servicio está registrado en Windows.</summary>
    public static bool ServiceInstalled
    {
        get
        {
            try
            {
                using var key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + ServiceName);
                return key != null;
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>Registra el servicio (o lo vuelve a apuntar a este agente) y lo arranca.</summary>
    public static Task<bool> InstallAsync()
    {
        var binPath = $"binPath= \"\\\"{AgentPath}\\\"\" start= auto";
        return RunElevatedAsync(ServiceInstalled
            ? [$"sc.exe stop {ServiceName}", $"sc.exe config {ServiceName} {binPath}", "ping -n 3 127.0.0.1 >nul", $"sc.exe start {ServiceName}"]
            : [$"sc.exe create {ServiceName} {binPath} DisplayName= \"RemoteApp\"", $"sc.exe start {ServiceName}"]);
    }

    /// <summary>Para el servicio y lo quita del registro de Windows.</summary>
    public static Task<bool> UninstallAsync() =>
        RunElevatedAsync([$"sc.exe stop {ServiceName}", "ping -n 3 127.0.0.1 >nul", $"sc.exe delete {ServiceName}"]);

    /// <summary>
    /// Ejecuta las órdenes como administrador en un guion temporal. El resultado es el de la
    /// última; las anteriores pueden fallar sin más (parar un servicio que no corre).
    /// </summary>
    private static async Task<bool> RunElevatedAsync(string[] commands)
    {
        var script = Path.Combine(Path.GetTempPath(), $"remoteapp-service-{Guid.NewGuid():N}.cmd");
        try
        {
            await File.WriteAllTextAsync(script, "@echo off\r\n" + string.Join("\r\n", commands) + "\r\n");
            using var process = Process.Start(new ProcessStartInfo("cmd.exe", $"/c \"{script}\"")
            {
                UseShellExecute = true,
                Verb = "runas",
                WindowStyle = ProcessWindowStyle.Hidden,
            });
            if (process is null) return false;
            await process.WaitForExitAsync();
            return process.ExitCode == 0;
        }
        catch (Exception e) when (e is Win32Exception or IOException or UnauthorizedAccessException)
        {
            // Win32Exception: el usuario dijo que no al permiso de administrador.
            return false;
        }
        finally
        {
            try { File.Delete(script); } catch { }
        }
    }
}
