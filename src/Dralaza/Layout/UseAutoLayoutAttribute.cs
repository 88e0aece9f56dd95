/*
 * Places a user control in a form, creating the form if none is given, and keeps the control the
 * size of the form's client area.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Dralaza.Layout
{
    [AttributeUsage(AttributeTargets.Class)]
    public class UseAutoLayoutAttribute : Attribute
    {
        public static Form HostInForm(UserControl userControl)
        {
            return HostInForm(userControl, null);
        }

        public static Form HostInForm(UserControl userControl, Form form)
        {
            if (null == form) form = new Form();
            form.Controls.Add(userControl);

            var manageSizeChanges = new ManageSizeChanges(form, userControl);
            form.SizeChanged += new System.EventHandler(manageSizeChanges.SizeChanged);
            // The form is sized to fit the control, and the direct handler call then matches the
            // control to the client area at once.
            form.ClientSize = userControl.Size;
            manageSizeChanges.SizeChanged(null, EventArgs.Empty);

            return form;
        }
    }
}
