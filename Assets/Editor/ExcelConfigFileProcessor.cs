/*
 * Converts Excel workbooks into ScriptableObject config assets from editor menu commands. Each
 * menu method passes one ConfigAsset value to SetupConfigAsset, which picks the source .xlsx and
 * target .asset paths and loads or creates the asset. It then empties the asset's list, reads
 * every data row of every worksheet into typed info objects, and saves the asset. SetupAllAsset
 * runs the same conversion for each kind in turn.
 */
using UnityEngine;
using UnityEditor;
using System.IO;
using System;
using System.Data;

public class ExcelConfigFileProcessor : MonoBehaviour
{
    /// <summary>
    /// Each member selects one source workbook, one asset type and one row layout in
    /// SetupConfigAsset. Adding a member means adding a case to each of its switches and a menu
    /// method.
    /// </summary>
    enum ConfigAsset
    {
        PatientConfig,
        PatientUnlockConfig,
        DiseaseConfig,
        DiseaseCheckConfig,
        MagicConfig,
        DialogueConfig,
        LevelupConfig,
    }

    /// <summary>
    /// Project-relative because AssetDatabase loads and creates assets by paths starting with
    /// "Assets/". The trailing slash lets file names be appended directly.
    /// </summary>
    private const string CONFIG_ASSETS_FOLDER = "Assets/GJ16/Resources/Config/";
    /// <summary>
    /// Appended to Application.dataPath, the absolute path of the Assets folder, because
    /// File.Exists and File.Open work on disk paths rather than project paths.
    /// </summary>
    private const string CONFIG_SOURCE_FOLDER = "/Editor/ConfigSources/";
    private const string SPRITE_FOLDER = "Assets/GalleDor/RawResources/General/Entity/";


