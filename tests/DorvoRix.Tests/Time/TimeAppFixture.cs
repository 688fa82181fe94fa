using Microsoft.Extensions.DependencyInjection;
using Time;
using Time.Services.Scanning;
using Xunit;

namespace DorvoRix.Tests.Time
{
    /// <summary>
    /// Time's App as the phone host starts it (its Android head's services from stubs/PhoneHost), against
    /// BralaVoServer in the test process.
    /// </summary>
    public sealed class TimeAppFixture : AppFixture<App>
    {
        protected override string Name => "Time";

        protected override void RegisterHead() => PhoneHost.TimeHead.Register();

        protected override void Leave() => App.ServiceProvider.GetRequiredService<INfcService>().NFCScanAction = null;
    }

    [CollectionDefinition("Time", DisableParallelization = true)]
    public class TimeCollection : ICollectionFixture<TimeAppFixture>
    {
    }
}
