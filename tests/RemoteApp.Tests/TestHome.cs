using System.Runtime.CompilerServices;

namespace RemoteApp.Tests;

/// <summary>
/// El libreto y el núcleo guardan sus ficheros bajo el perfil del usuario: las pruebas
/// apuntan HOME a una carpeta temporal antes de que nada lo lea.
/// </summary>
static class TestHome
{
    public static string Path { get; } =
        System.IO.Path.Combine(System.IO.Path.GetTempPath(), "remoteapp-tests-" + Guid.NewGuid().ToString("N"));

    [ModuleInitializer]
    internal static void Init()
    {
        Directory.CreateDirectory(Path);
        Environment.SetEnvironmentVariable("HOME", Path);
        Environment.SetEnvironmentVariable("USERPROFILE", Path);
    }

    /// <summary>Una carpeta nueva y vacía dentro de la temporal.</summary>
    public static string NewFolder()
    {
        var dir = System.IO.Path.Combine(Path, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }
}
