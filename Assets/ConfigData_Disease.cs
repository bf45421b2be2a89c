/*
 * Serializable disease table in which each DiseaseInfo row gives a disease's heal and curse bounds
 * on x, y and z, its dialogue ID, and its gold and experience rewards.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConfigData_Disease
{
    public List<DiseaseInfo> diseaseConfigs = new List<DiseaseInfo>();
}

[Serializable]
public class DiseaseInfo
{
    public int diseaseID;
    public string diseaseName;
    /// <summary>
    /// MagicDiseaseButton subtracts 2 from this to index CheckManager.diseaseColor, so values below
    /// 2 fall outside that array.
    /// </summary>
    public int patientStats;
    public int group;

    public int xHeal_Down;
    public int xHeal_Up;
    public int xCurse_Down;
    public int xCurse_Up;

    public int yHeal_Down;
    public int yHeal_Up;
    public int yCurse_Down;
    public int yCurse_Up;

    public int zHeal_Down;
    public int zHeal_Up;
    public int zCurse_Down;
    public int zCurse_Up;

    public int dialogueID;

    public int healGold;
    public int curseGold;
    public int healExp;
    public int curseExp;
    public int failExp;
}
