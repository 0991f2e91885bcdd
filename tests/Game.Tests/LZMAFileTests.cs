/*
 * Checks LZMAFile's Compress and DeCompress against sample files read from a Data folder under the
 * test assembly's base directory. The tests cover four things: a round trip restores the exact
 * bytes, the packed header holds the original length after five property bytes, failures reach the
 * caller as exceptions, and a file made by xz decodes. Each test writes only under its own
 * temporary folder, and Dispose deletes that folder afterwards.
 */
using System;
using System.IO;
using com.bribevex.Common;
using Xunit;

namespace Game.Tests
{
    public class LZMAFileTests : IDisposable
    {
        /// <summary>
        /// The GUID gives every instance its own folder, so runs never share output files.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "lzma-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }

        private static string DataFile(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "Data", name);
        }

        [Fact]
        public void CompressThenDecompressGivesTheSameBytes()
        {
            // Both targets sit in subfolders that do not exist yet, so this round trip also
            // requires Compress and DeCompress to create missing directories.
            string packed = Path.Combine(dir, "packed", "sample.lzma");
            string unpacked = Path.Combine(dir, "unpacked", "sample.txt");

            LZMAFile.Compress(DataFile("sample.txt"), packed, null);
            LZMAFile.DeCompress(packed, unpacked, null);

            byte[] original = File.ReadAllBytes(DataFile("sample.txt"));
            byte[] packedBytes = File.ReadAllBytes(packed);
            // Header: 5 property bytes, then the original length.
            Assert.Equal(original.Length, BitConverter.ToInt64(packedBytes, 5));
            Assert.True(packedBytes.Length < original.Length);
            Assert.Equal(original, File.ReadAllBytes(unpacked));
        }

        [Fact]
        public void AFailedCompressOrDecompressIsThrownToTheCaller()
        {
            string packed = Path.Combine(dir, "sample.lzma");
            // A missing source must surface as FileNotFoundException rather than be swallowed.
            Assert.Throws<FileNotFoundException>(() => LZMAFile.Compress(Path.Combine(dir, "missing.txt"), packed, null));

            LZMAFile.Compress(DataFile("sample.txt"), packed, null);
            byte[] packedBytes = File.ReadAllBytes(packed);
            // Halving the file keeps the header but cuts the stream, so decoding must fail.
            // ThrowsAny accepts whatever exception type the decoder raises.
            File.WriteAllBytes(packed, packedBytes[..(packedBytes.Length / 2)]);
            string unpacked = Path.Combine(dir, "sample.txt");
            Assert.ThrowsAny<Exception>(() => LZMAFile.DeCompress(packed, unpacked, null));
        }

        [Fact]
        public void DecompressesAFileMadeByXz()
        {
            // sample.txt.lzma was made by `xz --format=lzma -k sample.txt`: its header gives the
            // length as unknown (-1), so decoding runs to the end marker.
            string unpacked = Path.Combine(dir, "sample.txt");

            LZMAFile.DeCompress(DataFile("sample.txt.lzma"), unpacked, null);

            Assert.Equal(File.ReadAllBytes(DataFile("sample.txt")), File.ReadAllBytes(unpacked));
        }
    }
}
