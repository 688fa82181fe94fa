using DorvoRix.Resources;

namespace Eco.Views.Popups {
    /// <summary>
    /// Pop up that shows an error message when something was not found.
    /// </summary>
    public class NotFound : PopupBaseView {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:NotFound" /> class.
        /// </summary>
        public NotFound() : base(
                AppLang.SC_alertError,
                AppLang.SC_errorMessage,
                AppLang.SC_continue,
                null,
                "\uf12a",
                "BadText",
                null,
                null)
        { }
    }
}
