using System;
using System.Windows.Forms;

namespace Dralaza.Layout
{
    class ManageSizeChanges
    {
        Form form;
        UserControl userControl;
        public ManageSizeChanges(Form form, UserControl userControl)
        {
            this.form = form;
            this.userControl = userControl;
        }

        /// <summary>
        /// Keeps the hosted control the same outer size as the form, so it always covers the whole
        /// client area.
        /// </summary>
        internal void SizeChanged(object sender, EventArgs args)
        {
            userControl.Size = form.Size;
        }
    }
}
