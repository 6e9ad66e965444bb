/*
 * TextBox whose native window uses a window class named in the string table instead of the
 * standard edit class.
 */
using System.Security.Permissions;
using System.Windows.Forms;

namespace App.Controls
{
    internal class SecureTextBox : TextBox
    {
        protected override CreateParams CreateParams
        {
            get
            {
                // Demand throws SecurityException if unmanaged-code permission is denied.
                new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Demand();
                CreateParams createParams = base.CreateParams;
                createParams.ClassName = StringTables.EncodedStrings.ResourceString142();
                return createParams;
            }
        }
    }
}
