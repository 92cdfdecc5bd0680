/*
 * Static helpers: sound playback, a blocking delay that still pumps window messages, parsing of
 * comma-split number text, rounded color icons, and lookup of six built-in avatar bitmaps.
 */
using System.Media;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Spark.Drawing;

namespace Monopolij
{
    public static class Utility
    {
        /// <summary>
        /// These are shared instances, so every player with the same index gets the same Bitmap
        /// object.
        /// </summary>
        private static Bitmap[] avatars = { Avatars.Anders, Avatars.Bill, Avatars.Chris, Avatars.Don, Avatars.Robert, Avatars.steve };

        public static void PlaySound(string name)
        {
            SoundPlayer player = new SoundPlayer(Properties.Resources.ResourceManager.GetStream(name));
            player.Play();
        }

        public static void Delay(int ms)
        {
            Thread.Sleep(ms);
            // Calling DoEvents after the sleep lets the form process queued input and repaint
            // before the caller goes on.
            Application.DoEvents();
        }

        public static int[] ConvertToIntArray(string[] data)
        {
            int[] result = new int[data.Length];

            for (int i = 0; i < data.Length; i++)
            {
                // int.Parse throws FormatException on non-numeric text; surrounding spaces are
                // accepted.
                result[i] = int.Parse(data[i]);
            }

            return result;
        }

        public static object[] ConvertToObjectArray(string[] data)
        {
            object[] result = new object[data.Length];

            for (int i = 0; i < data.Length; i++)
            {
                result[i] = int.Parse(data[i]);
            }

            return result;
        }

        public static Image CreateIconForColor(Color color, int size)
        {
            Image img = new Bitmap(size, size);

            using (Graphics g = Graphics.FromImage(img))
            using (Brush b = new SolidBrush(color))
            {
                g.FillRectangle(SystemBrushes.Window, 0, 0, size, size);
                g.SmoothingMode = SmoothingMode.AntiAlias;

                ExtendedGraphics eg = new ExtendedGraphics(g);
                // Width and height use size - 1 so the right and bottom edges fit in the bitmap;
                // for example, size 16 gives a rounding argument of 4.
                eg.FillRoundRectangle(b, 0, 0, size - 1, size - 1, size / 4);
                // The graphics and brush are disposed on return, but the image is not; the caller
                // owns it.
                return img;
            }
        }

        public static Bitmap GetAvatar(int index)
        {
            // Valid indexes are 0 to 5; anything else throws IndexOutOfRangeException.
            return avatars[index];
        }
    }
}
