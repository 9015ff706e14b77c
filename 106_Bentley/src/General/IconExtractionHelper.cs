using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Bentley.General
{
    /// <summary>
    /// Reads the images of an .ico stream, so that one image of a given size and colour depth can be
    /// taken out as an Icon of its own.
    /// </summary>
    public class IconExtractionHelper
    {
        private class Entry
        {
            public Size Size;
            public int BitCount;
            public byte[] Header;   // the 16-byte directory entry
            public byte[] Image;
        }

        private readonly List<Entry> m_entries = new List<Entry>();

        public IconExtractionHelper(Stream stream)
        {
            byte[] data;
            using (MemoryStream copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                data = copy.ToArray();
            }

            if (data.Length < 6 || BitConverter.ToUInt16(data, 0) != 0 || BitConverter.ToUInt16(data, 2) != 1)
                throw new ArgumentException("The stream is not an icon.");

            int count = BitConverter.ToUInt16(data, 4);
            for (int i = 0; i < count; i++)
            {
                int at = 6 + 16 * i;
                if (at + 16 > data.Length)
                    break;
                int length = BitConverter.ToInt32(data, at + 8);
                int offset = BitConverter.ToInt32(data, at + 12);
                if (offset < 0 || length < 0 || offset + length > data.Length)
                    continue;

                Entry entry = new Entry();
                entry.Size = new Size(data[at] == 0 ? 256 : data[at], data[at + 1] == 0 ? 256 : data[at + 1]);
                entry.BitCount = BitConverter.ToUInt16(data, at + 6);
                entry.Header = new byte[16];
                Array.Copy(data, at, entry.Header, 0, 16);
                entry.Image = new byte[length];
                Array.Copy(data, offset, entry.Image, 0, length);
                m_entries.Add(entry);
            }
        }

        /// <summary>
        /// The distinct sizes of the images in the icon.
        /// </summary>
        public Size[] GetSizes()
        {
            List<Size> sizes = new List<Size>();
            foreach (Entry entry in m_entries)
                if (!sizes.Contains(entry.Size))
                    sizes.Add(entry.Size);
            return sizes.ToArray();
        }

        /// <summary>
        /// The image of the given size whose colour depth is nearest the one asked for, or null when the icon
        /// has no image of that size.
        /// </summary>
        public Icon GetIcon(Size size, int bitDepth)
        {
            Entry best = null;
            foreach (Entry entry in m_entries)
                if (entry.Size == size && (best == null || Math.Abs(entry.BitCount - bitDepth) < Math.Abs(best.BitCount - bitDepth)))
                    best = entry;
            if (best == null)
                return null;

            MemoryStream single = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(single);
            writer.Write((ushort)0);
            writer.Write((ushort)1);
            writer.Write((ushort)1);
            writer.Write(best.Header, 0, 12);
            writer.Write(6 + 16);
            writer.Write(best.Image);
            writer.Flush();
            single.Position = 0;
            return new Icon(single);
        }
    }
}
