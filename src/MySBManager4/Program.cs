/*
 * Starts the application with the sample dialog hosted in a titled form that is sized to fit it.
 */
using Dralaza.Layout;
using System.Windows.Forms;

namespace MySBManager4
{
    class Program
    {
        static void Main(string[] args)
        {
            Form f = UseAutoLayoutAttribute.HostInForm(new Dialog());
            f.Text = "My form";
            Application.Run(f);
        }
    }
}
