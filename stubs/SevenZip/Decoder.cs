// Replacement for the 7-Zip LZMA SDK (plain, the members the game calls; the work is done by SharpCompress): LZMA Decoder.
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip.Compression.LZMA
{
    public class Decoder
    {
        private byte[] properties;

        /// <summary>
        /// Takes the standard 5 property bytes (lc/lp/pb byte, dictionary size).
        /// </summary>
        public void SetDecoderProperties(byte[] properties)
        {
            this.properties = (byte[])properties.Clone();
        }

        /// <summary>
        /// Decodes raw LZMA data from inStream into outStream until outSize bytes are written, or
        /// up to the end marker when outSize is negative (unknown). inSize is only a hint and is
        /// not used: the data itself says where it ends. Bad or truncated data throws. Progress
        /// comes after each 64 KiB chunk; the input count is -1 when inStream cannot seek.
        /// </summary>
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            long inStart = inStream.CanSeek ? inStream.Position : 0;
            long outDone = 0;
            byte[] buffer = new byte[1 << 16];
            // Not disposed: disposing the LzmaStream would close the caller's inStream.
            LzmaStream lzma = new LzmaStream(properties, inStream, -1, outSize < 0 ? -1 : outSize);
            int read;
            while ((read = lzma.Read(buffer, 0, buffer.Length)) > 0)
            {
                outStream.Write(buffer, 0, read);
                outDone += read;
                progress?.SetProgress(inStream.CanSeek ? inStream.Position - inStart : -1, outDone);
            }
            if (outSize >= 0 && outDone != outSize)
            {
                throw new InvalidDataException("LZMA data ended after " + outDone + " of " + outSize + " bytes");
            }
        }
    }
}
