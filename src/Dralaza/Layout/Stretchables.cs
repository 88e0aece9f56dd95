/*
 * Widens named controls so that their right edges follow their parent's width. The constructor
 * turns every DialogItemStretchAttribute on the control's class into an item and the parent it
 * stretches against. OnSizeChanged matches the EventHandler signature and resizes each of those
 * items when it is called.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;

namespace Dralaza.Layout
{
    public class Stretchables
    {
        StretchableControl[] stretchableControls;

        public Stretchables(Control control)
        {
            stretchableControls = DialogItemStretchAttribute.AddStretchControls(control);
        }

        public void OnSizeChanged(Object sender, EventArgs e)
        {
            DialogItemStretchAttribute.StretchControls(stretchableControls);
        }
    }

    public struct StretchableControl
    {
        internal Control item;
        internal Control parent;
        internal StretchableControl(Control item, Control parent)
        {
            this.item = item;
            this.parent = parent;
        }
    }

    /// <summary>
    /// Several instances can be applied to one class, one for each control to stretch.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class DialogItemStretchAttribute : Attribute
    {
        protected string name;
        protected string parent;
        public DialogItemStretchAttribute(string name)
        {
            parent = string.Empty;
            this.name = name;
        }
        public DialogItemStretchAttribute(string name, string parent) : this(name)
        {
            this.parent = parent;
        }

        public static void StretchControls(StretchableControl[] stretchableControls)
        {
            foreach (StretchableControl sc in stretchableControls)
            {
                Control parent = sc.parent;
                Control control = sc.item;
                // Only the width changes: it runs from the control's Left to 3 pixels short of the
                // parent's client edge. For example, a client width of 300 and a Left of 10 give
                // 287.
                control.Size = new System.Drawing.Size(parent.ClientSize.Width - control.Left - 3, control.Height);
            }
        }

        /// <summary>
        /// Searches all descendants depth-first and returns the first control whose Name matches,
        /// or null.
        /// </summary>
        private static Control Find(string name, Control parent)
        {
            Control result = null;
            foreach (Control control in parent.Controls)
            {
                if (control.Name == name)
                {
                    result = control;
                    break;
                }
                result = Find(name, control);
                if (null != result)
                    break;
            }

            return result;
        }

        public static StretchableControl[] AddStretchControls(Control control)
        {
            DialogItemStretchAttribute[] stretchables = (DialogItemStretchAttribute[])control.GetType().GetCustomAttributes(typeof(DialogItemStretchAttribute), true);
            StretchableControl[] stretchableControls = new StretchableControl[stretchables.Length];

            int count = 0;
            foreach (DialogItemStretchAttribute stretchable in stretchables)
            {
                // With no parent name, the item is searched for anywhere under the attributed
                // control and stretched against that control. Otherwise the parent is found first,
                // and the item is searched for only under that parent.
                if (stretchable.parent == string.Empty)
                {
                    stretchableControls[count] = new StretchableControl(Find(stretchable.name, control), control);
                }
                else
                {
                    Control parentControl = Find(stretchable.parent, control);
                    stretchableControls[count] = new StretchableControl(Find(stretchable.name, parentControl), parentControl);
                }

                count++;
            }

            return stretchableControls;
        }
    }
}
