/*
 * Holds resource folder paths for configuration tables, with UI tables in their own subfolder.
 */
using UnityEngine;
using System.Xml.Serialization;

namespace GalleDor
{
    /// <summary>
    /// 配置数据管理器
    /// </summary>
    public class ConfigDataManager
    {
        //配置表资源文件夹
        private const string CONFIG_ASSET_FOLDER = "Config/";
        private const string UI_CONFIG_ASSET_FOLDER = "Config/UI/";
    }
}
