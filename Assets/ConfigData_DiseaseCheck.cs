/*
 * Serializable disease-check table with one flag for each of four tools per diseaseID.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConfigData_DiseaseCheck
{
    public List<DiseaseCheckInfo> diseaseCheckConfigs = new List<DiseaseCheckInfo>();
}


[Serializable]
public class DiseaseCheckInfo
{
    public int diseaseID;
    public bool Tool1;
    public bool Tool2;
    public bool Tool3;
    public bool Tool4;

}
