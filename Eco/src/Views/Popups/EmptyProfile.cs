using DorvoRix.Resources;

namespace Eco.Views.Popups {
    /// <summary>
    /// Pop up that shows an error message about an empty profile.
    /// </summary>
    public class EmptyProfile : PopupBaseView {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:EmptyProfile" /> class.
        /// </summary>
        public EmptyProfile() : base(
                AppLang.SC_alertError,
                AppLang.SC_errorEmptyProfile,
                AppLang.SC_continue,
                null,
                "\uf12a",
                "BadText",
                null,
                null)
        { }
    }
}
