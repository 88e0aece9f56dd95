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
        /// Keeps the hosted control the size of the form's client area, so it always covers the
        /// whole client area and no more.
        /// </summary>
        internal void SizeChanged(object sender, EventArgs args)
        {
            userControl.Size = form.ClientSize;
        }
    }
}
