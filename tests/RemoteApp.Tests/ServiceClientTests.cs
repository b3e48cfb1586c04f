/*
 * Checks that ServiceClient.IsAvailableAsync, given a timeout in milliseconds, answers false when
 * nothing serves and true while StandInService.ServeAsync runs; cancelling and awaiting it ends
 * the service before the test returns.
 */
using RemoteApp.Core;
using RemoteAppService;

namespace RemoteApp.Tests;

public class ServiceClientTests
{
    [Fact]
    public async Task IsAvailableOnlyWhileTheServiceAnswers()
    {
        Assert.False(await ServiceClient.IsAvailableAsync(200));

        using var stop = new CancellationTokenSource();
        var serving = StandInService.ServeAsync(stop.Token);
        Assert.True(await ServiceClient.IsAvailableAsync(2000));
        stop.Cancel();
        await serving;
    }
}
