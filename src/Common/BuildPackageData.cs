/*
 * Holds the packaging parameters (platform, channel, version, rebuild flag, package and patch
 * types, SDK and project paths) and reads them back from the JSON file at
 * PathUtils.BuildPackageDataFilePath. GetBuildPackageData returns null after logging an error when
 * the file is missing or parses to null, so callers must check the result before use.
 */
namespace com.bribevex.Common
{
    using System.IO;
    using UnityEngine;

    /// <summary>
    /// 打包参数
    /// </summary>
    public class BuildPackageData
    {
        /// <summary>
        /// 平台
        /// </summary>
        public int PlatformType;

        /// <summary>
        /// 渠道
        /// </summary>
        public int Channel;

        /// <summary>
        /// 版本号
        /// </summary>
        public string Version;

        /// <summary>
        /// 是否需要重新构建
        /// </summary>
        public bool IsRenewGenerateBasePackage;

        /// <summary>
        /// 工具自动更新用到
        /// </summary>
        public int PackageType;

        /// <summary>
        /// SDK路径
        /// </summary>
        public string SdkPath;

        /// <summary>
        /// 项目路径
        /// </summary>
        public string ProjectPath;

        /// <summary>
        /// 补丁类型
        /// </summary>
        public int PatchType;
        
        /// <summary>
        /// 获取封包工具以往的参数。这样好保持建包机的工具参数和建包机项目的参数同步
        /// </summary>
        /// <returns></returns>
        public static BuildPackageData GetBuildPackageData()
        {
            if (!File.Exists(PathUtils.BuildPackageDataFilePath))
            {
                LogManager.LogError("File not exist : ", PathUtils.BuildPackageDataFilePath);
                return null;
            }

            // JsonUtility.FromJson fills the public fields by matching JSON keys to field names.
            // Keys missing from the file leave the defaults: 0, null or false.
            BuildPackageData buildPackageData = JsonUtility.FromJson<BuildPackageData>(System.IO.File.ReadAllText(PathUtils.BuildPackageDataFilePath));
            if (buildPackageData == null)
            {
                LogManager.LogError("无法加载", buildPackageData);
                return null;
            }

            return buildPackageData;
        }
    }
}
