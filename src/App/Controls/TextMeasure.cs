using System;
using System.Drawing;
using System.Windows.Forms;

using JetBrains.Annotations;

namespace App.Controls
{
    /// <summary>
    /// WinForms platform helpers
    /// </summary>
    internal static class TextMeasure
    {
        /// <summary>
        /// This is the reference DPI for the "Dip" units used here; at 96 DPI one Dip equals one
        /// device pixel.
        /// </summary>
        private const int ScreenDpi = 96;

        /// <summary>
        /// Determines measurements for the text string in the specified font and graphical context.
        /// </summary>
        /// <param name="handle">An <see cref="System.IntPtr"/> representing the window handle for which a temporary <see cref="Graphics"/> instance is created.</param>
        /// <param name="font">The text font</param>
        /// <param name="text">The string of text to measure.</param>
        /// <param name="withExternalLeading">If true, the size is returned in device pixels; otherwise it is converted to 96 DPI.</param>
        /// <param name="maxWidthDip">The maximum layout width in 96 DPI units.</param>
        /// <param name="maxHeightDip">The maximum layout height in 96 DPI units.</param>
        /// <param name="defaultPadding">The padding added to the measured width.</param>
        /// <returns>A System.Drawing.Size structure that represents the width and height, in pixels, of the area occupied by the text string specified by <paramref name="text"/>.</returns>
        public static Size MeasureStringSize(
            IntPtr handle,
            [NotNull] Font font,
            [NotNull] string text,
            bool withExternalLeading = false,
            float maxWidthDip = 10000,
            float maxHeightDip = 10000,
            float defaultPadding = 3)
        {
            using var format = new StringFormat();
            // A single range spans the whole text, so at most one region comes back and its bounds
            // cover the full string rather than one line or character.
            format.SetMeasurableCharacterRanges(new[] { new CharacterRange(0, text.Length) });

            using var gx = Graphics.FromHwnd(handle);
            // MeasureCharacterRanges works in device pixels, so the Dip limits are scaled up
            // first. At 144 DPI the default 10000 becomes 15000 pixels.
            var layoutRect = new RectangleF(0, 0, gx.DpiX * maxWidthDip / ScreenDpi, gx.DpiY * maxHeightDip / ScreenDpi);
            var stringRegions = gx.MeasureCharacterRanges(text, font, layoutRect, format);

            // If no region is returned, the layout rectangle itself is kept, so the result is the
            // full maximum size rather than zero.
            if (stringRegions.Length > 0)
            {
                layoutRect = stringRegions[0].GetBounds(gx);
            }
            foreach (var region in stringRegions) region.Dispose();

            // Padding is added only to the width, after any conversion, and the casts truncate.
            // Example at 144 DPI: bounds 150 pixels wide give 150 * 96 / 144 = 100, plus 3 = 103
            // in the converted branch, or 153 in the pixel branch.
            return withExternalLeading
                ? new Size((int)(layoutRect.Width + defaultPadding), (int)layoutRect.Height)
                : new Size(
                    (int)(layoutRect.Width * ScreenDpi / gx.DpiX + defaultPadding),
                    (int)(layoutRect.Height * ScreenDpi / gx.DpiY));
        }

        /// <summary>
        /// Converts 96 DPI-dependent value to Windows-dependent corresponding value based on given dimension
        /// </summary>
        /// <remarks>
        /// Use it before obtaining a <paramref name="value"/> from non-"Dip" properties (e.g. Control.Width, Control.Left etc.)
        /// For example, <see cref="TextMeasure.MeasureStringSize"/> calculates text size in 96 DPI
        /// </remarks>
        /// <param name="gx">Gets the <see cref="Graphics"/> object to obtain DPI from</param>
        public static float ScaleToDpi(Graphics gx, float value, Axis dimension) => value * (dimension == Axis.Horizontal ? gx.DpiX : gx.DpiY) / ScreenDpi;

        /// <summary>
        /// Converts 96 DPI-dependent value to Windows-dependent corresponding value based on given dimension
        /// </summary>
        /// <remarks>
        /// Use it before obtaining a <paramref name="value"/> from non-"Dip" properties (e.g. Control.Width, Control.Left etc.)
        /// For example, <see cref="TextMeasure.MeasureStringSize"/> calculates text size in 96 DPI
        /// </remarks>
        /// <param name="handle">An <see cref="System.IntPtr"/> representing the window handle for which a temporary <see cref="Graphics"/> instance is created</param>
        public static float ScaleToDpi(IntPtr handle, float value, Axis dimension)
        {
            // The temporary Graphics only supplies the DPI and is disposed when the method
            // returns.
            using var gx = Graphics.FromHwnd(handle);
            return ScaleToDpi(gx, value, dimension);
        }

        /// <summary>
        /// Converts 96 DPI-dependent value to Windows-dependent corresponding value based on given dimension
        /// </summary>
        /// <remarks>
        /// Use it before obtaining a <paramref name="value"/> from non-"Dip" properties (e.g. <see cref="Control.Size"/>, <see cref="Control.Location"/>, <see cref="Control.Padding"/>, <see cref="ToolStripItem.Padding"/> etc.)
        /// For example, <see cref="TextMeasure.MeasureStringSize"/> calculates text size in 96 DPI
        /// </remarks>
        /// <param name="gx">Gets the <see cref="Graphics"/> object to obtain DPI from</param>
        public static int ScaleToDpi(Graphics gx, int value, Axis dimension) => (int)ScaleToDpi(gx, (float)value, dimension);

        /// <summary>
        /// Converts 96 DPI-dependent value to Windows-dependent corresponding value based on given dimension
        /// </summary>
        /// <remarks>
        /// Use it before obtaining a <paramref name="value"/> from non-"Dip" properties (e.g. <see cref="Control.Size"/>, <see cref="Control.Location"/>, <see cref="Control.Padding"/>, <see cref="ToolStripItem.Padding"/> etc.)
        /// For example, <see cref="TextMeasure.MeasureStringSize"/> calculates text size in 96 DPI
        /// </remarks>
        /// <param name="handle">An <see cref="System.IntPtr"/> representing the window handle for which a temporary <see cref="Graphics"/> instance is created</param>
        public static int ScaleToDpi(IntPtr handle, int value, Axis dimension) => (int)ScaleToDpi(handle, (float)value, dimension);

        /// <summary>
        /// Selects whether DpiX or DpiY is used for scaling.
        /// </summary>
        internal enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }
    }
}
