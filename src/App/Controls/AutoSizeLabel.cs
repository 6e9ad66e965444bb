/*
 * Draws a single-line, horizontally centred text label that sizes itself to fit its text. The
 * setters for the enabled and central-caption states repaint the label at once. OnPaint chooses
 * the background and text colours from those two states plus a flag that is set when the parent's
 * back colour changes. Font and size changes measure the text again and reset Size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App.Controls
{
    internal class AutoSizeLabel : System.Windows.Forms.Control
    {
        public const string Separator = ".";
        private bool centralCaption = false;
        public bool IsLabelEnabled()
        {
            return this.Enabled;
        }
        public void SetLabelEnabled(bool value)
        {
            this.Enabled = value;
            this.Invalidate();
        }
        /// <summary>
        /// OnParentBackColorChanged sets this to true, and nothing shown clears it; while it is
        /// true, OnPaint uses BackColor and ForeColor whatever the other states are.
        /// </summary>
        private bool inheritsParentBackColor = false; // true - label is inherit its back color from its patent control
        public bool IsCentralCaption()
        {
            return this.centralCaption;
        }
        public void SetCentralCaption(bool value)
        {
            this.centralCaption = value;
            this.Invalidate();
        }
        public AutoSizeLabel()
        {
            this.Text = StringTables.EncodedStrings.ResourceString146();
            this.Font = DefaultFont;
            // MeasureTextSize reads Handle, so the window handle is created here, during
            // construction.
            this.Size = this.MeasureTextSize();
            TabStop = false;
            // With UserPaint and AllPaintingInWmPaint set, all drawing comes from OnPaint;
            // ResizeRedraw repaints the label on every size change.
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);

        }
        private Size MeasureTextSize()
        {
            return TextMeasure.MeasureStringSize(this.Handle, this.Font, this.Text, false, 10000, 10000, 3);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // BackColor is used only when the parent's colour has changed, or when the label is
            // enabled and not a central caption; otherwise SystemColors.Control fills the client
            // area. Example: an enabled central caption whose parent colour never changed gets a
            // Control-coloured background.
            using (SolidBrush solidBrush = new SolidBrush(!(this.inheritsParentBackColor || (this.IsLabelEnabled() && !this.IsCentralCaption())) ? SystemColors.Control : BackColor)) // This is to cover partial transparency
            {
                e.Graphics.FillRectangle(solidBrush, ClientRectangle);
            }
            // A disabled label always gets GrayText. An enabled one uses ForeColor under the same
            // condition as the background, and WindowText otherwise.
            Color color = this.IsLabelEnabled() ? (!(this.inheritsParentBackColor || (this.IsLabelEnabled() && !this.IsCentralCaption())) ? SystemColors.WindowText : ForeColor) : SystemColors.GrayText;
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, color, textFormatFlags);
        }
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Measure again so the label grows or shrinks with the new font.
            this.Size = this.MeasureTextSize();
            this.Invalidate();
        }
        protected override void OnParentBackColorChanged(EventArgs e)
        {
            base.OnParentBackColorChanged(e);
            this.inheritsParentBackColor = true;
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // adjust size to accommondate the text
            this.Size = this.MinimumSize;
        }
        // return minimum size need to display text
        public override Size MinimumSize
        {
            get
            {
                using (Graphics graphics = Graphics.FromHwnd(this.Handle))
                {
                    // Uses the current Size as the proposed size and the shared flags, so the
                    // measurement matches what OnPaint draws.
                    return TextRenderer.MeasureText(graphics, Text, Font, Size, textFormatFlags);
                }
            }
        }
        /// <summary>
        /// Drawing and measuring share these flags: a single line, centred horizontally, '&amp;'
        /// shown literally, no padding.
        /// </summary>
        private static readonly TextFormatFlags textFormatFlags = TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding;
        public override string ToString()
        {
            return Text;
        }
    }

}
