using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.BralaVo;
using DorvoRix.BralaVo.Extensions;
using Xunit;

namespace DorvoRix.Tests.Server
{
    /// <summary>
    /// BralaVoServer started in the test process on a free loopback port, with the seed's users and
    /// codes.
    /// </summary>
    public sealed class BralaVoServerFixture : IAsyncLifetime
    {
        public WebApplication App { get; private set; }
        public string BaseUrl { get; private set; }

        public async Task InitializeAsync()
        {
            App = await BralaVoServer.Program.StartAsync("http://127.0.0.1:0");
            BaseUrl = App.Urls.First().TrimEnd('/') + "/";
        }

        public async Task DisposeAsync()
        {
            await App.StopAsync();
            await App.DisposeAsync();
        }

        /// <summary>
        /// The BralaVo client as the apps register it, pointed at a server with the seed's client id
        /// and secret.
        /// </summary>
        public static ServiceProvider Client(string baseUrl)
        {
            var services = new ServiceCollection();
            services.AddBralaVo(options =>
            {
                options.BaseUrl = baseUrl;
                options.ClientId = "dorvorix-local";
                options.ClientSecret = "dorvorix-local-secret";
            }, false);
            return services.BuildServiceProvider();
        }
    }

    public class BralaVoSignInTests : IClassFixture<BralaVoServerFixture>
    {
        private readonly IBralaVoLogin login;
        private readonly IBralaVoService service;

        public BralaVoSignInTests(BralaVoServerFixture server)
        {
            var provider = BralaVoServerFixture.Client(server.BaseUrl);
            login = provider.GetRequiredService<IBralaVoLogin>();
            service = provider.GetRequiredService<IBralaVoService>();
        }

        [Fact]
        public async Task PasswordLogin_SignsInAsTheUserWithTheirPerson()
        {
            var (optionsResponse, options) = login.LoginWithOptions("anna", "anna-2026");

            Assert.True(optionsResponse.Success);
            Assert.False(options.HasTwoFactor || options.IsMultiUser);
            Assert.True(login.Login("anna", "anna-2026"));
            Assert.Equal((1L, "anna"), (login.UserId.Value, login.LoginIdentifier));
            var (response, person) = await service.GetRelatedPerson();
            Assert.True(response.Success);
            Assert.Equal((1001L, "Anna Peeters"), (person.Id, person.Description));
        }

        [Fact]
        public void TwoFactor_SignsInOnlyWithTheOneTimePassword()
        {
            var (_, options) = login.LoginWithOptions("bram", "bram-2026");

            Assert.True(options.HasTwoFactor);
            Assert.False(login.Login("bram", "bram-2026"));
            Assert.False(login.LoginTwoFactor("bram", "bram-2026", "000000"));
            Assert.True(login.LoginTwoFactor("bram", "bram-2026", "424242"));
            Assert.Equal(2L, login.UserId);
        }

        [Fact]
        public async Task LinkedUser_IsChosenWithTheFirstLoginsToken()
        {
            var (_, options) = login.LoginWithOptions("fleet", "fleet-2026");
            Assert.True(options.IsMultiUser);
            Assert.True(login.Login("fleet", "fleet-2026"));
            Assert.False(login.LoginOptions(2));

            Assert.True(login.Login("fleet", "fleet-2026"));
            var (usersResponse, users) = await service.GetLinkedUsers();
            Assert.True(usersResponse.Success);
            Assert.Equal(new long[] { 1, 4 }, users.Select(u => u.Id));
            Assert.True(login.LoginOptions(4));
            Assert.Equal(4L, login.UserId);
            var (_, person) = await service.GetRelatedPerson();
            Assert.Equal(1006L, person.Id);
        }

        [Fact]
        public async Task CommissioningCode_SignsInAsTheCodeAndTellsWhatItGrants()
        {
            Assert.False(login.Login("10-2026-9999-01"));

            Assert.True(login.Login("10-2026-0001-96"));
            var (response, token) = await service.GetApplicationToken();
            Assert.True(response.Success);
            Assert.Equal(new long[] { 1001 }, token.Persons);
            Assert.Null(token.Assets);

            Assert.True(login.Login("10-2026-0002-97"));
            var (_, vehicleToken) = await service.GetApplicationToken();
            Assert.Equal(new long[] { 201 }, vehicleToken.Assets);
        }

        [Fact]
        public async Task WrongPassword_IsRefusedAndLeavesNoToken()
        {
            var (optionsResponse, _) = login.LoginWithOptions("anna", "wrong");

            Assert.False(optionsResponse.Success);
            Assert.False(login.Login("anna", "wrong"));
            Assert.Null(login.CurrentToken);
            var (response, config) = await service.GetTimeConfig();
            Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
            Assert.Null(config);
        }

        [Fact]
        public async Task ExpiredToken_IsRefreshedAndTheCallRepeated()
        {
            var app = await BralaVoServer.Program.StartAsync("http://127.0.0.1:0", "--TokenLifetimeSeconds", "1");
            try
            {
                var provider = BralaVoServerFixture.Client(app.Urls.First().TrimEnd('/') + "/");
                var shortLogin = provider.GetRequiredService<IBralaVoLogin>();
                var shortService = provider.GetRequiredService<IBralaVoService>();
                Assert.True(shortLogin.Login("10-2026-0004-02"));
                var first = shortLogin.CurrentToken;

                await Task.Delay(1500);
                var (response, config) = await shortService.GetTimeConfig();

                Assert.True(response.Success);
                Assert.True(config.HasCheckin);
                Assert.NotEqual(first, shortLogin.CurrentToken);
            }
            finally
            {
                await app.StopAsync();
                await app.DisposeAsync();
            }
        }
    }
}
