/*
 * Serializable magic table in which each row gives a magic's name, unlock level, x, y and z change
 * amounts, and description.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConfigData_Magic
{
    public List<MagicInfo> magicConfigs = new List<MagicInfo>();
}

[Serializable]
public class MagicInfo
{
    public int magicID;
    public string magicName;
    public int unlockLevel;
    public int xChange;
    public int yChange;
    public int zChange;
    public string decription;
}
