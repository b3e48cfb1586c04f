// SUSTITUTO del servicio de RemoteApp (el agente, RemoteAppService). El agente de verdad es
// otro programa, un servicio de Windows que aloja el motor; no está en este repositorio.
// Este sustituto sirve el mismo protocolo por la tubería "RemoteAppService" (un objeto JSON
// por línea): guarda en memoria una foto del estado, le aplica cada petición, responde a
// "refresh" con esa foto y avisa de los eventos que causan las peticiones. Escuchar abre de
// verdad el puerto TCP, pero no sirve nada en él. Por lo demás no tiene red: el registro en
// el servidor de emparejamiento siempre acaba desconectado.
using System.IO.Pipes;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace RemoteAppService;

public static class StandInService
{
    public const string PipeName = "RemoteAppService";
    const string NoNetwork = "El sustituto del servicio no tiene red";

    static readonly object Lock = new();
    static readonly JsonObject State = NewState();
    static TcpListener? Listener;

    public static Task Main() => ServeAsync(CancellationToken.None);

    /// <summary>Atiende conexiones hasta que se cancela; cada una en su propia tarea.</summary>
    public static async Task ServeAsync(CancellationToken cancel)
    {
        while (!cancel.IsCancellationRequested)
        {
            var pipe = new NamedPipeServerStream(PipeName, PipeDirection.InOut,
                NamedPipeServerStream.MaxAllowedServerInstances, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            try { await pipe.WaitForConnectionAsync(cancel); }
            catch (OperationCanceledException) { await pipe.DisposeAsync(); break; }
            _ = Task.Run(() => ServeClientAsync(pipe));
        }
    }

    static async Task ServeClientAsync(NamedPipeServerStream pipe)
    {
        await using var _ = pipe;
        using var reader = new StreamReader(pipe, Encoding.UTF8);
        using var writer = new StreamWriter(pipe, new UTF8Encoding(false)) { AutoFlush = true };
        try
        {
            while (await reader.ReadLineAsync() is { } line)
                foreach (var reply in Apply(JsonNode.Parse(line)!.AsObject()))
                    await writer.WriteLineAsync(reply.ToJsonString());
        }
        catch (Exception e) when (e is IOException or JsonException) { }
    }

    /// <summary>Aplica una petición a la foto y devuelve lo que hay que enviar al cliente.</summary>
    static List<JsonObject> Apply(JsonObject request)
    {
        var replies = new List<JsonObject>();
        lock (Lock)
        {
            switch ((string?)request["op"])
            {
                case "refresh":
                    var snapshot = State.DeepClone().AsObject();
                    snapshot["type"] = "state";
                    replies.Add(snapshot);
                    break;
                case "set_allow_passwordless":
                    State["allow_passwordless"] = (bool)request["allow"]!;
                    break;
                case "start_listening":
                    StopListening();
                    var listener = new TcpListener(IPAddress.Any, (ushort)request["port"]!);
                    try { listener.Start(); }
                    catch (SocketException) { listener.Dispose(); break; }
                    Listener = listener;
                    State["listening"] = true;
                    State["listen_port"] = ((IPEndPoint)listener.LocalEndpoint).Port;
                    break;
                case "stop_listening":
                    StopListening();
                    break;
                case "rotate_session_password":
                    State["session_password"] = NewPassword();
                    break;
                case "set_unattended_password":
                    State["has_unattended_password"] = request["password"] is not null;
                    break;
                case "set_extra_servers":
                    var extras = new JsonArray();
                    foreach (var server in ((string?)request["list"] ?? "").Split('\n', '\r'))
                        if (server.Trim() is { Length: > 0 } name)
                            extras.Add(new JsonObject { ["servidor"] = name, ["estado"] = "desconectado", ["error"] = NoNetwork });
                    State["extra_servers"] = extras;
                    break;
                case "set_rendezvous_server":
                    State["rendezvous_server"] = (string?)request["address"] ?? "";
                    break;
                case "retry_rendezvous":
                    replies.Add(new JsonObject { ["type"] = "event", ["kind"] = "RendezvousConnecting" });
                    State["rendezvous_status"] = "disconnected";
                    State["rendezvous_detail"] = NoNetwork;
                    replies.Add(new JsonObject { ["type"] = "event", ["kind"] = "RendezvousDisconnected", ["error"] = NoNetwork });
                    break;
                // resolve_approval: sin red no llega nadie, así que no hay peticiones pendientes.
            }
        }
        return replies;
    }

    static void StopListening()
    {
        Listener?.Dispose();
        Listener = null;
        State["listening"] = false;
        State["listen_port"] = 0;
    }

    static JsonObject NewState()
    {
        var key = RandomNumberGenerator.GetBytes(32);
        return new JsonObject
        {
            ["device_id"] = 0,
            ["session_password"] = NewPassword(),
            ["has_unattended_password"] = false,
            ["allow_passwordless"] = true,
            ["rendezvous_server"] = "",
            ["listening"] = false,
            ["listen_port"] = 0,
            ["host_public_key"] = Convert.ToBase64String(key),
            ["host_fingerprint"] = Convert.ToHexString(SHA256.HashData(key), 0, 8),
            ["rendezvous_status"] = "disconnected",
            ["rendezvous_detail"] = NoNetwork,
            ["extra_servers"] = new JsonArray(),
        };
    }

    static string NewPassword() => RandomNumberGenerator.GetString("abcdefghjkmnpqrstuvwxyz23456789", 8);
}
