/*
 * Serializable level table in which each row pairs a level with its needEXP value.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConfigData_Levelup
{
    public List<LevelupInfo> levelupConfigs = new List<LevelupInfo>();
}

[Serializable]
public class LevelupInfo
{
    public int level;
    public int needEXP;
}
