using System.Collections.ObjectModel;
using DorvoRix.Models;
using DorvoRix.Resources;
using DorvoRix.Validations;
using MvvmHelpers;

namespace DorvoRix.Services.Login
{
    /// <summary>
    /// What the login screen shows and what the user typed: credentials, the environment, the
    /// two-factor step and the linked accounts to choose from.
    /// </summary>
    public class LoginViewOptions : ObservableObject
    {
        public LoginViewOptions()
        {
            Username.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = AppLang.SC_emptyUsername });
            Password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = AppLang.SC_emptyPassword });
        }

        public ValidatableObject<string> Username { get; } = new ValidatableObject<string>();

        public ValidatableObject<string> Password { get; } = new ValidatableObject<string>();

        public ValidatableObject<string> OneTimePassword { get; } = new ValidatableObject<string>();

        public ObservableCollection<LinkedUserOptionMo> Users { get; } = new ObservableCollection<LinkedUserOptionMo>();

        string loginIdentifier;
        public string LoginIdentifier
        {
            get => loginIdentifier;
            set => SetProperty(ref loginIdentifier, value);
        }

        string error;
        public string Error
        {
            get => error;
            set => SetProperty(ref error, value);
        }

        bool isTest;
        public bool IsTest
        {
            get => isTest;
            set => SetProperty(ref isTest, value);
        }

        bool isAcceptance;
        public bool IsAcceptance
        {
            get => isAcceptance;
            set => SetProperty(ref isAcceptance, value);
        }

        bool isZalnovel;
        public bool IsZalnovel
        {
            get => isZalnovel;
            set => SetProperty(ref isZalnovel, value);
        }

        bool hasTwoFactor;
        public bool HasTwoFactor
        {
            get => hasTwoFactor;
            set => SetProperty(ref hasTwoFactor, value);
        }

        bool isMultiUser;
        public bool IsMultiUser
        {
            get => isMultiUser;
            set => SetProperty(ref isMultiUser, value);
        }

        /// <summary>
        /// Username and password must be filled in; the one-time password's rules count only in
        /// the two-factor step. Every field is validated, so each shows its own error.
        /// </summary>
        public bool ValidateForm()
        {
            var usernameValid = Username.Validate();
            var passwordValid = Password.Validate();
            var oneTimePasswordValid = !HasTwoFactor || OneTimePassword.Validate();

            return usernameValid && passwordValid && oneTimePasswordValid;
        }
    }
}
