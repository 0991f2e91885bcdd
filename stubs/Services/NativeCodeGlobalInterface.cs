// Stand-in for the native platform bridge: this is a release build that runs on no phone, so it is not debug and not iOS.
namespace com.bribevex.nativecode
{
    public static class NativeCodeGlobalInterface
    {
        public static bool IsDebug() => false;

        public static bool IsIOS() => false;
    }
}
