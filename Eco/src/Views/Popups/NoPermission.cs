using DorvoRix.Resources;

namespace Eco.Views.Popups {
    /// <summary>
    /// Pop up that shows an error message about a missing permission.
    /// </summary>
    public class NoPermission : PopupBaseView {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:NoPermission" /> class.
        /// </summary>
        public NoPermission() : base(
                AppLang.SC_alertError,
                AppLang.SC_errorPermission,
                AppLang.SC_continue,
                null,
                "\uf12a",
                "BadText",
                null,
                null)
        { }
    }
}
