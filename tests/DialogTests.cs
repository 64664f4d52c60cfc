/*
 * Builds each dialog through its factory, shows it and pumps pending window messages before
 * clicking one of its buttons. It then checks the Result the click recorded and that the click
 * disposed the form.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ServiceTool.FormFactory;
using Xunit;

namespace ServiceTool.Tests
{
    /// <summary>
    /// The confirmation and warning dialogs as the presenters make them through their factories,
    /// answered through their buttons.
    /// </summary>
    public class DialogTests
    {
        private static DialogForm Shown(DialogForm dialog)
        {
            dialog.Show();
            // Handling the queued window messages lets the shown form come up before its buttons
            // are clicked.
            Application.DoEvents();
            return dialog;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ConfirmationsAnswerOkOrCancel(bool ok)
        {
            DialogForm confirm = Shown(new OkCancelDialogFactory().GetDialogForm("Delete the filter?"));
            // The confirmation is titled "Warning" whatever message it carries.
            Assert.Equal("Warning", confirm.Text);
            (ok ? ((IViewOkCancelDialog)confirm).OKButton : ((IViewOkCancelDialog)confirm).CancelButton).PerformClick();
            Assert.Equal(ok ? DialogResult.OK : DialogResult.Cancel, confirm.Result);
            // Result stays readable after the click has disposed the form.
            Assert.True(confirm.IsDisposed);

            DialogForm list = Shown(new OkCancelListDialogFactory().GetDialogForm("Remove from:", "Continue?", new List<object> { "Kitchen", "Hall" }));
            (ok ? ((IViewOkCancelListDialog)list).OKButton : ((IViewOkCancelListDialog)list).CancelButton).PerformClick();
            // The list variant follows the same rule: the clicked button sets Result and disposes
            // the form.
            Assert.Equal(ok ? DialogResult.OK : DialogResult.Cancel, list.Result);
            Assert.True(list.IsDisposed);
        }

        [Fact]
        public void WarningsListTheirItemsAndCloseOnOk()
        {
            DialogForm warning = Shown(new WarningListDialogFactory().GetDialogForm("In use by filters:", new List<object> { "Kitchen", "Hall" }));
            // The warning list shows its items in the order given.
            Assert.Equal(new object[] { "Kitchen", "Hall" }, new List<object>(((IViewWarningListDialog)warning).ListBox.Items.Cast<object>()));
            ((IViewWarningListDialog)warning).OKButton.PerformClick();
            Assert.True(warning.IsDisposed);

            warning = Shown(new WarningDialogFactory().GetDialogForm("The file is not valid."));
            ((IViewWarningDialog)warning).OKButton.PerformClick();
            // The plain warning has only OK, which closes and disposes it.
            Assert.True(warning.IsDisposed);
        }
    }
}
