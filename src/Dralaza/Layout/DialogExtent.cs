/*
 * Sizes a control from the edge of one named child, which is given by an attribute on the
 * control's class. GetExtent takes the first attribute of the requested type and asks it for an
 * extent. Each attribute type looks up its named direct child and returns that child's right or
 * bottom edge, or -1 when the child is absent. SetBottom uses the bottom extent plus a spacing as
 * the new client height.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dralaza.Layout
{
    public abstract class DialogExtent : Attribute
    {
        protected string name;
        public abstract int Extent(Control control);

        public static void SetBottom(Control control)
        {
            SetBottom(control, 3);
        }

        public static void SetBottom(Control control, int spacing)
        {
            int extent = GetExtent(typeof(DialogBottomAttribute), control);
            // When there is no attribute or no matching child the extent is -1 and the size stays
            // as it is. For example, a child at Y=40 with Height 23 gives 63, and with spacing 3
            // the client height becomes 66.
            if (extent > 0)
            {
                extent += spacing;
                control.ClientSize = new Size(control.ClientSize.Width, extent);
            }
        }

        /// <summary>
        /// Searches direct children only, comparing Name exactly, and returns null when nothing
        /// matches.
        /// </summary>
        internal static Control Find(Control control, string name)
        {
            foreach (Control sib in control.Controls)
            {
                if (sib.Name == name)
                    return sib;
            }
            return null;
        }

        internal static int GetExtent(Type type, Control control)
        {
            int extent = -1; // default to non existent
            DialogExtent[] extents = (DialogExtent[])control.GetType().GetCustomAttributes(type, true);
            if (extents.Length > 0)
            {
                extent = extents[0].Extent(control);
            }

            return extent;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DialogRightAttribute : DialogExtent
    {
        public DialogRightAttribute(string name)
        {
            this.name = name;
        }

        public override int Extent(Control control)
        {
            Control item = Find(control, name);
            if (null != item)
                return item.Location.X + item.Size.Width;

            return -1;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DialogBottomAttribute : DialogExtent
    {
        public DialogBottomAttribute(string name)
        {
            this.name = name;
        }

        public override int Extent(Control control)
        {
            Control item = Find(control, name);
            if (null != item)
                return item.Location.Y + item.Size.Height;

            return -1;
        }
    }
}
