using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TextMeasurement
{
    public partial class TextMeasurer
    {
        /// <summary>
        /// DrawText in DT_CALCRECT mode.
        /// </summary>
        private const int DT_CALCRECT = 0x00000400;
        /// <summary>
        /// DrawText in DT_WORDBREAK mode.
        /// </summary>
        private const int DT_WORDBREAK = 0x00000010;
        /// <summary>
        /// DrawText in DT_EDITCONTROL mode.
        /// </summary>
        private const int DT_EDITCONTROL = 0x00002000;

        /// <summary>
        /// Windows structure.
        /// </summary>
        private struct RectangleBounds
        {
            /// <summary>
            /// Rectangle starting left coordinate.
            /// </summary>
            public int Left;
            /// <summary>
            /// Rectangle starting top coordinate.
            /// </summary>
            public int Top;
            /// <summary>
            /// Rectangle ending right coordinate.
            /// </summary>
            public int Right;
            /// <summary>
            /// Rectangle ending bottom coordinate.
            /// </summary>
            public int Bottom;

            /// <summary>
            /// Initializes a new instance of the <see cref="RectangleBounds"/> structure.
            /// </summary>
            /// <param name="rect">.NET rectangle.</param>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public RectangleBounds(Rectangle rect)
            {
                // Converts from location-and-size form to edge form. A rectangle at (10, 20) sized
                // 100x30 becomes Left 10, Top 20, Right 110, Bottom 50.
                Left = rect.Left;
                Top = rect.Top;
                Right = rect.Right;
                Bottom = rect.Bottom;
            }
        }

        /// <summary>
        /// Windows API function to calculate text extent.
        /// </summary>
        /// <param name="hDC">Graphics handle.</param>
        /// <param name="text">Text string.</param>
        /// <param name="nCount">Text length.</param>
        /// <param name="rect">Bounding rectangle.</param>
        /// <param name="wFormat">Text drawing options.</param>
        /// <returns>Zero if error occured.</returns>
        [DllImport("coredll.dll", EntryPoint = "DrawText")]
        private static extern int DrawText(
            IntPtr hDC, string text, int nCount, ref RectangleBounds rect, int wFormat);

        /// <summary>
        /// Windows API function to get a window drawing context.
        /// </summary>
        /// <param name="hWnd">Window handle. Zero - whole desktop.</param>
        /// <returns>Serviced drawing context surface.</returns>
        [DllImport("coredll.dll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        /// <summary>
        /// Windows API function to select drawing object for drawing context.
        /// </summary>
        /// <param name="hDC">Drawing context.</param>
        /// <param name="handle">Drawing object handle (a pen, a brush or a font..).</param>
        /// <returns>Current selection object handle.</returns>
        [DllImport("coredll.dll", EntryPoint = "SelectObject")]
        private static extern IntPtr SelectObject(IntPtr hDC, IntPtr handle);

        /// <summary>
        /// Windows API function to release a window drawing context.
        /// </summary>
        /// <param name="hWnd">Window handle the context was taken from.</param>
        /// <param name="hDC">Drawing context.</param>
        /// <returns>Zero if the context was not released.</returns>
        [DllImport("coredll.dll", EntryPoint = "ReleaseDC")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        /// <summary>
        /// Windows API function to delete a drawing object.
        /// </summary>
        /// <param name="handle">Drawing object handle (a pen, a brush or a font..).</param>
        /// <returns>Zero if error occured.</returns>
        [DllImport("coredll.dll", EntryPoint = "DeleteObject")]
        private static extern int DeleteObject(IntPtr handle);

        /// <summary>
        /// Calculates text extent for a drawing artefact.
        /// </summary>
        /// <param name="graphics">
        /// Graphics surface.
        /// </param>
        /// <param name="text">
        /// Text string.
        /// </param>
        /// <param name="bounds">
        /// Item boundaries rectangle.
        /// </param>
        /// <param name="isEditControl">
        /// Text from an edit control.
        /// </param>
        /// <returns>
        /// Size of the calculated rectangle.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Size MeasureText(object graphics, object text, Rectangle bounds, bool isEditControl)
        {
            // DrawText reads this rectangle as the starting bounds and, with DT_CALCRECT,
            // overwrites it with the measured extent instead of drawing. The width of bounds is
            // the width that word wrapping breaks against.
            RectangleBounds rect = new RectangleBounds(bounds);
            IntPtr dc = GetGraphicsHandle(graphics);
            // DT_CALCRECT makes DrawText only compute the rectangle. DT_WORDBREAK wraps at the
            // right edge, so the height grows with the line count.
            int flags = DT_CALCRECT | DT_WORDBREAK;
            // DT_EDITCONTROL measures the way a multiline edit control lays out text, so the size
            // matches what a TextBox shows.
            if (isEditControl)
                flags |= DT_EDITCONTROL;
            // The text must be a non-null string, since both the cast and Length throw otherwise.
            // The return value is ignored, so a failed call leaves rect at the given bounds.
            DrawText(dc, (string)text, GetStringLength(text), ref rect, flags);
            // Each GetHdc must be paired with ReleaseHdc before the Graphics is used again.
            ReleaseGraphicsHandle(graphics, dc);
            // The size is taken from the edges, so a non-zero origin cancels out. Edit controls
            // get 6 extra pixels of height, so a single line measured 13 high reports 19.
            return new Size(rect.Right - rect.Left, rect.Bottom - rect.Top + (isEditControl ? 6 : 0));
        }

        /// <summary>
        /// Calculates text extent for a control.
        /// </summary>
        /// <param name="control">
        /// Control whose font and window are used.
        /// </param>
        /// <param name="text">
        /// Text string.
        /// </param>
        /// <param name="bounds">
        /// Item boundaries rectangle.
        /// </param>
        /// <returns>
        /// Size of the calculated rectangle.
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Size MeasureControlText(object control, object text, Rectangle bounds)
        {
            Size size = Size.Empty;
            // Measuring through the control's own window DC with its font selected gives the size
            // the control itself would render.
            IntPtr font = GetFontHandle(GetControlFont(control));
            IntPtr dc = GetDC(GetControlHandle(control));
            Graphics g = (Graphics)GraphicsFromHandle(dc);
            try
            {
                // The font must be selected into the DC before measuring, or DrawText uses the
                // DC's default font. The previous object is put back afterwards so the DC is left
                // as it was found.
                IntPtr prev = SelectObject(dc, font);
                // TextBox controls get true here, so the edit-control flag and the extra 6 pixels
                // apply to them.
                size = MeasureTextFallback(g, text, bounds, control is TextBox);
                SelectObject(dc, prev);
            }
            finally
            {
                // The Graphics, the window DC and the font handle are released even when measuring
                // throws, and the exception still propagates.
                if (g != null) ReleaseResource(g);
                ReleaseDC(GetControlHandle(control), dc);
                DeleteObject(font);
            }
            return size;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextMeasurer"/> class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TextMeasurer()
        {
        }

        /// <summary>
        /// Gets the device context handle of the specified graphics.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <returns>Device context handle.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr GetGraphicsHandle(object graphics) =>
            ((Graphics)graphics).GetHdc();
        /// <summary>
        /// Determines the length of the specified string.
        /// </summary>
        /// <param name="text">The string.</param>
        /// <returns>String length.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetStringLength(object text) =>
            ((string)text).Length;
        /// <summary>
        /// Releases the device context handle of the specified graphics.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="handle">The device context handle.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReleaseGraphicsHandle(object graphics, IntPtr handle) =>
            ((Graphics)graphics).ReleaseHdc(handle);
        /// <summary>
        /// Gets the font of the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>Control font.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetControlFont(object control) => ((Control)control).Font;
        /// <summary>
        /// Gets the native handle of the specified font.
        /// </summary>
        /// <param name="font">The font.</param>
        /// <returns>Font handle.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr GetFontHandle(object font) => ((Font)font).ToHfont();
        /// <summary>
        /// Gets the window handle of the specified control.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>Window handle.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static IntPtr GetControlHandle(object control) => ((Control)control).Handle;
        /// <summary>
        /// Creates graphics for the specified device context.
        /// </summary>
        /// <param name="handle">The device context handle.</param>
        /// <returns>Graphics surface.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GraphicsFromHandle(IntPtr handle) => Graphics.FromHdc(handle);
        /// <summary>
        /// Gets the text extent.
        /// </summary>
        /// <param name="graphics">The graphics.</param>
        /// <param name="text">The text.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="isEditControl">if set to <c>true</c> [is edit control].</param>
        /// <returns>Size of the calculated rectangle.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Size MeasureTextFallback(object graphics, object text, Rectangle bounds, bool isEditControl) =>
            MeasureText(graphics, text, bounds, isEditControl);
        /// <summary>
        /// Releases the specified resource.
        /// </summary>
        /// <param name="resource">The resource.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ReleaseResource(object resource) => ((IDisposable)resource).Dispose();
    }
}
