/*
 * ScriptableObject asset form of the level table, holding LevelupInfo rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConfigData_Levelup_Dummy : ScriptableObject
{
    public List<LevelupInfo> levelupConfigs = new List<LevelupInfo>();
}
