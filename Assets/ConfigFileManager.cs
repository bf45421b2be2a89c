/*
 * Holds every config table in one singleton and answers ID lookups on them. Other managers copy
 * these tables in their own Awake, so this Awake has to run first. When dummyFill is set, each
 * table is replaced by a new wrapper whose list comes from an asset under Resources/Config;
 * otherwise the tables assigned in the inspector are used. Every Get method scans its list in
 * order and returns the first row whose key matches, or null when none does.
 */
using UnityEngine;

public class ConfigFileManager : MonoBehaviour
{
    public static ConfigFileManager instance;

    public bool dummyFill = false;

    public ConfigData_Dialogue dialogConfig;        
    public ConfigData_Disease diseaseConfig;
    public ConfigData_DiseaseCheck diseaseCheckConfig;
    public ConfigData_Magic magicConfig;
    public ConfigData_Patient patientConfig;
    public ConfigData_PatientUnlock patientUnlockConfig;
    public ConfigData_Levelup levelUpConfig;

    void Awake()
    {
        instance = this;

        // Resources.Load returns null when an asset is missing at its path or is not of the
        // requested type, and the field access that follows then throws.
        if ( dummyFill)
        {
            dialogConfig = new ConfigData_Dialogue();
            dialogConfig.dialogueConfigs = Resources.Load<ConfigData_Dialogue_Dummy>("Config/DialogueConfig").dialogueConfigs;

            diseaseConfig = new ConfigData_Disease();
            diseaseConfig.diseaseConfigs = Resources.Load<ConfigData_Disease_Dummy>("Config/DiseaseConfig").diseaseConfigs;

            diseaseCheckConfig = new ConfigData_DiseaseCheck();
            diseaseCheckConfig.diseaseCheckConfigs = Resources.Load<ConfigData_DiseaseCheck_Dummy>("Config/DiseaseCheckConfig").diseaseCheckConfigs;

            magicConfig = new ConfigData_Magic();
            magicConfig.magicConfigs = Resources.Load<ConfigData_Magic_Dummy>("Config/MagicConfig").magicConfigs;

            patientConfig = new ConfigData_Patient();
            patientConfig.patientConfigs = Resources.Load<ConfigData_Patient_Dummy>("Config/PatientConfig").patientConfigs;

            patientUnlockConfig = new ConfigData_PatientUnlock();
            patientUnlockConfig.patientUnlockConfigs = Resources.Load<ConfigData_PatientUnlock_Dummy>("Config/PatientUnlockConfig").patientUnlockConfigs;

            levelUpConfig = new ConfigData_Levelup();
            levelUpConfig.levelupConfigs = Resources.Load<ConfigData_Levelup_Dummy>("Config/LevelupConfig").levelupConfigs;
        }
    }

    /// <summary>
    /// Linear search, so the cost grows with table size, and duplicate IDs resolve to the earliest
    /// row.
    /// </summary>
    public DialogueInfo GetDialogueInfo(int dialogueID)
    {
        for (int i = 0; i < dialogConfig.dialogueConfigs.Count; i++)
        {
            if (dialogConfig.dialogueConfigs[i].dialogueID == dialogueID)
            {
                return dialogConfig.dialogueConfigs[i];
            }
        }
        return null;
    }

    public DiseaseCheckInfo GetDiseaseCheckInfo(int diseaseID)
    {
        // CheckManager uses the result without a null check, so every diseaseID it passes must
        // have a row here.
        for (int i = 0; i < diseaseCheckConfig.diseaseCheckConfigs.Count; i++)
        {
            if (diseaseCheckConfig.diseaseCheckConfigs[i].diseaseID == diseaseID)
            {
                return diseaseCheckConfig.diseaseCheckConfigs[i];
            }
        }
        return null;
    }


    /// <summary>
    /// Callers read fields straight off the result, so an unknown diseaseId ends in a
    /// NullReferenceException rather than a missing name.
    /// </summary>
    public DiseaseInfo GetDiseaseInfo(int diseaseId)
    {
        for (int i = 0; i < diseaseConfig.diseaseConfigs.Count; i++)
        {
            if (diseaseConfig.diseaseConfigs[i].diseaseID == diseaseId)
            {
                return diseaseConfig.diseaseConfigs[i];
            }
        }
        return null;
    }


    public MagicInfo GetMagicInfo(int magicID)
    {
        for (int i = 0; i < magicConfig.magicConfigs.Count; i++)
        {
            if (magicConfig.magicConfigs[i].magicID == magicID)
            {
                return magicConfig.magicConfigs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches on ID alone, so for a patient with several status rows it returns whichever of them
    /// comes first in the table.
    /// </summary>
    public PatientInfo GetPatientInfo(int patientId)
    {
        for (int i = 0; i < patientConfig.patientConfigs.Count; i++)
        {
            if (patientConfig.patientConfigs[i].patientId == patientId)
            {
                return patientConfig.patientConfigs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches ID and status together, returning the first row for that patient in that state.
    /// </summary>
    public PatientInfo GetPatientInfo(int patientId, Patient.PatientStatus status)
    {
        for (int i = 0; i < patientConfig.patientConfigs.Count; i++)
        {
            if (patientConfig.patientConfigs[i].patientId == patientId && patientConfig.patientConfigs[i].patientStatus == status)
            {
                return patientConfig.patientConfigs[i];
            }
        }
        return null;
    }

    public PatientUnlockInfo GetPatientUnlockInfo(int patientID)
    {
        for (int i = 0; i < patientUnlockConfig.patientUnlockConfigs.Count; i++)
        {
            if (patientUnlockConfig.patientUnlockConfigs[i].patientID == patientID)
            {
                return patientUnlockConfig.patientUnlockConfigs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// DaytimeManager calls this for the current level and again after a level-up, so the table
    /// needs a row for each level a player can reach.
    /// </summary>
    public LevelupInfo GetLevelupInfo(int level)
    {
        for (int i = 0; i < levelUpConfig.levelupConfigs.Count; i++)
        {
            if (levelUpConfig.levelupConfigs[i].level == level)
            {
                return levelUpConfig.levelupConfigs[i];
            }
        }
        return null;
    }
}
