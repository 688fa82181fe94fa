/*
 * Checks how ResourceService looks up text and how TranslateExtension shows it. A new service
 * already answers the app's own keys. Once a resource manager is registered from the test
 * assembly, its text wins for keys both sides have, other keys fall back and unknown keys give
 * null. A change of CurrentUICulture shows only after LoadLocale. Both tests set the UI culture
 * and put the old one back in finally, because that culture is process-wide.
 */
using System.Globalization;
using DorvoRix.Services.Resource;
using DorvoRix.Styles;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace DorvoRix.Tests.FrameworkServices
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, so tests that change the UI culture or
    /// the shared IoC container do not overlap.
    /// </summary>
    [Collection("FrameworkServices")]
    public class ResourceServiceTests
    {
        /// <summary>
        /// The resource base name is namespace plus file name, and it is looked up in the test
        /// assembly passed with it.
        /// </summary>
        private const string TestStrings = "DorvoRix.Tests.FrameworkServices.TestStrings";

        [Fact]
        public void GivesTheAppsTextFirstThenAppLangAndFollowsTheLocale()
        {
            CultureInfo before = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentUICulture = new CultureInfo("en-US");
                var service = new ResourceService();

                // Nothing is registered yet, so this text comes from the service's own resources.
                Assert.Equal("Try again", service.GetTranslation("SC_TryAgain"));

                service.RegisterResourceManager(TestStrings, typeof(ResourceServiceTests).Assembly);
                Assert.Equal("Hello", service.GetTranslation("greeting"));
                // SC_OK is in both sets, and the registered one wins: "Fine", not the app's text.
                Assert.Equal("Fine", service.GetTranslation("SC_OK"));
                // The test strings lack SC_TryAgain, so the lookup falls back to the app's text.
                Assert.Equal("Try again", service.GetTranslation("SC_TryAgain"));
                // A key found nowhere gives null, not the key.
                Assert.Null(service.GetTranslation("nowhere"));

                CultureInfo.CurrentUICulture = new CultureInfo("nl-NL");
                // The culture has changed but the text has not; the service keeps the locale it
                // loaded until told to reload.
                Assert.Equal("Hello", service.GetTranslation("greeting"));

                // LoadLocale reloads for the current UI culture (nl-NL here), so the next lookups
                // give the Dutch text.
                service.LoadLocale();
                Assert.Equal("Hallo", service.GetTranslation("greeting"));
                Assert.Equal("Prima", service.GetTranslation("SC_OK"));
            }
            finally
            {
                CultureInfo.CurrentUICulture = before;
            }
        }

        [Fact]
        public void TranslateMarkupShowsTheTextOrTheKey()
        {
            CultureInfo before = CultureInfo.CurrentUICulture;
            try
            {
                CultureInfo.CurrentUICulture = new CultureInfo("en-US");
                var services = new ServiceCollection();
                services.AddSingleton<IResourceService, ResourceService>();
                // TranslateExtension takes the service from IoCContainer, so the container must
                // hold one before ProvideValue runs.
                IoCContainer.Container.InitializeWith(services.BuildServiceProvider());

                Assert.Equal("No connection", new TranslateExtension { Text = "SC_NoConnection" }.ProvideValue(null));
                // Unlike GetTranslation's null, the markup shows the key itself when no text is
                // found.
                Assert.Equal("missingKey", new TranslateExtension { Text = "missingKey" }.ProvideValue(null));
            }
            finally
            {
                CultureInfo.CurrentUICulture = before;
            }
        }
    }
}
