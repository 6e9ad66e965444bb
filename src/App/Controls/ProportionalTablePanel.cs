using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace App.Controls
{
    /// <summary>
    /// A table panel that splits its non-absolute column widths evenly into fixed pixel widths.
    /// </summary>
    internal class ProportionalTablePanel : TableLayoutPanel
    {
        private bool hasResized;

        public void DistributeColumnWidths()
        {
            // Skipped until a resize has finished. OnResize sets the flag after this call, so the
            // first resize never redistributes.
            if (!hasResized)
            {
                return;
            }
            List<int> flexibleColumns = new List<int>(ColumnStyles.Count);
            float totalWidth = 0f;
            int[] columnWidths = GetColumnWidths();
            for (int i = 0; i < ColumnStyles.Count; i++)
            {
                if (ColumnStyles[i].SizeType != SizeType.Absolute)
                {
                    flexibleColumns.Add(i);
                    totalWidth += columnWidths[i];
                }
            }
            // For example, 300 px over three columns gives 100 each, and 302 px gives 101, 101
            // and 100. The counter runs from 1; a column whose counter exceeds the remainder gets
            // the base width, and the others get one more pixel. With no flexible columns the
            // loop does nothing.
            double baseWidth = Math.Truncate((double)totalWidth / flexibleColumns.Count);
            float remainder = totalWidth % flexibleColumns.Count;
            int position = 0;
            for (int j = 0; j < flexibleColumns.Count; j++)
            {
                // Every flexible column becomes Absolute, so later calls find none and change
                // nothing.
                ColumnStyles[flexibleColumns[j]].SizeType = SizeType.Absolute;
                position++;
                ColumnStyles[flexibleColumns[j]].Width = (position > remainder) ? ((float)baseWidth) : ((float)baseWidth + 1f);
            }
        }

        protected override void OnResize(EventArgs eventargs)
        {
            base.OnResize(eventargs);
            DistributeColumnWidths();
            hasResized = true;
        }
    }
}
