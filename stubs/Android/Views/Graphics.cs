// Stands in for Android.Graphics (+ .Drawables, .Pdf): colours, paint flags, bitmaps and drawables the views hold.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;

namespace Android.Graphics
{
    public struct Color
    {
        readonly int argb;
        public Color(int argb) { this.argb = argb; }
        public Color(int r, int g, int b) : this(unchecked((int)0xff000000) | r << 16 | g << 8 | b) { }

        public int ToArgb() => argb;

        /// <summary>
        /// Only #RRGGBB and #AARRGGBB are read here; Android's parseColor also accepts colour names
        /// such as red, which throw in this stub.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var hex = colorString?.StartsWith("#") == true ? colorString.Substring(1) : null;
            if (hex == null || hex.Length != 6 && hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, null, out uint value))
                throw new Java.Lang.IllegalArgumentException("Unknown color");
            return new Color(unchecked((int)(hex.Length == 6 ? value | 0xff000000 : value)));
        }

        public static Color White => new Color(255, 255, 255);
        public static Color Gray => new Color(128, 128, 128);
        public static Color DarkBlue => new Color(0, 0, 139);
    }

    [Flags]
    public enum PaintFlags { UnderlineText = 8 }

    public class Paint : Java.Lang.Object { }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode { Multiply = 13 }
    }

    // A bitmap the stand-in cannot draw: it keeps where it was decoded from, and decoding fails (null) as on
    // Android when the source is missing or is not an image.
    public class Bitmap : Java.Lang.Object
    {
        readonly string source;
        internal Bitmap(string source) { this.source = source; }
        public override string ToString() => source;

        internal static bool IsImage(byte[] b, int offset, int length) =>
            length >= 4 && (b[offset] == 0x89 && b[offset + 1] == (byte)'P'
                || b[offset] == 0xff && b[offset + 1] == 0xd8
                || b[offset] == (byte)'G' && b[offset + 1] == (byte)'I'
                || b[offset] == (byte)'B' && b[offset + 1] == (byte)'M'
                || b[offset] == (byte)'R' && b[offset + 1] == (byte)'I');
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length) =>
            data != null && Bitmap.IsImage(data, offset, length) ? new Bitmap($"bytes({length})") : null;

        public static Bitmap DecodeFile(string pathName)
        {
            try
            {
                var bytes = File.ReadAllBytes(pathName);
                return Bitmap.IsImage(bytes, 0, bytes.Length) ? new Bitmap(pathName) : null;
            }
            catch (IOException) { return null; }
            catch (UnauthorizedAccessException) { return null; }
        }

        public static Task<Bitmap> DecodeResourceAsync(Android.Content.Res.Resources res, int id) =>
            Task.FromResult(AndroidStub.AppResources.Name(id) is string name ? new Bitmap("@drawable/" + name) : null);
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        /// <summary>
        /// The filter is dropped in this stub, while Android tints the drawable with it.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) { }
    }
}

namespace Android.Graphics.Pdf
{
    public class PdfDocument : Java.Lang.Object { }
}
