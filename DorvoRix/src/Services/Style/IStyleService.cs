/*
 * Switches, loads and reports the app Theme, including the one saved in settings.
 */
using DorvoRix.Enums;

namespace DorvoRix.Services.Style
{
    public interface IStyleService
    {
        void ChangeTheme(Theme theme);

        void LoadTheme();

        Theme CurrentTheme();

        Theme GetThemeFromSettings();
    }
}
