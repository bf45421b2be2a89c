/*
 * ScriptableObject asset form of the patient table, holding PatientInfo rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConfigData_Patient_Dummy : ScriptableObject
{
    public List<PatientInfo> patientConfigs = new List<PatientInfo>();
}
