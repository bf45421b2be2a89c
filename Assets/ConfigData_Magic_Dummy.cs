/*
 * ScriptableObject asset form of the magic table, holding MagicInfo rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConfigData_Magic_Dummy : ScriptableObject
{
    public List<MagicInfo> magicConfigs = new List<MagicInfo>();
}
