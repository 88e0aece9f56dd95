/*
 * Checks that a control laid out by LayoutItem.DoLayout can be put into a form with
 * UseAutoLayoutAttribute.HostInForm, and that its stretchable items widen along with it. Stretchy
 * lays itself out, adds inner to panel and then hooks a Stretchables handler to SizeChanged. After
 * that, resizing the control or its hosting form drives the stretching. Each stretched item is
 * expected to end three pixels short of its container's client width.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Dralaza.Layout.Tests
{
    /// <summary>
    /// The first stretch attribute names field, stretched within this control; the second names
    /// inner, stretched within panel.
    /// </summary>
    [UseAutoLayout, DialogItemStretch("field"), DialogItemStretch("inner", "panel")]
    class Stretchy : UserControl
    {
        [LayoutItem(1, Text = "Label")]
        internal Label label;
        [LayoutItem(1, 2, EmWidth = 5)]
        internal TextBox field;
        [LayoutItem(2)]
        internal Panel panel;
        /// <summary>
        /// Has no LayoutItem attribute, so it is added to panel by hand; the test expects its Left
        /// of 4 to survive stretching.
        /// </summary>
        internal TextBox inner = new TextBox { Name = "inner", Left = 4 };

        public Stretchy()
        {
            // Must run before the Add, because panel is null until DoLayout creates it.
            LayoutItem.DoLayout(this);
            panel.Controls.Add(inner);
            SizeChanged += new Stretchables(this).OnSizeChanged;
        }
    }

    public class HostingTests
    {
        [Fact]
        public void HostInFormPutsTheControlInANewOrAGivenForm()
        {
            UserControl control = new UserControl { Size = new Size(300, 200) };
            // Without a given form, a new one is made whose client size matches the control's
            // size.
            using (Form form = UseAutoLayoutAttribute.HostInForm(control))
            {
                Assert.Same(form, control.Parent);
                Assert.Equal(new Size(300, 200), form.ClientSize);
            }

            using (Form given = new Form())
            {
                UserControl other = new UserControl { Size = new Size(300, 200) };
                // With a given form, that same form is returned and becomes the parent.
                Assert.Same(given, UseAutoLayoutAttribute.HostInForm(other, given));
                Assert.Same(given, other.Parent);
            }
        }

        [Fact]
        public void AHostedControlTakesTheFormsClientSize()
        {
            Stretchy stretchy = new Stretchy();
            using (Form form = UseAutoLayoutAttribute.HostInForm(stretchy))
            {
                Assert.Equal(form.ClientSize, stretchy.Size);

                // Resizing the form, not the control, must carry through to the hosted control's
                // size and stretching.
                form.Size = new Size(form.Width + 200, form.Height + 50);
                Assert.Equal(form.ClientSize, stretchy.Size);
                Assert.Equal(form.ClientSize.Width - 3, stretchy.field.Right);
            }
        }

        [Fact]
        public void StretchablesStretchControlsOnSizeChanged()
        {
            Stretchy stretchy = new Stretchy();
            // With the borderless panel 150 wide, inner should end up spanning from 4 to 147.
            stretchy.panel.Width = 150;
            stretchy.Width = 400;

            Assert.Equal(stretchy.ClientSize.Width - 3, stretchy.field.Right);
            Assert.Equal(stretchy.panel.ClientSize.Width - 3, stretchy.inner.Right);
            Assert.Equal(4, stretchy.inner.Left);
        }
    }
}
