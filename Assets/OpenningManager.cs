/*
 * Starts each patient visit. Init shows the remaining patient count and the level, spawns the next
 * patient, and allows skipping to the check phase only after 3.5 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class OpenningManager : MonoBehaviour {
    public static OpenningManager instance;

    public GameObject openningUI;
    public Text remainPatientsText;
    public Text currentLvText;

    bool isReady2Skip;

    private void Awake() {
        instance = this;

        isReady2Skip = false;

        openningUI.SetActive (false);
    }

    public void Init () {
        openningUI.SetActive(true);

        remainPatientsText.text = GameStatusManager.instance.remainPatientToday.ToString();
        currentLvText.text = GameStatusManager.instance.currentLv.ToString();

        StartCoroutine(PatientSpawner.instance.SpawnNewPatient ());

        // Invoke calls the method by name, so renaming EnableSkipButton silently breaks the delay;
        // until it fires, skip presses are ignored.
        Invoke("EnableSkipButton", 3.5f);
    }

    public void OnSkipButtonPressed () {
        if(isReady2Skip == true) {
            openningUI.SetActive(false);
            Patient.instance.HideDialog();
            CheckManager.instance.Init();
        }
    }

    void EnableSkipButton() {
        isReady2Skip = true;
    }
}
