using DorvoRix.BralaVo;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace DorvoRix.Tests.Enrollment
{
    /// <summary>
    /// Enrollment's App as the phone host starts it (its Android head's services from stubs/PhoneHost),
    /// against BralaVoServer in the test process.
    /// </summary>
    public sealed class EnrollmentAppFixture : AppFixture<global::Enrollment.App>
    {
        protected override string Name => "Enrollment";

        protected override void RegisterHead() => PhoneHost.EnrollmentHead.Register();

        /// <summary>
        /// Signs in as a seed user through the gateway App registered, as LoginViewModel does.
        /// </summary>
        public void SignIn(string username = "anna", string password = "anna-2026")
        {
            IBralaVoLogin login = global::Enrollment.App.ServiceProvider.GetRequiredService<IBralaVoLogin>();
            login.LoginWithOptions(username, password);
            Assert.True(login.Login(username, password), $"sign-in of {username} failed");
        }
    }

    [CollectionDefinition("Enrollment", DisableParallelization = true)]
    public class EnrollmentCollection : ICollectionFixture<EnrollmentAppFixture>
    {
    }
}
