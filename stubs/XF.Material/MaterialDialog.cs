// Stand-in for XF.Material's MaterialDialog: each dialog prints one line on the console and answers
// as its confirm button would.
using System;
using System.Threading.Tasks;

namespace XF.Material.Forms.UI.Dialogs
{
    public class MaterialDialog
    {
        public static MaterialDialog Instance { get; } = new MaterialDialog();

        public Task AlertAsync(string message, string title = null, string acknowledgementText = "Ok")
        {
            Console.WriteLine($"[MaterialDialog] alert: {title}: {message} [{acknowledgementText}]");
            return Task.CompletedTask;
        }

        public Task<bool?> ConfirmAsync(string message, string title = null, string confirmingText = "Ok", string dismissiveText = "Cancel")
        {
            Console.WriteLine($"[MaterialDialog] confirm: {title}: {message} [{confirmingText}/{dismissiveText}] -> {confirmingText}");
            return Task.FromResult<bool?>(true);
        }

        public Task SnackbarAsync(string message, int msDuration = 3000)
        {
            Console.WriteLine($"[MaterialDialog] snackbar: {message}");
            return Task.CompletedTask;
        }
    }
}
