/*
 * The program's own resources that its files read (the generated resource class is not in the
 * first commit): the window icon, a blank placeholder.
 */
using System.Drawing;

namespace FreeVideoToApp.Properties
{
    internal static class Resources
    {
        internal static Icon FormIcon
        {
            get { return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("FreeVideoToApp.Properties.FormIcon.ico")); }
        }
    }
}
