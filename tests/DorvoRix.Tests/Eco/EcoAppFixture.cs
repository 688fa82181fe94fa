using Microsoft.Extensions.DependencyInjection;
using DorvoRix.BralaVo;
using Xunit;

namespace DorvoRix.Tests.Eco
{
    /// <summary>
    /// Eco's App as the phone starts it, against BralaVoServer on a free loopback port. Eco's
    /// Android head registers nothing through DependencyService.
    /// </summary>
    public sealed class EcoAppFixture : AppFixture<global::Eco.App>
    {
        protected override string Name => "Eco";

        /// <summary>
        /// Signs in as a seed user through the gateway App registered, as LoginViewModel does.
        /// </summary>
        public void SignIn(string username, string password)
        {
            IBralaVoLogin login = global::Eco.App.ServiceProvider.GetRequiredService<IBralaVoLogin>();
            login.LoginWithOptions(username, password);
            Assert.True(login.Login(username, password), $"sign-in of {username} failed");
        }
    }

    [CollectionDefinition("Eco", DisableParallelization = true)]
    public class EcoCollection : ICollectionFixture<EcoAppFixture>
    {
    }
}
