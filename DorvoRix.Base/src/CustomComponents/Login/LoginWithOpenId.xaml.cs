/*
 * Declares the bindable properties through which a hosting page or view model hands a login
 * content view its commands, a LoginViewOptions value and a busy flag. Each property is registered
 * under a string name, and XAML bindings and BindableObject.GetValue/SetValue lookups go through
 * these static fields. Every property binds one way, so values flow from the binding source into
 * the view and are never written back.
 */
using System.Windows.Input;
using Xamarin.Forms;
using DorvoRix.Base.Services.Login;

namespace DorvoRix.Base.CustomComponents.Login
{
    public partial class LoginWithOpenId : ContentView
    {
        /// <summary>
        /// The registered name "LoginCommand" is what bindings resolve, so renaming it breaks
        /// existing XAML. default(ICommand) is null, so the value stays null until a binding or
        /// setter supplies one.
        /// </summary>
        public static readonly BindableProperty LoginCommandProperty = BindableProperty.Create("LoginCommand",
                                                                                               typeof(ICommand), typeof(LoginWithOpenId),
                                                                                               default(ICommand),
                                                                                               BindingMode.OneWay);

        /// <summary>
        /// Same registration pattern as the login command, with a null default until bound.
        /// </summary>
        public static readonly BindableProperty ResetPasswordCommandProperty = BindableProperty.Create("ResetPasswordCommand",
                                                                                                        typeof(ICommand), typeof(LoginWithOpenId),
                                                                                                        default(ICommand),
                                                                                                        BindingMode.OneWay);

        /// <summary>
        /// Null by default, like the other command properties.
        /// </summary>
        public static readonly BindableProperty ContinueCommandProperty = BindableProperty.Create("ContinueCommand",
                                                                                                   typeof(ICommand), typeof(LoginWithOpenId),
                                                                                                   default(ICommand),
                                                                                                   BindingMode.OneWay);

        /// <summary>
        /// Registered like the other commands; the name string must stay in step with any binding
        /// that targets it.
        /// </summary>
        public static readonly BindableProperty EnvironmentChangeCommandProperty = BindableProperty.Create("EnvironmentChangeCommand",
                                                                                                           typeof(ICommand), typeof(LoginWithOpenId),
                                                                                                           default(ICommand),
                                                                                                           BindingMode.OneWay);

        /// <summary>
        /// Typed as LoginViewOptions with a null default, so anything reading it must allow for no
        /// options having been bound.
        /// </summary>
        public static readonly BindableProperty OptionsProperty = BindableProperty.Create("Options",
                                                                                          typeof(LoginViewOptions), typeof(LoginWithOpenId),
                                                                                          default(LoginViewOptions),
                                                                                          BindingMode.OneWay);

        /// <summary>
        /// Defaults to false, so an unbound view reports not busy.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create("IsBusy",
                                                                                         typeof(bool), typeof(LoginWithOpenId),
                                                                                         false,
                                                                                         BindingMode.OneWay);
    }
}
