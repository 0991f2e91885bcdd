/*
 * Compresses and decompresses single files with the 7-Zip LZMA encoder and decoder. The file
 * layout is the coder property bytes, then the original length as 8 BitConverter bytes, then the
 * LZMA stream. Each direction has a blocking public form that rethrows any failure and a coroutine
 * form that runs the same work on a new thread and polls it once per frame. Both forms hand a
 * FileChangeInfo (paths, optional progress delegate, and an Error slot the worker fills on
 * failure) to a private object-taking worker. CodeProgress adapts the coder's ICodeProgress
 * callbacks to ProgressDelegate.
 */
using System;
using System.Threading;
using System.Collections;
using System.IO;
using System.Runtime.ExceptionServices;
using SevenZip;
using SevenZip.Compression.LZMA;

namespace com.bribevex.Common
{
    /// <summary>
    /// CodeProgress passes the coder's input byte count as the first argument and its output byte
    /// count as the second.
    /// </summary>
    public delegate void ProgressDelegate(long processSize,long size);
    public class CodeProgress : ICodeProgress
    {
        public readonly ProgressDelegate ProgressDelegate;
        public CodeProgress(ProgressDelegate del)
        {
            ProgressDelegate = del;  
        }
        public void SetProgress(long inSize, long outSize)
        {
            // Forwards the counts unchanged. The workers build a CodeProgress only for a non-null
            // delegate, so the call here always has a target.
            ProgressDelegate(inSize,outSize);
        }
    }

    /// <summary>
    /// Describes one job for a worker. Error stays null on success and holds the caught exception
    /// otherwise.
    /// </summary>
    public class FileChangeInfo
    {
        public string InPath;
        public string OutPath;
        public ProgressDelegate ProgressDelegate;
        public Exception Error;
    }

    public class LZMAFile
    {
        public static IEnumerator CompressAsync(string inpath, string outpath, ProgressDelegate progress)
        {
            // The method group binds to the private Compress(object) overload, the only one
            // matching ParameterizedThreadStart, so the work runs off the calling thread.
            Thread compressThread = new Thread(Compress);
            long tempProcessSize = 0;
            long tempSize = 0;
            // The proxy runs on the worker thread and only records the latest counts in captured
            // locals. The caller's delegate is invoked from the coroutine loop instead, so it
            // never runs on the worker.
            ProgressDelegate progressProxy = (processSize, size) =>
            {
                tempProcessSize = processSize;
                tempSize = size;
            };
            FileChangeInfo fileChange = new FileChangeInfo
            {
                InPath = inpath,
                OutPath = outpath,
                ProgressDelegate = progressProxy
            };
            compressThread.Start(fileChange);
            // The loop ends whether the work succeeded or failed, since errors are only logged and
            // kept on the worker thread.
            while (compressThread.IsAlive)
            {
                yield return null;
                // Progress is reported after each frame's yield while the thread is alive, with
                // the last counts stored. It reports (0, 0) until the coder's first callback.
                if (progress != null)
                {
                    progress(tempProcessSize, tempSize);
                }
            }
            // One extra frame is yielded after the worker ends. The caller's progress delegate is
            // not called again after the thread exits.
            yield return null;
        }
        /// <summary>
        /// Blocking overload; the progress delegate runs on the calling thread. A failure is thrown
        /// to the caller.
        /// </summary>
        public static void Compress(string inpath, string outpath, ProgressDelegate progress)
        {
            FileChangeInfo fileChange = new FileChangeInfo
            {
                InPath = inpath,
                OutPath = outpath,
                ProgressDelegate = progress
            };
            // Runs the worker synchronously on the current thread, so the progress delegate is
            // called here directly.
            Compress(fileChange);
            if (fileChange.Error != null)
            {
                // ExceptionDispatchInfo rethrows the worker's stored exception with its original
                // stack trace intact.
                ExceptionDispatchInfo.Capture(fileChange.Error).Throw();
            }
        }
        public static IEnumerator DeCompressAsync(string inpath,string outpath,ProgressDelegate progress)
        {
            // Same polling pattern as CompressAsync, using the private DeCompress(object) worker.
            Thread decompressThread = new Thread(DeCompress);
            long tempProcessSize = 0;
            long tempSize = 0;
            ProgressDelegate progressProxy = (processSize, size) =>
            {
                tempProcessSize = processSize;
                tempSize = size;
            };
            FileChangeInfo fileChange = new FileChangeInfo
            {
                InPath = inpath,
                OutPath = outpath,
                ProgressDelegate = progressProxy
            };
            decompressThread.Start(fileChange);
            while (decompressThread.IsAlive)
            {
                yield return null;
                if (progress != null)
                {
                    progress(tempProcessSize, tempSize);
                }
            }
            yield return null;
        }
        public static void DeCompress(string inpath, string outpath, ProgressDelegate progress)
        {
            FileChangeInfo fileChange = new FileChangeInfo
            {
                InPath = inpath,
                OutPath = outpath,
                ProgressDelegate = progress
            };
            // Runs the decompression worker synchronously, then rethrows any stored failure just
            // as Compress does.
            DeCompress(fileChange);
            if (fileChange.Error != null)
            {
                ExceptionDispatchInfo.Capture(fileChange.Error).Throw();
            }
        }

