namespace RemoteApp.Core;

/// <summary>An in-flight (or finished) file transfer, observable for its progress
/// row in the Transfers panel.</summary>
public sealed class Transfer : ObservableBase
{
    private ulong _transferred;
    private ulong _total;
    private bool _done;
    private bool _failed;
    private string _detail = string.Empty;

    public Transfer(uint id, string name, bool outgoing)
    {
        Id = id;
        Name = name;
        Sending = outgoing;
    }

    public uint Id { get; }
    public string Name { get; }
    /// <summary>True when this side is sending the file (false = receiving).</summary>
    public bool Sending { get; }

    public ulong Transferred
    {
        get => _transferred;
        set
        {
            // Progress derives from this value, so bindings to Progress must be told to re-read it
            // too.
            Set(ref _transferred, value);
            Notify(nameof(Progress));
        }
    }

    public ulong Total
    {
        get => _total;
        set
        {
            // A zero Total makes Progress read 0 rather than divide by zero.
            Set(ref _total, value);
            Notify(nameof(Progress));
        }
    }

    public bool Done
    {
        get => _done;
        set
        {
            // Done overrides the byte counts, so Progress jumps to 100 when it is set.
            Set(ref _done, value);
            Notify(nameof(Progress));
        }
    }

    public bool Failed
    {
        get => _failed;
        // Failed does not affect Progress; a failed transfer keeps its last percentage.
        set => Set(ref _failed, value);
    }

    public string Detail
    {
        get => _detail;
        set => Set(ref _detail, value);
    }

    /// <summary>Progress as 0..100; a finished transfer reads 100 even if its
    /// reported totals never updated.</summary>
    public double Progress =>
        Done ? 100.0 : Total == 0 ? 0.0 : Math.Min(100.0, _transferred * 100.0 / _total);

    /// <summary>
    /// Label text shown in the panel; it follows Sending only.
    /// </summary>
    public string Direction => Sending ? "Enviando" : "Recibiendo";

    /// <summary>The row text in the transfers list, which binds the transfer itself.</summary>
    public override string ToString() => Name;
}
