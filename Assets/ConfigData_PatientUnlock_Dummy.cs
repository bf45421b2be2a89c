/*
 * ScriptableObject asset form of the patient-unlock table, holding PatientUnlockInfo rows.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class ConfigData_PatientUnlock_Dummy : ScriptableObject
{
    public List<PatientUnlockInfo> patientUnlockConfigs = new List<PatientUnlockInfo>();
}
