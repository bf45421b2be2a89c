/*
 * ScriptableObject asset form of the disease table, holding DiseaseInfo rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConfigData_Disease_Dummy : ScriptableObject
{
    public List<DiseaseInfo> diseaseConfigs = new List<DiseaseInfo>();
}
