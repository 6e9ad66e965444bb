using System.Windows.Forms;

namespace App.Controls
{
    /// <summary>
    /// A panel whose children are enabled or disabled together.
    /// </summary>
    internal class DetailsPanel : Panel
    {
        public void SetChildrenEnabled(bool enabled)
        {
            foreach (Control control in Controls)
            {
                control.Enabled = enabled;
            }
        }
    }
}
