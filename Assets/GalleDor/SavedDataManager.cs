using System.Xml.Serialization;
using UnityEngine;

namespace GalleDor
{
    /// <summary>
    /// 数据管理器
    /// </summary>
    public class SavedDataManager : MonoBehaviour
    {
    }
}
