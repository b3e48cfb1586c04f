using System.IO.Pipes;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.UI.Dispatching;

namespace RemoteApp.Core;

/// <summary>
/// Habla con el servicio de RemoteApp (el agente, que aloja el motor) por una tubería con
/// nombre local: un objeto JSON por línea en cada sentido. La app pide (<c>{"op": …}</c>) y el
/// servicio responde con su estado (<c>{"type":"state", …}</c>) o avisa de lo que pasa
/// (<c>{"type":"event","kind": …}</c>). Los avisos se dan en el hilo de la interfaz.
/// </summary>
public sealed class ServiceClient
{
    /// <summary>Nombre de la tubería en la que escucha el servicio.</summary>
    public const string PipeName = "RemoteAppService";

    internal static readonly JsonSerializerOptions Json = new() { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower };

    private readonly DispatcherQueue _ui;
    private readonly SemaphoreSlim _writeLock = new(1, 1);
    private volatile StreamWriter? _writer;

    public ServiceClient(DispatcherQueue ui) => _ui = ui;

    public event Action<ServiceState>? StateChanged;
    public event Action<ServiceEvent>? EventReceived;
    public event Action<bool>? ConnectedChanged;

    private static NamedPipeClientStream NewPipe() =>
        new(".", PipeName, PipeDirection.InOut, PipeOptions.Asynchronous);

    /// <summary>Si el servicio responde antes de <paramref name="timeoutMs"/>; sin él, la app va sola.</summary>
    public static async Task<bool> IsAvailableAsync(int timeoutMs)
    {
        try
        {
            using var pipe = NewPipe();
            await pipe.ConnectAsync(timeoutMs).ConfigureAwait(false);
            return true;
        }
        catch (Exception e) when (e is TimeoutException or IOException or UnauthorizedAccessException)
        {
            return false;
        }
    }

    /// <summary>Conecta y se queda leyendo; si el servicio se va, vuelve a conectar.</summary>
    public void Start() => _ = Task.Run(RunAsync);

    private async Task RunAsync()
    {
        while (true)
        {
            try
            {
                using var pipe = NewPipe();
                await pipe.ConnectAsync(Timeout.Infinite).ConfigureAwait(false);
                using var reader = new StreamReader(pipe, Encoding.UTF8);
                _writer = new StreamWriter(pipe, new UTF8Encoding(false)) { AutoFlush = true };
                _ui.TryEnqueue(() => ConnectedChanged?.Invoke(true));
                while (await reader.ReadLineAsync().ConfigureAwait(false) is { } line)
                    Dispatch(line);
            }
            catch (Exception e) when (e is IOException or ObjectDisposedException or JsonException) { }
            if (_writer is not null)
            {
                _writer = null;
                _ui.TryEnqueue(() => ConnectedChanged?.Invoke(false));
            }
            await Task.Delay(1000).ConfigureAwait(false);
        }
    }

    private void Dispatch(string line)
    {
        using var doc = JsonDocument.Parse(line);
        var root = doc.RootElement;
        switch (root.GetProperty("type").GetString())
        {
            case "state":
                var state = root.Deserialize<ServiceState>(Json)!;
                _ui.TryEnqueue(() => StateChanged?.Invoke(state));
                break;
            case "event":
                var ev = new ServiceEvent(root.Clone());
                _ui.TryEnqueue(() => EventReceived?.Invoke(ev));
                break;
        }
    }

    /// <summary>Envía una petición; sin conexión se pierde, y el estado llega al reconectar.</summary>
    private async Task SendAsync(string op, object? args = null)
    {
        var message = args is null ? new JsonObject() : JsonSerializer.SerializeToNode(args, Json)!.AsObject();
        message["op"] = op;
        var line = message.ToJsonString();
        await _writeLock.WaitAsync().ConfigureAwait(false);
        try
        {
            if (_writer is { } writer) await writer.WriteLineAsync(line).ConfigureAwait(false);
        }
        catch (Exception e) when (e is IOException or ObjectDisposedException) { }
        finally { _writeLock.Release(); }
    }

    /// <summary>Pide el estado completo; llega por <see cref="StateChanged"/>.</summary>
    public Task RefreshAsync() => SendAsync("refresh");
    public Task SetAllowPasswordlessAsync(bool allow) => SendAsync("set_allow_passwordless", new { allow });
    public Task ResolveApprovalAsync(ulong requestId, bool granted) => SendAsync("resolve_approval", new { requestId, granted });
    public Task StartListeningAsync(ushort port) => SendAsync("start_listening", new { port });
    public Task StopListeningAsync() => SendAsync("stop_listening");
    public Task RotateSessionPasswordAsync() => SendAsync("rotate_session_password");
    /// <summary>Null borra la contraseña permanente.</summary>
    public Task SetUnattendedPasswordAsync(string? password) => SendAsync("set_unattended_password", new { password });
    public Task SetExtraServersAsync(string list) => SendAsync("set_extra_servers", new { list });
    /// <summary>Vacío vuelve al servidor por defecto.</summary>
    public Task SetRendezvousServerAsync(string address) => SendAsync("set_rendezvous_server", new { address });
    public Task RetryRendezvousAsync() => SendAsync("retry_rendezvous");
}

/// <summary>Foto completa del estado del servicio.</summary>
public sealed class ServiceState
{
    public uint DeviceId { get; set; }
    public string SessionPassword { get; set; } = string.Empty;
    public bool HasUnattendedPassword { get; set; }
    public bool AllowPasswordless { get; set; }
    public string? RendezvousServer { get; set; }
    public bool Listening { get; set; }
    public ushort ListenPort { get; set; }
    public string HostPublicKey { get; set; } = string.Empty;
    public string HostFingerprint { get; set; } = string.Empty;
    /// <summary>"registered", "connecting" o "disconnected".</summary>
    public string? RendezvousStatus { get; set; }
    public string? RendezvousDetail { get; set; }
    /// <summary>[{servidor, estado, id?, error?}]</summary>
    public JsonElement ExtraServers { get; set; }
}

/// <summary>Un aviso del servicio: su clase y sus propios campos.</summary>
public sealed class ServiceEvent(JsonElement root)
{
    public string Kind { get; } = root.TryGetProperty("kind", out var k) ? k.GetString() ?? string.Empty : string.Empty;

    public string? String(string name) =>
        root.TryGetProperty(name, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;

    public uint UInt(string name) =>
        root.TryGetProperty(name, out var v) && v.TryGetUInt32(out var n) ? n : 0;

    public ulong ULong(string name) =>
        root.TryGetProperty(name, out var v) && v.TryGetUInt64(out var n) ? n : 0;
}