    /// <summary>
    /// Builds both paths, loads or creates the typed asset, clears its list, fills it row by row
    /// from the workbook, then registers a new asset if needed and saves. The three switches on
    /// asset2Process must stay in step, since the casts later assume the type chosen here.
    /// </summary>
    private static void SetupConfigAsset(ConfigAsset asset2Process)
    {
        // For PatientConfig this becomes dataPath + "/Editor/ConfigSources/Patient.xlsx", and the
        // asset path becomes "Assets/GJ16/Resources/Config/PatientConfig.asset".
        string configFileName = Application.dataPath + CONFIG_SOURCE_FOLDER;
        string configAssetPath = CONFIG_ASSETS_FOLDER;

        switch (asset2Process)
        {
            case ConfigAsset.PatientConfig:
                configFileName += "Patient.xlsx";
                configAssetPath += "PatientConfig.asset";
                break;
            case ConfigAsset.PatientUnlockConfig:
                configFileName += "PatientUnlock.xlsx";
                configAssetPath += "PatientUnlockConfig.asset";
                break;
            case ConfigAsset.DiseaseConfig:
                configFileName += "Disease.xlsx";
                configAssetPath += "DiseaseConfig.asset";
                break;
            case ConfigAsset.DiseaseCheckConfig:
                configFileName += "DiseaseCheck.xlsx";
                configAssetPath += "DiseaseCheckConfig.asset";
                break;
            case ConfigAsset.MagicConfig:
                configFileName += "Magic.xlsx";
                configAssetPath += "MagicConfig.asset";
                break;
            case ConfigAsset.DialogueConfig:
                configFileName += "Dialogue.xlsx";
                configAssetPath += "DialogueConfig.asset";
                break;
            case ConfigAsset.LevelupConfig:
                configFileName += "Levelup.xlsx";
                configAssetPath += "LevelupConfig.asset";
                break;
        }

        // Returns before any asset is loaded or cleared, so an existing asset keeps its old data
        // when its workbook is missing.
        if (!File.Exists(configFileName))
        {
            Debug.LogError("Config source " + configFileName + " not exists!");
            Debug.LogError("Process abort ! " + DateTime.Now);
            return;
        }

        // LoadAssetAtPath returns null when nothing of the requested type exists at the path, and
        // that null is what triggers creating a new instance below.
        ScriptableObject configAsset = null;
        switch (asset2Process)
        {
            case ConfigAsset.PatientConfig:
                configAsset = AssetDatabase.LoadAssetAtPath<ConfigData_Patient_Dummy>(configAssetPath);
                break;
            case ConfigAsset.PatientUnlockConfig:
                configAsset = AssetDatabase.LoadAssetAtPath<ConfigData_PatientUnlock_Dummy>(configAssetPath);
                break;
            case ConfigAsset.DiseaseConfig:
                configAsset = AssetDatabase.LoadAssetAtPath<ConfigData_Disease_Dummy>(configAssetPath);
                break;
            case ConfigAsset.DiseaseCheckConfig:
                configAsset = AssetDatabase.LoadAssetAtPath<ConfigData_DiseaseCheck_Dummy>(configAssetPath);
                break;
            case ConfigAsset.MagicConfig:
                configAsset = AssetDatabase.LoadAssetAtPath<ConfigData_Magic_Dummy>(configAssetPath);
                break;
            case ConfigAsset.DialogueConfig:
                configAsset = AssetDatabase.LoadAssetAtPath<ConfigData_Dialogue_Dummy>(configAssetPath);
                break;
            case ConfigAsset.LevelupConfig:
                configAsset = AssetDatabase.LoadAssetAtPath<ConfigData_Levelup_Dummy>(configAssetPath);
                break;
        }

        // Taken before the next switch replaces the null with a fresh instance. It later decides
        // between CreateAsset and only saving.
        bool bNewAssetNeeded = configAsset == null;

        // An existing asset's list is cleared and refilled in place, so the asset object stays the
        // same one that other objects reference. Otherwise a new instance is created by its type
        // name.
        switch (asset2Process)
        {
            case ConfigAsset.PatientConfig:
                if (configAsset != null)
                {
                    (configAsset as ConfigData_Patient_Dummy).patientConfigs.Clear();
                }
                else
                {
                    configAsset = ScriptableObject.CreateInstance("ConfigData_Patient_Dummy");
                }
                break;
            case ConfigAsset.PatientUnlockConfig:
                if (configAsset != null)
                {
                    (configAsset as ConfigData_PatientUnlock_Dummy).patientUnlockConfigs.Clear();
                }
                else
                {
                    configAsset = ScriptableObject.CreateInstance("ConfigData_PatientUnlock_Dummy");
                }
                break;
            case ConfigAsset.DiseaseConfig:
                if (configAsset != null)
                {
                    (configAsset as ConfigData_Disease_Dummy).diseaseConfigs.Clear();
                }
                else
                {
                    configAsset = ScriptableObject.CreateInstance("ConfigData_Disease_Dummy");
                }
                break;
            case ConfigAsset.DiseaseCheckConfig:
                if (configAsset != null)
                {
                    (configAsset as ConfigData_DiseaseCheck_Dummy).diseaseCheckConfigs.Clear();
                }
                else
                {
                    configAsset = ScriptableObject.CreateInstance("ConfigData_DiseaseCheck_Dummy");
                }
                break;
            case ConfigAsset.MagicConfig:
                if (configAsset != null)
                {
                    (configAsset as ConfigData_Magic_Dummy).magicConfigs.Clear();
                }
                else
                {
                    configAsset = ScriptableObject.CreateInstance("ConfigData_Magic_Dummy");
                }
                break;
            case ConfigAsset.DialogueConfig:
                if (configAsset != null)
                {
                    (configAsset as ConfigData_Dialogue_Dummy).dialogueConfigs.Clear();
                }
                else
                {
                    configAsset = ScriptableObject.CreateInstance("ConfigData_Dialogue_Dummy");
                }
                break;
            case ConfigAsset.LevelupConfig:
                if (configAsset != null)
                {
                    (configAsset as ConfigData_Levelup_Dummy).levelupConfigs.Clear();
                }
                else
                {
                    configAsset = ScriptableObject.CreateInstance("ConfigData_Levelup_Dummy");
                }
                break;
        }

        using FileStream stream = File.Open(configFileName, FileMode.Open, FileAccess.Read);

        // Reading from excel
        Excel.IExcelDataReader excelReader = Excel.ExcelReaderFactory.CreateOpenXmlReader(stream);

        // NextResult moves to the next worksheet, so every sheet in the workbook is read, and all
        // sheets append to the same list.
        do
        {
            // Counts rows of the current sheet. It is reset for each sheet, so the first row of
            // every sheet is skipped as a header.
            int line = 0;
            while (excelReader.Read())
            {
                if (line == 0)
                {
                    line++;
                    continue;
                }
                else
                {
                    // An empty first cell ends reading of this sheet. Any later rows in the same
                    // sheet are ignored even if they hold data.
                    if (excelReader.IsDBNull(0))
                        break;

                    // Columns are read by fixed index in the order the cases list them, so
                    // reordering sheet columns changes which field receives which value.
                    switch (asset2Process)
                    {
                        case ConfigAsset.PatientConfig:
                            {
                                PatientInfo info = new PatientInfo();
                                info.patientId = excelReader.GetInt16(0);
                                // The cell's number is compared with each status value. A number
                                // matching none leaves patientStatus as the new PatientInfo set
                                // it.
                                switch (excelReader.GetInt16(1))
                                {
                                    case (int)Patient.PatientStatus.TotallyCured:
                                        info.patientStatus = Patient.PatientStatus.TotallyCured;
                                        break;
                                    case (int)Patient.PatientStatus.FeelBetter:
                                        info.patientStatus = Patient.PatientStatus.FeelBetter;
                                        break;
                                    case (int)Patient.PatientStatus.Uncomfortable:
                                        info.patientStatus = Patient.PatientStatus.Uncomfortable;
                                        break;
                                    case (int)Patient.PatientStatus.FeelBad:
                                        info.patientStatus = Patient.PatientStatus.FeelBad;
                                        break;
                                    case (int)Patient.PatientStatus.Die:
                                        info.patientStatus = Patient.PatientStatus.Die;
                                        break;
                                }
                                // Columns 2 to 12 hold the name, then seven numbers, then the
                                // image name and the two animation names.
                                info.patientName = excelReader.GetString(2);
                                info.comeWeight = excelReader.GetInt16(3);
                                info.richness = excelReader.GetInt16(4);
                                info.magicPower = excelReader.GetInt16(5);
                                info.dialogStartID = excelReader.GetInt16(6);
                                info.dialogFinishID_Heal = excelReader.GetInt16(7);
                                info.dialogFinishID_Curse = excelReader.GetInt16(8);
                                info.dialogFinishID_Fail = excelReader.GetInt16(9);
                                info.imageName = excelReader.GetString(10);
                                info.animHealName = excelReader.GetString(11);
                                info.animCurseName = excelReader.GetString(12);

                                (configAsset as ConfigData_Patient_Dummy).patientConfigs.Add(info);
                            }
                            break;
                        case ConfigAsset.PatientUnlockConfig:
                            {
                                PatientUnlockInfo info = new PatientUnlockInfo();
                                info.patientID = excelReader.GetInt16(0);
                                info.prePatientID = excelReader.GetInt16(1);
                                info.prePaientStats = excelReader.GetInt16(2);

                                (configAsset as ConfigData_PatientUnlock_Dummy).patientUnlockConfigs.Add(info);
                            }
                            break;
                        case ConfigAsset.DiseaseConfig:
                            {
                                DiseaseInfo info = new DiseaseInfo();
                                info.diseaseID = excelReader.GetInt16(0);
                                info.diseaseName = excelReader.GetString(1);
                                info.patientStats = excelReader.GetInt16(2);
                                info.group = excelReader.GetInt16(3);
                                // Columns 4 to 15 give down and up bounds for heal, then curse,
                                // for x, then y, then z, in that order.
                                info.xHeal_Down = excelReader.GetInt16(4);
                                info.xHeal_Up = excelReader.GetInt16(5);
                                info.xCurse_Down = excelReader.GetInt16(6);
                                info.xCurse_Up = excelReader.GetInt16(7);
                                info.yHeal_Down = excelReader.GetInt16(8);
                                info.yHeal_Up = excelReader.GetInt16(9);
                                info.yCurse_Down = excelReader.GetInt16(10);
                                info.yCurse_Up = excelReader.GetInt16(11);
                                info.zHeal_Down = excelReader.GetInt16(12);
                                info.zHeal_Up = excelReader.GetInt16(13);
                                info.zCurse_Down = excelReader.GetInt16(14);
                                info.zCurse_Up = excelReader.GetInt16(15);
                                info.dialogueID = excelReader.GetInt16(16);
                                info.healGold = excelReader.GetInt16(17);
                                info.curseGold = excelReader.GetInt16(18);
                                info.healExp = excelReader.GetInt16(19);
                                info.curseExp = excelReader.GetInt16(20);
                                info.failExp = excelReader.GetInt16(21);

                                (configAsset as ConfigData_Disease_Dummy).diseaseConfigs.Add(info);
                            }
                            break;
                        case ConfigAsset.DiseaseCheckConfig:
                            {
                                DiseaseCheckInfo info = new DiseaseCheckInfo();
                                info.diseaseID = excelReader.GetInt16(0);
                                // Only a cell value of exactly 1 gives true; any other number
                                // gives false.
                                info.Tool1 = excelReader.GetInt16(1) == 1;
                                info.Tool2 = excelReader.GetInt16(2) == 1;
                                info.Tool3 = excelReader.GetInt16(3) == 1;
                                info.Tool4 = excelReader.GetInt16(4) == 1;

                                (configAsset as ConfigData_DiseaseCheck_Dummy).diseaseCheckConfigs.Add(info);
                            }
                            break;
                        case ConfigAsset.MagicConfig:
                            {
                                MagicInfo info = new MagicInfo();
                                info.magicID = excelReader.GetInt16(0);
                                info.magicName = excelReader.GetString(1);
                                info.unlockLevel = excelReader.GetInt16(2);
                                info.xChange = excelReader.GetInt16(3);
                                info.yChange = excelReader.GetInt16(4);
                                info.zChange = excelReader.GetInt16(5);
                                info.decription = excelReader.GetString(6);

                                (configAsset as ConfigData_Magic_Dummy).magicConfigs.Add(info);
                            }
                            break;
                        case ConfigAsset.DialogueConfig:
                            {
                                DialogueInfo info = new DialogueInfo();
                                info.dialogueID = excelReader.GetInt16(0);
                                info.dialogue = excelReader.GetString(1);
                                (configAsset as ConfigData_Dialogue_Dummy).dialogueConfigs.Add(info);
                            }
                            break;
                        case ConfigAsset.LevelupConfig:
                            {
                                LevelupInfo info = new LevelupInfo();
                                info.level = excelReader.GetInt16(0);
                                info.needEXP = excelReader.GetInt16(1);
                                (configAsset as ConfigData_Levelup_Dummy).levelupConfigs.Add(info);
                            }
                            break;
                    }
                    // Incremented only after a record has been added, so line minus one equals the
                    // number of records read from this sheet.
                    line++;
                }
            }
            Debug.Log("Process done successfully!");

            // Logged once per sheet. A header plus 5 data rows leaves line at 6, so this reports 5
            // records.
            Debug.Log("Config asset " + configAssetPath + " created with " + (line - 1) + " records!");
        } while (excelReader.NextResult());


        // The stream is closed once all sheets are read, before the asset is written.
        stream.Close();

        // Only a newly created instance needs to be registered at the path. An existing asset is
        // already part of the project.
        if (bNewAssetNeeded)
            AssetDatabase.CreateAsset(configAsset, configAssetPath);
        // Marks the asset as changed so that SaveAssets also writes the refilled lists of an asset
        // that already existed.
        EditorUtility.SetDirty(configAsset);

        AssetDatabase.SaveAssets();
    }

