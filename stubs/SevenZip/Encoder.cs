// Replacement for the 7-Zip LZMA SDK (plain, the members the game calls; the work is done by SharpCompress): LZMA Encoder.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip.Compression.LZMA
{
    /// <summary>
    /// Writes raw LZMA data with SharpCompress's default settings (lc 3, lp 0, pb 2, 1 MiB dictionary).
    /// </summary>
    public class Encoder
    {
        private const int DictionarySize = 1 << 20;

        /// <summary>
        /// Writes the standard 5 property bytes: the lc/lp/pb byte, then the dictionary size
        /// (4 bytes, little-endian).
        /// </summary>
        public void WriteCoderProperties(Stream outStream)
        {
            using (LzmaStream probe = new LzmaStream(new LzmaEncoderProperties(false, DictionarySize), false, Stream.Null))
            {
                outStream.Write(probe.Properties, 0, probe.Properties.Length);
            }
        }

        /// <summary>
        /// Compresses inSize bytes of inStream (all of it when inSize is negative) into outStream,
        /// which stays open. An unknown size ends the data with an end marker; outSize is not used.
        /// Progress comes after each 64 KiB chunk and at the end; the output count is -1 when
        /// outStream cannot seek.
        /// </summary>
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            long outStart = outStream.CanSeek ? outStream.Position : 0;
            long remaining = inSize < 0 ? long.MaxValue : inSize;
            long inDone = 0;
            byte[] buffer = new byte[1 << 16];
            using (LzmaStream lzma = new LzmaStream(new LzmaEncoderProperties(inSize < 0, DictionarySize), false, outStream))
            {
                int read;
                while (remaining > 0 && (read = inStream.Read(buffer, 0, (int)Math.Min(buffer.Length, remaining))) > 0)
                {
                    lzma.Write(buffer, 0, read);
                    inDone += read;
                    remaining -= read;
                    progress?.SetProgress(inDone, outStream.CanSeek ? outStream.Position - outStart : -1);
                }
            }
            progress?.SetProgress(inDone, outStream.CanSeek ? outStream.Position - outStart : -1);
        }
    }
}
