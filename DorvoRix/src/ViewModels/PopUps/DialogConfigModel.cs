using System;
using System.Threading.Tasks;

namespace DorvoRix.ViewModels.PopUps
{
    /// <summary>
    /// What a dialog shows (title, icon, body, button texts) and what its buttons do. A dialog
    /// with CloseDialogAfter above zero closes itself after that many milliseconds.
    /// </summary>
    public abstract class DialogConfigModel
    {
        public string Title { get; set; }

        public string Body { get; set; }

        public string Icon { get; set; }

        public string ConfirmButtonText { get; set; }

        public string ExitButtonText { get; set; }

        public bool ShowButtons { get; set; } = true;

        public bool ShowConfirmButton { get; set; }

        public int CloseDialogAfter { get; set; }

        /// <summary>
        /// Run after the dialog closed through its confirm button.
        /// </summary>
        public Func<Task> ConfirmAction { get; set; }

        /// <summary>
        /// Run after the dialog closed any other way: its exit button or the timer.
        /// </summary>
        public Func<Task> ExitAction { get; set; }
    }

    /// <summary>
    /// A warning or error with one button. With closeDialogAfter set it closes by itself, and
    /// keeps its button only when closeOnYes is true.
    /// </summary>
    public class WarningDialogConfigModel : DialogConfigModel
    {
        public WarningDialogConfigModel(string message, Func<Task> okCallback = null, string title = null, bool closeOnYes = false, int closeDialogAfter = 0)
        {
            Body = message;
            Title = title;
            Icon = "warning.svg";
            ExitAction = okCallback;
            CloseDialogAfter = closeDialogAfter;
            ShowButtons = closeOnYes || closeDialogAfter <= 0;
        }
    }

    /// <summary>
    /// A success message; okCallback runs when it closes. doubleAction adds the confirm button,
    /// which runs okCallback too.
    /// </summary>
    public class SuccessDialogConfigModel : DialogConfigModel
    {
        public SuccessDialogConfigModel(string message, Func<Task> okCallback = null, string title = null, bool doubleAction = false, int closeDialogAfter = 0)
        {
            Body = message;
            Title = title;
            Icon = "success.svg";
            ExitAction = okCallback;
            ConfirmAction = okCallback;
            ShowConfirmButton = doubleAction;
            CloseDialogAfter = closeDialogAfter;
            ShowButtons = doubleAction || closeDialogAfter <= 0;
        }
    }

    /// <summary>
    /// A question: the confirm button runs confirm, the exit button runs cancel.
    /// </summary>
    public class ConfirmDialogConfigModel : DialogConfigModel
    {
        public ConfirmDialogConfigModel(Action confirm, string message, Action cancel = null, string title = null)
        {
            Body = message;
            Title = title;
            Icon = "question.svg";
            ShowConfirmButton = true;
            ConfirmAction = () =>
            {
                confirm?.Invoke();
                return Task.CompletedTask;
            };
            ExitAction = () =>
            {
                cancel?.Invoke();
                return Task.CompletedTask;
            };
        }
    }
}
