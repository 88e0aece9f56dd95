/*
 * A user control with one text-sized button, placed by automatic layout in its constructor.
 */
using System.Windows.Forms;
using Dralaza.Layout;

namespace MySBManager4
{
    [UseAutoLayout]
    class Dialog: UserControl
    {
        [LayoutItem(1, Text="My Button")]
        Button test;
        public Dialog()
        {
            LayoutItem.DoLayout(this);
        }
    }
}
