using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace MCOCG
{
    public static class PixelSearcher
    {
        [DllImport("user32.dll")]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        /// <summary>
        /// Copies the game window's rectangle from the screen; null when the window is not there.
        /// </summary>
        public static Bitmap CaptureVisibleRegion()
        {
            IntPtr hWnd = FindWindow(null, "Champions");
            RECT rect;
            if (hWnd == IntPtr.Zero || !GetWindowRect(hWnd, out rect))
            {
                return null;
            }
            Bitmap bitmap = new Bitmap(rect.Right - rect.Left, rect.Bottom - rect.Top, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.CopyFromScreen(rect.Left, rect.Top, 0, 0, bitmap.Size);
            }
            return bitmap;
        }
    }
}
