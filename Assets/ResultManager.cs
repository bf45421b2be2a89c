/*
 * Settles a finished magic phase and moves the day on. Init starts InitProcess, which first calls
 * Settlement to award gold and experience based on MagicManager's status, shift the patient's
 * status, record the visit and unlock follow-up patients. It then animates the awards, has the
 * patient react and leave, and ends in OnPhaseQuit, which either ends the day in the night scene
 * or starts the next patient through OpenningManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ResultManager : MonoBehaviour {
    public static ResultManager instance;

    public GameObject resultUI;
    public Text goldAwardText;
    public Text expAwardText;

    public AudioSource bgm;

    int goldGained;
    int expGained;

    private void Awake() {
        instance = this;

        resultUI.SetActive(false);
    }

    public void Init () {
        StartCoroutine(InitProcess());
    }

    public IEnumerator InitProcess() {
        resultUI.SetActive(true);
        goldAwardText.text = string.Empty;
        expAwardText.text = string.Empty;

        // Settlement runs before any display so that the award fields are already filled in.
        Settlement();

        // Gold is shown only when it is non-zero, as after a failed treatment; experience below is
        // always shown.
        if (goldGained != 0) {
            goldAwardText.text = goldGained.ToString();

            goldAwardText.DOFade(0, 0.5f).From();
            goldAwardText.transform.DOMoveY(-30, 1f).From(true);
        }
            expAwardText.text = expGained.ToString();

            expAwardText.DOFade(0, 0.5f).From();
            expAwardText.transform.DOMoveY(-30, 1f).From(true);

        DaytimeManager.instance.RefreshGoldText(goldGained);
        DaytimeManager.instance.RefreshExpBar(expGained);

        yield return new WaitForSeconds(2f);

        // The music was lowered to 0.1 when the magic phase finished.
        bgm.volume = 1f;
        goldAwardText.text = string.Empty;
        expAwardText.text = string.Empty;

        switch (MagicManager.instance.currentMagicStatus) {
            case MagicManager.MagicStatus.Cursed:
                Patient.instance.Speak(Patient.DialogType.Curse, 0f);
                break;

            case MagicManager.MagicStatus.Healded:
                Patient.instance.Speak(Patient.DialogType.Heal, 0f);
                break;

            case MagicManager.MagicStatus.Failed:
                Patient.instance.Speak(Patient.DialogType.Fail, 0f);
                break;
        }

        Player.instance.DisableAllMagic();
        Player.instance.MoveTable(false);
        Player.instance.HidePot(true);
        yield return new WaitForSeconds(2f);

        Patient.instance.HideDialog();
        Patient.instance.Leave();

        yield return new WaitForSeconds(1.5f);

        // The next phase begins 5.5 seconds after the awards appear.
        OnPhaseQuit();
    }

    public void OnPhaseQuit () {
        // Settlement has already decremented the count, so zero here means this was the day's last
        // patient.
        if (GameStatusManager.instance.remainPatientToday == 0) {
            GameManager.Instance.SwitchScene(GameManager.GameScene.Night);
            Destroy(DaytimeManager.instance.gameObject);
        }
        else {
            resultUI.SetActive(false);
            OpenningManager.instance.Init();
        }
    }

    public void Settlement() {
        // Uses this visit's status from MagicManager; each call consumes one patient slot, so it
        // must run once per visit.
        GameStatusManager.instance.remainPatientToday--;

        goldGained = 0;
        expGained = 0;
        PatientInfo p = null;

        switch(MagicManager.instance.currentMagicStatus) {
            case MagicManager.MagicStatus.Cursed:
                // Awards scale with the patient's stats as percentages: curseGold 80 at richness
                // 50 gives 40 gold.
                goldGained = Mathf.RoundToInt (Disease.instance.curseGold * Patient.instance.richness / 100);
                expGained = Mathf.RoundToInt(Disease.instance.curseExp * Patient.instance.magicPower / 100);
                
                print("before status " + Patient.instance.currentStatus);
                // The prefix increment changes the patient's status before the lookup, so the
                // patient is reset to the info for its next status; healing below steps it back by
                // one instead.
                p = ConfigFileManager.instance.GetPatientInfo(Patient.instance.patientId, ++Patient.instance.currentStatus);
                Patient.instance.ResetWithInfo(p);
                print("after status " + Patient.instance.currentStatus);
                break;

            case MagicManager.MagicStatus.Healded:
                goldGained = Mathf.RoundToInt(Disease.instance.healGold * Patient.instance.richness / 100);
                expGained = Mathf.RoundToInt(Disease.instance.healExp * Patient.instance.magicPower / 100);
                
                print("before status " + Patient.instance.currentStatus);
                p = ConfigFileManager.instance.GetPatientInfo(Patient.instance.patientId, --Patient.instance.currentStatus);
                Patient.instance.ResetWithInfo(p);
                print("after status " + Patient.instance.currentStatus);
                break;

            case MagicManager.MagicStatus.Failed:
                // A failure grants only experience and leaves the patient's status unchanged.
                expGained = Mathf.RoundToInt(Disease.instance.failExp * Patient.instance.magicPower / 100);
                break;
        }

        #region 病患记录保存
        // Keeps one record per patient id: an existing entry is overwritten with this visit's
        // disease, resulting status and day, and otherwise a new entry is appended.
        bool foundRecord = false;
        for (int i=0; i<GameStatusManager.instance.patientStatus.Count; i++) {
            if (Patient.instance.patientId == GameStatusManager.instance.patientStatus[i].patientId) {
                foundRecord = true;
                GameStatusManager.instance.patientStatus[i].prvDiseaseId = Disease.instance.diseaseId;
                GameStatusManager.instance.patientStatus[i].prvPostStatus = Patient.instance.currentStatus;
                GameStatusManager.instance.patientStatus[i].appearDay = GameStatusManager.instance.currentDay;
                break;
            }
        }
        if(foundRecord == false) {
            GameStatusManager.PatientStatusInfo info = new GameStatusManager.PatientStatusInfo();
            info.patientId = Patient.instance.patientId;
            info.prvDiseaseId = Disease.instance.diseaseId;
            info.prvPostStatus = Patient.instance.currentStatus;
            info.appearDay = GameStatusManager.instance.currentDay;
            GameStatusManager.instance.patientStatus.Add(info);
        }
        #endregion

        #region 解锁病患
        List<PatientUnlockInfo> configs = ConfigFileManager.instance.patientUnlockConfig.patientUnlockConfigs;
        for (int i=0; i<configs.Count; i++) {
            // A patient unlocks when its prerequisite matches this patient and the status just
            // reached. A prerequisite of -1 means none, and the IndexOf check prevents duplicates.
            if(configs[i].prePatientID != -1 
            && configs[i].prePatientID == Patient.instance.patientId 
            && configs[i].prePaientStats == (int)Patient.instance.currentStatus 
            && GameStatusManager.instance.unlockedPatients.IndexOf(configs[i].patientID) == -1) {
                GameStatusManager.instance.unlockedPatients.Add(configs[i].patientID);
            }
        }
        #endregion
    }
}
