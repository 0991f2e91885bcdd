// Replacement for the 7-Zip LZMA SDK (plain, the members the game calls; the work is done by SharpCompress): ICodeProgress.
namespace SevenZip
{
    public interface ICodeProgress
    {
        void SetProgress(long inSize, long outSize);
    }
}
