/*
 * Singleton store of run-wide player state: HP, level, EXP, day, gold, patients remaining today,
 * unlocked patient IDs and per-patient history. GameManager.Start calls Init to seed it from the
 * unlock table and GameManager constants.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameStatusManager : MonoBehaviour
{
    public static GameStatusManager instance;

    public ConfigData_PatientUnlock unlockConfig;

    //This only includes the data which we need them 7 days
    //These are the values which we want them to be persistant
    public float currentHp;
    public int currentLv = 1;
    public int currentExp;

    public int currentDay = 1;

    public int remainPatientToday;
    public int currentGold;

    //A list of unlocked patients
    public List<int> unlockedPatients = new List<int>();

    public List<PatientStatusInfo> patientStatus = new List<PatientStatusInfo>();

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {

        unlockConfig = ConfigFileManager.instance.patientUnlockConfig;

        for (int i = 0; i < unlockConfig.patientUnlockConfigs.Count; i++)
        {
            // A prePaientStats of -1 marks a patient unlocked from the start; the list is appended
            // to, not cleared, so a second Init adds duplicates.
            if (unlockConfig.patientUnlockConfigs[i].prePaientStats == -1)
            {
                unlockedPatients.Add(unlockConfig.patientUnlockConfigs[i].patientID);
            }
        }
       
        currentHp = GameManager.MAX_HP;

        currentGold = GameManager.INIT_GOLD;

        currentExp = 0;

        remainPatientToday = GameManager.PATIENTS_PER_DAY;
    }

    [System.Serializable]
    public class PatientStatusInfo
    {
        public int patientId;
        public int prvDiseaseId;
        public Patient.PatientStatus prvPostStatus;
        public int appearDay;
    }

    /// <summary>
    /// Returns the first record for the patient or null; PatientSpawner treats null as a patient
    /// never seen before.
    /// </summary>
    public PatientStatusInfo GetPatientStatusInfo(int patientId)
    {
        for (int i = 0; i < patientStatus.Count; i++)
        {
            if (patientStatus[i].patientId == patientId)
            {
                return patientStatus[i];
            }
        }
        return null;
    }

}
