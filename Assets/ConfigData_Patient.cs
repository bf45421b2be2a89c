/*
 * Serializable patient table in which each PatientInfo row gives a patient's status, name,
 * comeWeight, richness and magic power, its start and heal, curse and fail dialogue IDs, and its
 * image and animation names.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConfigData_Patient
{
    public List<PatientInfo> patientConfigs = new List<PatientInfo>();
}

[Serializable]
public class PatientInfo
{
    public int patientId;
    public Patient.PatientStatus patientStatus;
    public string patientName;
    public int comeWeight;
    public int richness;
    public int magicPower;
    public int dialogStartID;
    public int dialogFinishID_Heal;
    public int dialogFinishID_Curse;
    public int dialogFinishID_Fail;
    public string imageName;
    public string animHealName;
    public string animCurseName;
}