        private static void Compress(object obj)
        {
            FileChangeInfo fileChange = (FileChangeInfo)obj;
            var inPath = fileChange.InPath;
            var outPath = fileChange.OutPath;
            CodeProgress progress = null;
            if (fileChange.ProgressDelegate != null)
            {
                progress = new CodeProgress(fileChange.ProgressDelegate);
            }
            try
            {
                // The output directory is created before the output stream is opened, so nested
                // output paths need not already exist.
                PathUtils.DirectoryCreate(Path.GetDirectoryName(outPath),true);
                Encoder encoder = new Encoder();
                using FileStream fileStreamOriginal = new FileStream(inPath, FileMode.Open);
                using FileStream fileStreamCompressed = new FileStream(outPath,FileMode.Create);
                // The header begins with the encoder's coder property bytes, which DeCompress
                // reads back as 5 bytes.
                encoder.WriteCoderProperties(fileStreamCompressed);
                // Next come the 8-byte original length in machine byte order. For example, a
                // 1000-byte input gives a 13-byte header followed by the compressed data.
                fileStreamCompressed.Write(BitConverter.GetBytes(fileStreamOriginal.Length),0,8);
                // The input size is the full source length, and -1 leaves the output size open.
                encoder.Code(fileStreamOriginal,fileStreamCompressed,fileStreamOriginal.Length,-1,progress);
                fileStreamCompressed.Flush();
                fileStreamCompressed.Close();
                fileStreamOriginal.Close();
            }
            catch (Exception ex)
            {
                // A failure is logged and kept in Error. Any partial output file stays on disk,
                // and the using declarations close both streams.
                LogManager.LogException(ex);
                fileChange.Error = ex;
            }
        }

        /// <summary>
        /// An exception closes the streams, leaves any partial output on disk and is logged and kept
        /// in fileChange.Error.
        /// </summary>
        private static void DeCompress(object obj)
        {
            FileChangeInfo fileChange = (FileChangeInfo)obj;
            var inPath = fileChange.InPath;
            var outPath = fileChange.OutPath;
            CodeProgress progress = null;
            if (fileChange.ProgressDelegate != null)
            {
                progress = new CodeProgress(fileChange.ProgressDelegate);
            }
            try
            {
                PathUtils.DirectoryCreate(Path.GetDirectoryName(outPath), true);
                Decoder decoder = new Decoder();
                using FileStream fileStreamCompressed = new FileStream(inPath, FileMode.Open);
                using FileStream fileStreamDecompressed = new FileStream(outPath, FileMode.Create);
                // The header is read in the order Compress wrote it: 5 property bytes, then the
                // 8-byte length.
                byte[] propertyBytes = new byte[5];
                fileStreamCompressed.Read(propertyBytes, 0, propertyBytes.Length);
                byte[] fileLengthBytes = new byte[8];
                fileStreamCompressed.Read(fileLengthBytes, 0, fileLengthBytes.Length);
                // BitConverter uses the machine's byte order, as Compress did when writing. A file
                // therefore decodes correctly only on a machine of the same endianness.
                Int64 fileLength = BitConverter.ToInt64(fileLengthBytes, 0);
                decoder.SetDecoderProperties(propertyBytes);
                // The stored fileLength is the output size, which tells the decoder how many bytes
                // to produce.
                decoder.Code(fileStreamCompressed, fileStreamDecompressed, fileStreamCompressed.Length, fileLength, progress);
                fileStreamDecompressed.Flush();
                fileStreamDecompressed.Close();
                fileStreamCompressed.Close();
            }
            catch (Exception ex)
            {
                LogManager.LogException(ex);
                fileChange.Error = ex;
            }
        }
    }
}
