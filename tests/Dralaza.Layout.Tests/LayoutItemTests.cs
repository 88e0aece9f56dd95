/*
 * Tests LayoutItem.DoLayout, which reads LayoutItem attributes on the fields of a UseAutoLayout
 * control and places the children on rows, columns and orders within a cell. Each fixture class
 * covers one rule: Grid the default placement with 3-pixel gaps, NotAuto the opt-out, Clash a
 * duplicate position, and Spaced, Bottomed and BottomAbsent the custom gaps and DialogBottom
 * heights. The expected positions are rebuilt from the children's measured sizes rather than fixed
 * pixels. A font placed in the CallContext slot LayoutItem.LayoutFont overrides the children's
 * fonts during layout.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using Xunit;

namespace Dralaza.Layout.Tests
{
    [UseAutoLayout]
    class Grid : UserControl
    {
        [LayoutItem(1, Text = "Name")]
        internal Label name;
        /// <summary>
        /// EmWidth = 10 is expected to give a client width equal to the measured width of ten M
        /// characters in the box's font.
        /// </summary>
        [LayoutItem(1, 2, EmWidth = 10)]
        internal TextBox box;
        [LayoutItem(2, 1, Text = "A much longer label")]
        internal Label wide;
        /// <summary>
        /// ok and cancel share row 2, column 2; the third argument orders them left to right, with
        /// cancel three pixels after ok.
        /// </summary>
        [LayoutItem(2, 2, 1, Text = "OK")]
        internal Button ok;
        [LayoutItem(2, 2, 2, Text = "Cancel")]
        internal Button cancel;
        /// <summary>
        /// Created up front so the test can check that DoLayout keeps it; Lines = 3 should make it
        /// three font heights tall.
        /// </summary>
        [LayoutItem(3, Lines = 3)]
        internal TextBox notes = new TextBox { Multiline = true };
    }

    /// <summary>
    /// Without UseAutoLayout, DoLayout must neither create this field nor add anything.
    /// </summary>
    class NotAuto : UserControl
    {
        [LayoutItem(1, Text = "Unused")]
        internal Button button;
    }

    [UseAutoLayout]
    class Clash : UserControl
    {
        [LayoutItem(1, 1)]
        internal Button first;
        /// <summary>
        /// Expected to clash with first, so a cell given without an order counts as order 1.
        /// </summary>
        [LayoutItem(1, 1, 1)]
        internal Button second;
    }

    /// <summary>
    /// The first value is the horizontal gap and the second the vertical gap, used both between
    /// items and at the edges.
    /// </summary>
    [UseAutoLayout, LayoutSpacing(10, 20)]
    class Spaced : UserControl
    {
        [LayoutItem(1, Text = "One")]
        internal Button one;
        [LayoutItem(1, 2, Text = "Two")]
        internal Button two;
        [LayoutItem(2, Text = "Three")]
        internal Button three;
    }

    /// <summary>
    /// A single spacing value sets both gaps to 5; DialogBottom ends the client height at top even
    /// though below lies under it.
    /// </summary>
    [UseAutoLayout, LayoutSpacing(5), DialogBottom("top")]
    class Bottomed : UserControl
    {
        [LayoutItem(1, Text = "Top")]
        internal Button top;
        [LayoutItem(2, Text = "Below")]
        internal Button below;
    }

    /// <summary>
    /// The named control does not exist, so the height should fall back to the normal bottom of the
    /// items.
    /// </summary>
    [UseAutoLayout, DialogBottom("absent")]
    class BottomAbsent : UserControl
    {
        [LayoutItem(1, Text = "Only")]
        internal Button only;
    }

    public class LayoutItemTests
    {
        [Fact]
        public void FieldsAreLaidOutOnRowsColumnsAndOrders()
        {
            Grid grid = new Grid();
            TextBox kept = grid.notes;
            // DoLayout returns the control it was given.
            Assert.Same(grid, LayoutItem.DoLayout(grid));

            // null fields are created and named after their field; a control already there is kept
            Assert.Same(kept, grid.notes);
            Assert.Same(grid.name, grid.Controls["name"]);
            Assert.Equal("box", grid.box.Name);
            // Five children are created from null fields, plus the pre-made notes.
            Assert.Equal(6, grid.Controls.Count);
            Assert.Equal("A much longer label", grid.wide.Text);

            // Column 1 is as wide as its widest item; with name 35 and wide 100 wide, box.Left is
            // 3 + 100 + 3 = 106.
            int firstColumn = Math.Max(grid.name.Width, grid.wide.Width);
            Assert.Equal(new Point(3, 3), grid.name.Location);
            Assert.Equal(3 + firstColumn + 3, grid.box.Left);
            Assert.Equal(grid.box.Left, grid.ok.Left);
            Assert.Equal(grid.ok.Right + 3, grid.cancel.Left);
            Assert.Equal(grid.ok.Top, grid.cancel.Top);
            // A row is as tall as its tallest item, and the next row starts 3 pixels below it.
            int firstRow = Math.Max(grid.name.Height, grid.box.Height);
            Assert.Equal(3 + firstRow + 3, grid.wide.Top);
            int secondRow = Math.Max(grid.wide.Height, Math.Max(grid.ok.Height, grid.cancel.Height));
            Assert.Equal(grid.wide.Top + secondRow + 3, grid.notes.Top);
            Assert.Equal(3, grid.notes.Left);

            using (Graphics graphics = grid.CreateGraphics())
            {
                // Compared against ClientSize because the text box's border adds to its outer
                // width.
                Assert.Equal(graphics.MeasureString("MMMMMMMMMM", grid.box.Font).ToSize().Width, grid.box.ClientSize.Width);
            }
            Assert.Equal(grid.Font.Height * 3, grid.notes.Height);
            // The client area reaches the rightmost item and the last row, plus a 3-pixel margin
            // on each.
            Assert.Equal(new Size(Math.Max(grid.box.Right, grid.cancel.Right) + 3, grid.notes.Bottom + 3), grid.ClientSize);
        }

        [Fact]
        public void LayoutFontFromTheCallContextIsAppliedToEveryControl()
        {
            using (Font font = new Font(FontFamily.GenericSansSerif, 24))
            {
                Grid grid = new Grid();
                // The font is passed through the call context rather than as an argument; the slot
                // is freed in finally so later code on this thread does not pick it up.
                CallContext.SetData(LayoutItem.LayoutFont, font);
                try
                {
                    LayoutItem.DoLayout(grid);
                }
                finally
                {
                    CallContext.FreeNamedDataSlot(LayoutItem.LayoutFont);
                }

                foreach (Control control in grid.Controls)
                {
                    Assert.Equal(font, control.Font);
                }
                // Only the children take the layout font; the laid-out control keeps its own.
                Assert.NotEqual(font, grid.Font);
                // Lines-based height follows the layout font, not the control's font.
                Assert.Equal(font.Height * 3, grid.notes.Height);
            }
        }

        [Fact]
        public void ATypeWithoutUseAutoLayoutIsReturnedUntouched()
        {
            NotAuto notAuto = new NotAuto();
            Label child = new Label();
            notAuto.Controls.Add(child);

            Assert.Same(notAuto, LayoutItem.DoLayout(notAuto));
            Assert.Same(child, Assert.Single(notAuto.Controls.OfType<Control>()));
            Assert.Null(notAuto.button);
        }

        [Fact]
        public void TwoFieldsAtOnePositionThrow()
        {
            Assert.Throws<ArgumentException>(() => LayoutItem.DoLayout(new Clash()));
        }

        [Fact]
        public void LayoutSpacingSetsTheGaps()
        {
            Spaced spaced = (Spaced)LayoutItem.DoLayout(new Spaced());

            Assert.Equal(new Point(10, 20), spaced.one.Location);
            Assert.Equal(Math.Max(spaced.one.Right, spaced.three.Right) + 10, spaced.two.Left);
            Assert.Equal(Math.Max(spaced.one.Bottom, spaced.two.Bottom) + 20, spaced.three.Top);
            Assert.Equal(new Size(spaced.two.Right + 10, spaced.three.Bottom + 20), spaced.ClientSize);
        }

        [Fact]
        public void DialogBottomEndsTheHeightAtTheNamedControl()
        {
            Bottomed bottomed = (Bottomed)LayoutItem.DoLayout(new Bottomed());
            Assert.Equal(bottomed.top.Bottom + 5, bottomed.ClientSize.Height);

            bottomed.ClientSize = new Size(bottomed.ClientSize.Width, 200);
            // Called on its own, SetBottom is expected to use a 3-pixel gap, not the 5 from
            // LayoutSpacing.
            DialogExtent.SetBottom(bottomed);
            Assert.Equal(bottomed.top.Bottom + 3, bottomed.ClientSize.Height);

            BottomAbsent absent = (BottomAbsent)LayoutItem.DoLayout(new BottomAbsent());
            Assert.Equal(absent.only.Bottom + 3, absent.ClientSize.Height);
            absent.ClientSize = new Size(absent.ClientSize.Width, 200);
            DialogExtent.SetBottom(absent);
            // With no matching control, SetBottom leaves the height the caller set.
            Assert.Equal(200, absent.ClientSize.Height);
        }

        [Fact]
        public void DialogRightIsTheRightEdgeOfTheNamedChild()
        {
            Grid grid = (Grid)LayoutItem.DoLayout(new Grid());

            Assert.Equal(grid.box.Right, new DialogRightAttribute("box").Extent(grid));
            // Extent reports -1 when no child has the given name.
            Assert.Equal(-1, new DialogRightAttribute("absent").Extent(grid));
        }
    }
}
