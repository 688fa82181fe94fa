/*
 * Applies and remembers the app's colour theme by rebuilding the application's merged resource
 * dictionaries. The configured StyleOptions.Theme name gives the default theme. The chosen theme
 * is saved as an int under "SelectedTheme" in CrossSettings, and CurrentTheme reads that value
 * back. LoadTheme applies the configured theme at startup.
 */
using System;
using Plugin.Settings;
using DorvoRix.Enums;
using DorvoRix.Styles;
using DorvoRix.Utils.Configuration;
using Microsoft.Extensions.Options;
using DorvoRix.Styles.Themes;
using Xamarin.Forms;

namespace DorvoRix.Services.Style
{
    public class StyleService : IStyleService
    {
        private readonly StyleOptions styleOptions;

        public StyleService(IOptions<StyleOptions> styleOptions)
        {
            this.styleOptions = styleOptions.Value;
        }

        /// <summary>
        ///     Changes the current theme
        /// </summary>
        public void ChangeTheme(Theme theme)
        {
            // The "is var" pattern always matches, so only the null check matters. If there are no
            // merged dictionaries, nothing is applied and the choice is not saved either.
            if (Application.Current.Resources.MergedDictionaries is var mergedDictionaries && mergedDictionaries != null)
            {
                // Clears every merged dictionary, including ones this method did not add. That is
                // why fonts and styles are added again below.
                mergedDictionaries.Clear();

                // The setting is saved before the dictionaries are rebuilt, so the saved value
                // changes even if building a theme dictionary throws.
                CrossSettings.Current.AddOrUpdateValue("SelectedTheme", (int) theme);

                switch (theme)
                {
                    case Theme.Draveren:
                        mergedDictionaries.Add(new DraverenTheme());
                        break;
                    case Theme.Zalnovel:
                        mergedDictionaries.Add(new ZalnovelTheme());
                        break;
                    // Any unrecognised theme value falls back to Draveren.
                    default:
                        mergedDictionaries.Add(new DraverenTheme());
                        break;
                }

                mergedDictionaries.Add(new AppFonts());
                mergedDictionaries.Add(new AppStyle());
            }
        }


        /// <summary>
        ///     Gets the current theme the app is using
        /// </summary>
        public Theme CurrentTheme()
        {
            // Falls back to the configured theme only when nothing has been saved yet. LoadTheme
            // always applies and saves the configured theme, so a saved choice lasts only until
            // the next LoadTheme call.
            return (Theme) CrossSettings.Current.GetValueOrDefault("SelectedTheme", (int) GetThemeFromSettings());
        }


        public void LoadTheme()
        {
            ChangeTheme(GetThemeFromSettings());
        }

        /// <summary>
        /// Only a configured name of "zalnovel" (any case) selects Zalnovel; every other value
        /// gives Draveren.
        /// </summary>
        public Theme GetThemeFromSettings()
        {
            var theme = Theme.Draveren;
            var stylingOptionsTheme = styleOptions.Theme;

            // A null configured Theme throws NullReferenceException. ToLower uses the current
            // culture.
            if (stylingOptionsTheme.ToLower() == "zalnovel")
            {
                theme = Theme.Zalnovel;
            }

            return theme;
        }
    }
}
