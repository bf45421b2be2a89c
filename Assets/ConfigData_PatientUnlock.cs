/*
 * Serializable table linking each patientID to a prior patient ID and a status value for that
 * prior patient.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConfigData_PatientUnlock
{
    public List<PatientUnlockInfo> patientUnlockConfigs = new List<PatientUnlockInfo>();
}

[Serializable]
public class PatientUnlockInfo
{
    public int patientID;
    public int prePatientID;
    public int prePaientStats;
}
