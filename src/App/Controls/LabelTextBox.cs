/*
 * TextBox with AutoSize off, so forms can set its height.
 */
using System.Windows.Forms;

namespace App.Controls
{
    internal class LabelTextBox : TextBox
    {
        public LabelTextBox()
        {
            AutoSize = false;
        }
    }
}
