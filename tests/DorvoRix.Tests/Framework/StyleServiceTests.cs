/*
 * Tests StyleService against a fresh Application for each test, so merged dictionaries from an
 * earlier test do not carry over. Loading merges the configured theme, the fonts and the styles,
 * in that order. ChangeTheme swaps only the theme dictionary and reports the new current theme,
 * while the configured theme read from settings stays as it was. An unrecognised theme name falls
 * back to Draveren.
 */
using System.Linq;
using DorvoRix.Enums;
using DorvoRix.Services.Style;
using DorvoRix.Styles;
using DorvoRix.Styles.Themes;
using DorvoRix.Tests.FrameworkServices;
using DorvoRix.Utils.Configuration;
using Microsoft.Extensions.Options;
using Xamarin.Forms;
using Xunit;

namespace DorvoRix.Tests.Framework
{
    [Collection("FrameworkServices")]
    public class StyleServiceTests
    {
        [Fact]
        public void ConfiguredThemeIsLoadedWithFontsAndStyles()
        {
            TestPlatform.Init();
            Application.Current = new Application();
            var styles = new StyleService(Options.Create(new StyleOptions { Theme = "Zalnovel" }));

            styles.LoadTheme();

            var merged = Application.Current.Resources.MergedDictionaries.ToList();
            // Exactly three dictionaries in a fixed order: theme, fonts, styles.
            Assert.Equal(3, merged.Count);
            Assert.IsType<ZalnovelTheme>(merged[0]);
            Assert.IsType<AppFonts>(merged[1]);
            Assert.IsType<AppStyle>(merged[2]);
            // A named style from AppStyle resolves through the application resources.
            Assert.True(Application.Current.Resources.TryGetValue("ContentPageTitle", out var title));
            Assert.IsType<Style>(title);
            Assert.Equal(Theme.Zalnovel, styles.CurrentTheme());
        }

        [Fact]
        public void ChangedThemeReplacesTheLoadedOneAndIsRemembered()
        {
            TestPlatform.Init();
            Application.Current = new Application();
            // Lower-case "zalnovel" still resolves to Theme.Zalnovel, as the last assertion shows,
            // so the configured name is matched without regard to case.
            var styles = new StyleService(Options.Create(new StyleOptions { Theme = "zalnovel" }));
            styles.LoadTheme();

            styles.ChangeTheme(Theme.Draveren);

            var merged = Application.Current.Resources.MergedDictionaries.ToList();
            // Still three dictionaries after the change, so the old theme was replaced, not added
            // to.
            Assert.Equal(3, merged.Count);
            Assert.IsType<DraverenTheme>(merged[0]);
            // PrimaryColor now resolves to the Draveren theme's value.
            Assert.Equal(Color.FromHex("#1762E3"), Application.Current.Resources["PrimaryColor"]);
            Assert.Equal(Theme.Draveren, styles.CurrentTheme());
            Assert.Equal(Theme.Zalnovel, styles.GetThemeFromSettings());
        }

        [Fact]
        public void UnknownThemeNameGivesDraveren()
        {
            var styles = new StyleService(Options.Create(new StyleOptions { Theme = "Other" }));

            Assert.Equal(Theme.Draveren, styles.GetThemeFromSettings());
        }
    }
}
