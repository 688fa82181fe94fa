/*
 * A login view that takes its behavior from outside through bindable properties: four commands, an
 * options object and a busy flag. Each CLR property reads and writes its value through GetValue
 * and SetValue on the matching static BindableProperty. Bindings, styles and code therefore share
 * one value store, and a change raises a property-changed notification. Only IsBusy has a declared
 * default, which is false.
 */
using System.IO;
using System.Windows.Input;
using Akavache;
using MvvmHelpers.Commands;
using Newtonsoft.Json;
using Realms.Sync.Exceptions;
using Rg.Plugins.Popup.Extensions;
using DorvoRix.Services;
using DorvoRix.Services.Login;
using Xamarin.Essentials;
using Xamarin.Essentials.Implementation;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DorvoRix.CustomComponents.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginWithOpenId : ContentView
    {
        /// <summary>
        /// The name passed to Create must match the wrapper property's name; nameof keeps them in
        /// step if the wrapper is renamed.
        /// </summary>
        public static readonly BindableProperty LoginCommandProperty =
            BindableProperty.Create(nameof(LoginCommand), typeof(ICommand), typeof(LoginWithOpenId));

        public static readonly BindableProperty ResetPasswordCommandProperty =
            BindableProperty.Create(nameof(ResetPasswordCommand), typeof(ICommand), typeof(LoginWithOpenId));

        public static readonly BindableProperty ContinueCommandProperty =
            BindableProperty.Create(nameof(ContinueCommand), typeof(ICommand), typeof(LoginWithOpenId));

        public static readonly BindableProperty EnvironmentChangeCommandProperty =
            BindableProperty.Create(nameof(EnvironmentChangeCommand), typeof(ICommand), typeof(LoginWithOpenId));

        public static readonly BindableProperty OptionsProperty =
            BindableProperty.Create(nameof(Options), typeof(LoginViewOptions), typeof(LoginWithOpenId));

        /// <summary>
        /// The false default means GetValue returns a boxed bool from the start, so the cast in the
        /// IsBusy getter never meets null.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty =
            BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(LoginWithOpenId), false);

        public ICommand LoginCommand
        {
            get => (ICommand)GetValue(LoginCommandProperty);
            set => SetValue(LoginCommandProperty, value);
        }

        public ICommand ResetPasswordCommand
        {
            get => (ICommand)GetValue(ResetPasswordCommandProperty);
            set => SetValue(ResetPasswordCommandProperty, value);
        }

        public ICommand ContinueCommand
        {
            get => (ICommand)GetValue(ContinueCommandProperty);
            set => SetValue(ContinueCommandProperty, value);
        }

        public ICommand EnvironmentChangeCommand
        {
            get => (ICommand)GetValue(EnvironmentChangeCommandProperty);
            set => SetValue(EnvironmentChangeCommandProperty, value);
        }

        public LoginViewOptions Options
        {
            // Returns null until something assigns Options, since its BindableProperty declares no
            // default value.
            get => (LoginViewOptions)GetValue(OptionsProperty);
            set => SetValue(OptionsProperty, value);
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }
    }
}