    /// <summary>
    /// Each of these menu entries runs the conversion for a single workbook.
    /// </summary>
    [MenuItem("GJ16/Setup Patient Config Excel -> Asset")]
    public static void SetupPatientConfigAsset()
    {
        SetupConfigAsset(ConfigAsset.PatientConfig);
    }
    [MenuItem("GJ16/Setup PatientUnlock Config Excel -> Asset")]
    public static void SetupPatientUnlockConfigAsset()
    {
        SetupConfigAsset(ConfigAsset.PatientUnlockConfig);
    }
    [MenuItem("GJ16/Setup Disease Config Excel -> Asset")]
    public static void SetupDiseaseConfigAsset()
    {
        SetupConfigAsset(ConfigAsset.DiseaseConfig);
    }
    [MenuItem("GJ16/Setup DiseaseCheck Config Excel -> Asset")]
    public static void SetupDiseaseCheckConfigAsset()
    {
        SetupConfigAsset(ConfigAsset.DiseaseCheckConfig);
    }
    [MenuItem("GJ16/Setup Magic Config Excel -> Asset")]
    public static void SetupMagicConfigAsset()
    {
        SetupConfigAsset(ConfigAsset.MagicConfig);
    }
    [MenuItem("GJ16/Setup DialogueText Config Excel -> Asset")]
    public static void SetupDialogueConfigAsset()
    {
        SetupConfigAsset(ConfigAsset.DialogueConfig);
    }
    [MenuItem("GJ16/Setup LevelUp Config Excel -> Asset")]
	public static void SetupLevelupConfigAsset()
	{
		SetupConfigAsset(ConfigAsset.LevelupConfig);
	}
    /// <summary>
    /// Runs all seven conversions in enum order. Each call is independent, so a missing workbook
    /// aborts only its own step.
    /// </summary>
    [MenuItem("GJ16/Setup ALL")]
    public static void SetupAllAsset()
    {
        SetupConfigAsset(ConfigAsset.PatientConfig);
        SetupConfigAsset(ConfigAsset.PatientUnlockConfig);
        SetupConfigAsset(ConfigAsset.DiseaseConfig);
        SetupConfigAsset(ConfigAsset.DiseaseCheckConfig);
        SetupConfigAsset(ConfigAsset.MagicConfig);
        SetupConfigAsset(ConfigAsset.DialogueConfig);
        SetupConfigAsset(ConfigAsset.LevelupConfig);
    }
}
