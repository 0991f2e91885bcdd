/*
 * Holds prefab paths relative to Resources and string helpers for building paths; the package data
 * file sits in the app's persistent data folder.
 */
using System.IO;

namespace com.bribevex.Common
{
    /// <summary>
    /// Resource paths (relative to Resources) and file helpers.
    /// </summary>
    public static class PathUtils
    {
        public const string IdiomBallGeXingHuaElementViewResourcePath = "Prefabs/UIs/Idiom/IdiomBallGeXingHuaElement";
        public const string TetrisLevelElementViewResourcePath = "Prefabs/UIs/Idiom/TetrisLevelElement";
        public const string UI3DLightResourcePath = "Prefabs/UIs/UI3DLight";

        public static string BuildPackageDataFilePath
        {
            get { return CombinePath(UnityEngine.Application.persistentDataPath, "BuildPackageData.json"); }
        }

        public static string CombinePath(string left, string right)
        {
            // One slash joins the halves whatever slashes they had: "a/" and "/b" give "a/b".
            return left.TrimEnd('/') + "/" + right.TrimStart('/');
        }

        public static void DirectoryCreate(string path, bool recursive)
        {
            // An empty or existing path is left alone; CreateDirectory also makes any missing
            // parent folders.
            if (!string.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// "Audio/Bgm/main.mp3" becomes "Audio/Bgm/main": Resources paths have no extension.
        /// </summary>
        public static string GetResourcePathFromAudioPath(string audioPath)
        {
            int dot = audioPath.LastIndexOf('.');
            // Only a dot after the last slash counts, so "Audio/v1.2/bgm" stays whole: its dot at
            // 8 lies before the slash at 10.
            return dot > audioPath.LastIndexOf('/') ? audioPath.Substring(0, dot) : audioPath;
        }
    }
}
