/*
 * Shows error and confirmation dialogs through assigned commands, letting only one error dialog be
 * open at a time.
 */
using Microsoft.Practices.Prism.Commands;

namespace Logging
{
    public class Alerter
    {
        public bool IsErrorOpen { get; set; }

        public DelegateCommand<string> OpenError { get; set; }

        public DelegateCommand<object> OpenConfirm { get; set; }

        public void Error(string message)
        {
            // Later errors are dropped until something else resets IsErrorOpen to false.
            if (this.IsErrorOpen) return;

            this.IsErrorOpen = true;

            if (this.OpenError != null)
            {
                this.OpenError.Execute(message);
            }
        }

        public void confirm(string message, System.Action<bool> confirmed)
        {
            // The handler receives an anonymous object holding the message and the callback for
            // the boolean answer.
            this.OpenConfirm.Execute(new
            {
                Message = message,
                Confirmed = confirmed
            });
        }
    }
}
