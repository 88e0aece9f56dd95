/*
 * Checks the Dialog control: constructing it already lays out its single child, test, with 3-pixel
 * gaps, and HostInForm makes the dialog fill the form's client area.
 */
using System.Drawing;
using System.Windows.Forms;
using Dralaza.Layout;
using MySBManager4;
using Xunit;

namespace Dralaza.Layout.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void DialogLaysOutItsButtonAndIsHostedInAForm()
        {
            Dialog dialog = new Dialog();
            Button button = (Button)dialog.Controls["test"];

            Assert.Equal("My Button", button.Text);
            Assert.Equal(new Point(3, 3), button.Location);
            // The client size is the button plus a 3-pixel margin on each side.
            Assert.Equal(new Size(button.Width + 6, button.Height + 6), dialog.ClientSize);

            using (Form form = UseAutoLayoutAttribute.HostInForm(dialog))
            {
                Assert.Same(form, dialog.Parent);
                Assert.Equal(form.ClientSize, dialog.Size);
            }
        }
    }
}
