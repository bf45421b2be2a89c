/*
 * ScriptableObject asset form of the disease-check table, holding DiseaseCheckInfo rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConfigData_DiseaseCheck_Dummy : ScriptableObject
{
    public List<DiseaseCheckInfo> diseaseCheckConfigs = new List<DiseaseCheckInfo>();
}
