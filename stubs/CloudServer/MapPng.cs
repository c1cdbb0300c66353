// Stand-in for the cloud: a station's map picture (GeoImageUrl), a blank white PNG written on request
// as a placeholder for the map of the station's location.
using System;
using System.Buffers.Binary;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace CloudServer
{
    public static class MapPng
    {
        public const int WIDTH = 320;
        public const int HEIGHT = 240;

        public static byte[] Create()
        {
            // Each row: filter type 0, then three bytes (RGB) per pixel.
            var pixels = new byte[HEIGHT * (1 + 3 * WIDTH)];
            for (var i = 0; i < pixels.Length; i++)
                pixels[i] = i % (1 + 3 * WIDTH) == 0 ? (byte)0 : (byte)255;

            var compressed = new MemoryStream();
            using (var zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
                zlib.Write(pixels);

            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, WIDTH);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), HEIGHT);
            header[8] = 8; // bit depth
            header[9] = 2; // colour type RGB

            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", compressed.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        /// <summary>
        /// Writes a chunk: its length, type, data and the CRC-32 of type and data.
        /// </summary>
        private static void Chunk(Stream png, string type, byte[] data)
        {
            var typed = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(typed, 0);
            data.CopyTo(typed, 4);

            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(typed);
            BinaryPrimitives.WriteUInt32BigEndian(number, Crc32(typed));
            png.Write(number);
        }

        private static uint Crc32(byte[] bytes)
        {
            var crc = 0xFFFFFFFFu;
            foreach (var b in bytes)
            {
                crc ^= b;
                for (var bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }
}
