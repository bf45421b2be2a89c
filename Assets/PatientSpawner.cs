/*
 * Picks and sets up the next visiting patient. RandomPatient first draws a patient ID by weight
 * from the unlocked patients that have not appeared today and whose last outcome was not death or
 * full cure. It then fixes the status from that patient's history, or by a second weighted draw
 * over its status rows. It loads the matching patient row into Patient, picks a disease for that
 * status (staying in the previous disease's group when that group is non-zero) and copies the
 * disease data into Disease.instance. If nobody qualifies, the day's patient count is set to zero
 * and ResultManager ends the phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PatientSpawner : MonoBehaviour
{
    public static PatientSpawner instance;

    //each day's patient
    public ConfigData_Patient patientConfig;
    public ConfigData_Disease diseaseConfig;

    void Awake()
    {
        instance = this;
        patientConfig = ConfigFileManager.instance.patientConfig;
        diseaseConfig = ConfigFileManager.instance.diseaseConfig;
    }

    public IEnumerator SpawnNewPatient()
    {
        RandomPatient();
        // One frame passes between resetting the patient and starting its entrance.
        yield return null;
        Patient.instance.ComeOut();
        yield return null;
    }

    void RandomPatient()
    {
        {
            //choose one of the unlocked patient                 
            List<int> candidatePatientIdList = new List<int>();
            List<int> candidateRangeList = new List<int>();

            List<int> unlockedPatientIdList = GameStatusManager.instance.unlockedPatients;
            int totalRange = 0;
            for (int i = 0; i < patientConfig.patientConfigs.Count; i++)
            {
                //if this patient never shows up, skip it.
                if (patientConfig.patientConfigs[i].comeWeight == 0)
                    continue;
                if (unlockedPatientIdList.IndexOf(patientConfig.patientConfigs[i].patientId) == -1)
                    continue;

                //if this patient has appeared, skip it
                GameStatusManager.PatientStatusInfo prvPatientStat = GameStatusManager.instance.GetPatientStatusInfo(patientConfig.patientConfigs[i].patientId);
                if ( prvPatientStat != null )
                {
                    if (prvPatientStat.appearDay == GameStatusManager.instance.currentDay)         //If the user has just examined it (or get fail), then skip it
                        continue;
                    // Patients whose last recorded outcome was Die (5) or TotallyCured (1) are
                    // never drawn again.
                    if (prvPatientStat.prvPostStatus == Patient.PatientStatus.Die || prvPatientStat.prvPostStatus == Patient.PatientStatus.TotallyCured)
                    {
                        print("Skipped for prv status 1/5");
                        continue;
                    }
                }

                int tempPatientId = patientConfig.patientConfigs[i].patientId;
                // The outer loop runs over rows, and a patient can have one row per status; this
                // check adds each ID once, with its weight summed over all its non-zero rows.
                if (candidatePatientIdList.IndexOf(tempPatientId) == -1)          //append a new ID
                {
                    candidatePatientIdList.Add(tempPatientId);

                    //search for weights
                    for (int j = 0; j < patientConfig.patientConfigs.Count; j++)
                    {
                        if (patientConfig.patientConfigs[j].patientId == tempPatientId && patientConfig.patientConfigs[j].comeWeight != 0)
                        {
                            totalRange += patientConfig.patientConfigs[j].comeWeight;
                        }
                    }
                    // candidateRangeList holds running totals: patient A with weights 2 and 3,
                    // then patient B with 4, gives [5, 9] and a totalRange of 9.
                    candidateRangeList.Add(totalRange);
                }
            }

            if (candidatePatientIdList.Count == 0)
            {
                print("no available patient anymore!!!!");
                // Setting remainPatientToday to 0 before OnPhaseQuit ends the day's patients;
                // Patient and Disease keep their previous data because the method returns here.
                GameStatusManager.instance.remainPatientToday = 0;
                ResultManager.instance.OnPhaseQuit();
                return;
            }

             
            // Random.Range with int arguments excludes the upper bound, so chosenNumber is 0..8 in
            // that example; the first total it is below wins, so 0 to 4 picks A and 5 to 8 picks
            // B.
            int chosenNumber = UnityEngine.Random.Range(0, totalRange);
            int finalIdIdx = 0;
            for (int i = 0; i < candidatePatientIdList.Count; i++)
            {
                if (chosenNumber < candidateRangeList[i])
                {
                    finalIdIdx = i;
                    break;
                }
            }
            int finalPatientId = candidatePatientIdList[finalIdIdx];

            //--------------------
            //do the same thing for patient's Stat
            int finalStat = 0;

            //if previous status exist, then init it with prev status
            GameStatusManager.PatientStatusInfo prvStat = null;
            prvStat = GameStatusManager.instance.GetPatientStatusInfo(finalPatientId);
            if ( prvStat != null )
            {
                // A returning patient keeps the status it left with instead of being drawn again.
                finalStat = (int)prvStat.prvPostStatus;
            }
            else
            {
                List<int> candidatePatientStatList = new List<int>();
                List<int> candidatePatientStatRangeList = new List<int>();
                totalRange = 0;
                //first, decide patient's Stat
                for (int i = 0; i < patientConfig.patientConfigs.Count; i++)
                {
                    PatientInfo thisPatientConfig = patientConfig.patientConfigs[i];

                    //if this patient never shows up, skip it.
                    if (thisPatientConfig.patientId != finalPatientId || thisPatientConfig.comeWeight == 0)
                        continue;

                    candidatePatientStatList.Add((int)thisPatientConfig.patientStatus);
                    totalRange += thisPatientConfig.comeWeight;
                    candidatePatientStatRangeList.Add(totalRange);
                }

                // The same running-total draw, now over this patient's status rows weighted by
                // their comeWeight.
                chosenNumber = UnityEngine.Random.Range(0, totalRange);
                for (int i = 0; i < candidatePatientStatRangeList.Count; i++)
                {
                    if (chosenNumber < candidatePatientStatRangeList[i])
                    {
                        finalStat = candidatePatientStatList[i];
                        break;
                    }
                }
            }


            //init the patient for its info
            for (int i = 0; i < patientConfig.patientConfigs.Count; i++)
            {
                // Every row matching both ID and status is applied, so with duplicates the last
                // one in the table wins.
                if (patientConfig.patientConfigs[i].patientId == finalPatientId && (int)patientConfig.patientConfigs[i].patientStatus == finalStat)
                {
                    PatientInfo thePatientInfo = patientConfig.patientConfigs[i];

                    //init the patient (sprite / dialog / info)
                    Patient.instance.ResetWithInfo(thePatientInfo);
                }
            }

            int finalDiseaseID = 0;
            GameStatusManager.PatientStatusInfo prvDiseaseInfo = GameStatusManager.instance.GetPatientStatusInfo(finalPatientId);
            if (prvDiseaseInfo != null)
            {
                // prvStat and prvDiseaseInfo come from the same lookup for finalPatientId, so both
                // refer to the same record here.
                int prvDiseaseId = prvStat.prvDiseaseId;
                // For a returning patient whose previous disease has a non-zero group, the first
                // disease in that group for the new status is taken; finalDiseaseID stays 0 if
                // none exists, which falls through to the random pick.
                if (ConfigFileManager.instance.GetDiseaseInfo(prvDiseaseId).group != 0) //not bacteria
                {

                    List<DiseaseInfo> candidateDiseaseInfo = ConfigFileManager.instance.diseaseConfig.diseaseConfigs;
                    for (int i = 0; i < candidateDiseaseInfo.Count; i++)
                    {
                        if (candidateDiseaseInfo[i].group == ConfigFileManager.instance.GetDiseaseInfo(prvDiseaseId).group
                            && candidateDiseaseInfo[i].patientStats == finalStat)
                        {
                            finalDiseaseID = candidateDiseaseInfo[i].diseaseID;
                            break;
                        }

                    }
                }

            }

            //for Disease
            //init the Disease for its info
            if (finalDiseaseID == 0)
            {
                List<int> candidateDiseaseIdList = new List<int>();
                for (int i = 0; i < diseaseConfig.diseaseConfigs.Count; i++)
                {
                    if (diseaseConfig.diseaseConfigs[i].patientStats == finalStat)
                    {
                        candidateDiseaseIdList.Add(diseaseConfig.diseaseConfigs[i].diseaseID);
                    }
                }
                // Uniform pick among the diseases for this status; there must be at least one
                // disease for each status that can be drawn, because an empty list makes the index
                // lookup throw.
                int randomIdx = UnityEngine.Random.Range(0, candidateDiseaseIdList.Count);
                finalDiseaseID = candidateDiseaseIdList[randomIdx];
            }

         
                DiseaseInfo theDisease = ConfigFileManager.instance.GetDiseaseInfo(finalDiseaseID);
                Disease disease = Disease.instance;
                // Disease.instance is overwritten field by field, so it must exist before a
                // patient is spawned.
                disease.diseaseId = theDisease.diseaseID;
                disease.diseaseName = theDisease.diseaseName;
                disease.patientStatus = theDisease.patientStats;
                disease.group = theDisease.group;
                disease.healGold = theDisease.healGold;
                disease.healExp = theDisease.healExp;
                disease.curseGold = theDisease.curseGold;
                disease.curseExp = theDisease.curseExp;
                disease.failExp = theDisease.failExp;

                // Index 0 of each heal and curse pair takes the _Down value, and index 1 takes the
                // _Up value.
                disease.healX[0] = theDisease.xHeal_Down;
                disease.healX[1] = theDisease.xHeal_Up;

                disease.healY[0] = theDisease.yHeal_Down;
                disease.healY[1] = theDisease.yHeal_Up;

                disease.healZ[0] = theDisease.zHeal_Down;
                disease.healZ[1] = theDisease.zHeal_Up;

                disease.curseX[0] = theDisease.xCurse_Down;
                disease.curseX[1] = theDisease.xCurse_Up;

                disease.curseY[0] = theDisease.yCurse_Down;
                disease.curseY[1] = theDisease.yCurse_Up;

                disease.curseZ[0] = theDisease.zCurse_Down;
                disease.curseZ[1] = theDisease.zCurse_Up;
       }
    }
}
