using DorvoRix.Resources;

namespace Eco.Views.Popups {
    /// <summary>
    /// Pop up that shows an error message on the login process.
    /// </summary>
    public class ErrorLogin : PopupBaseView {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:Eco.Views.Popups.ErrorLogin" /> class.
        /// </summary>
        /// <param name="subTitle">The message to show.</param>
        public ErrorLogin(string subTitle = null) : base(
                AppLang.SC_alertError,
                subTitle ?? AppLang.SC_errorLogin,
                AppLang.SC_continue,
                null,
                "\uf12a",
                "BadText",
                null,
                null)
        { }
    }
}
