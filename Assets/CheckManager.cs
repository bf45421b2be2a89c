/*
 * Runs the diagnosis step. Each of the first two tool presses costs HP, reads the current
 * disease's yes/no result for that tool, and narrows the disease list to those that give the same
 * result. The first press filters every disease-check row into listFor2ndCheck, and the second
 * filters only that list into finalList and enables the skip button. Matching names are drawn as
 * coloured text rows under listHolder. OnPhaseQuit gives finalList to MagicManager and hides the
 * check UI, and Init resets the count, rows and tool icons for the next round.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

public class CheckManager : MonoBehaviour
{
    public static CheckManager instance;

    public Color[] diseaseColor;

    public CheckToolButton[] checkToolButtons;
    public Text diseaseListItemPrefab;
    public Image skipButton;
    public Transform listHolder;
    public Transform leftFrame;
    public Transform rightFrame;
    public Image usedTool1;
    public Image usedTool2;
    public Sprite[] usedToolImageList;

    public int hpReducePerChec = 5;

    public ConfigData_DiseaseCheck diseaseCheckConfig;
    public ConfigData_Disease diseaseConfig;

    public int frameFadeDistance = 300;
    public float frameFadeDuration = 0.5f;

    public GameObject checkUI;

    private int checkCount = 0;     //when ==1, it is 1st times, so check thd dialog, when >= 3, stop checking

    private bool firstToolResult;
    private bool secondToolResult;

    private List<int> listFor2ndCheck = new List<int>();
    private List<int> finalList = new List<int>();      //this should eventually deliver to magicManger

    void Awake()
    {
        instance = this;

        // Reads the shared configs from ConfigFileManager, so its Awake must already have run and
        // set instance.
        diseaseCheckConfig = ConfigFileManager.instance.diseaseCheckConfig;
        diseaseConfig = ConfigFileManager.instance.diseaseConfig;

        checkUI.SetActive(false);
        usedTool1.enabled = false;
        usedTool2.enabled = false;
    }

    /// <summary>
    /// Resets state for a new patient; listFor2ndCheck and finalList are cleared later, when the
    /// first and second presses run.
    /// </summary>
    public void Init()
    {
        //Reset to zero   
        checkCount = 0;

        ClearList();

        //Init all tools
        for (int i = 0; i < checkToolButtons.Length; i++)
        {
            checkToolButtons[i].Init();
        }
        //Init used boxes
        usedTool1.enabled = false;
        usedTool2.enabled = false;
        skipButton.enabled = false;

        checkUI.SetActive(true);
    }

    public void OnCheckToolPressed(int toolIdx)
    {
        // The count rises even when the press is then ignored or HP runs out, so the third press
        // and any later ones return at once and cost nothing.
        checkCount += 1;

        if (checkCount >= 3)
            return;

        //update hp
        bool notDead = DaytimeManager.instance.RefreshHpBar(-hpReducePerChec);
        if (notDead == false)
        {
            print("game over");
            return;
        }

        //filter
        ClearList();
        int uiListIdx = 0;


        //First step:
        bool getResult = false;
        // The real disease's answer for the chosen tool; toolIdx is expected to be 1 to 4,
        // matching Tool1 to Tool4 and usedToolImageList[toolIdx - 1].
        DiseaseCheckInfo thisDis = ConfigFileManager.instance.GetDiseaseCheckInfo(Disease.instance.diseaseId);
        switch (toolIdx)
        {
            case 1:
                getResult = thisDis.Tool1;
                break;
            case 2:
                getResult = thisDis.Tool2;
                break;
            case 3:
                getResult = thisDis.Tool3;
                break;
            case 4:
                getResult = thisDis.Tool4;
                break;
        }

        if (checkCount == 1)
        {
            
            listFor2ndCheck.Clear();

            usedTool1.enabled = true;
            usedTool1.sprite = usedToolImageList[toolIdx - 1];
            firstToolResult = getResult;

            for (int i = 0; i < diseaseCheckConfig.diseaseCheckConfigs.Count; i++)
            {
                thisDis = diseaseCheckConfig.diseaseCheckConfigs[i];

                switch (toolIdx)
                {
                    case 1:
                        getResult = thisDis.Tool1;
                        break;
                    case 2:
                        getResult = thisDis.Tool2;
                        break;
                    case 3:
                        getResult = thisDis.Tool3;
                        break;
                    case 4:
                        getResult = thisDis.Tool4;
                        break;
                }

                // Keeps a disease when the tool gives it the same result as the patient's disease;
                // for example, if Tool2 is true for the patient, only rows with Tool2 true stay.
                if (getResult == firstToolResult)
                {
                    AddListItem(thisDis.diseaseID, uiListIdx);
                    uiListIdx += 1;
                    listFor2ndCheck.Add(thisDis.diseaseID);
                }

            }
        }


        //Second step: 
        else if (checkCount == 2)
        {
            finalList.Clear();

            usedTool2.enabled = true;
            usedTool2.sprite = usedToolImageList[toolIdx - 1];

            secondToolResult = getResult;

            // Only diseases that survived the first tool are tested, so the second result narrows
            // that set further; using the same tool twice leaves the set unchanged.
            for (int i = 0; i < listFor2ndCheck.Count; i++)
            {
                thisDis = ConfigFileManager.instance.GetDiseaseCheckInfo(listFor2ndCheck[i]);

                switch (toolIdx)
                {
                    case 1:
                        getResult = thisDis.Tool1;
                        break;
                    case 2:
                        getResult = thisDis.Tool2;
                        break;
                    case 3:
                        getResult = thisDis.Tool3;
                        break;
                    case 4:
                        getResult = thisDis.Tool4;
                        break;
                }

                if (getResult == secondToolResult)
                {
                    AddListItem(thisDis.diseaseID, uiListIdx);
                    finalList.Add(thisDis.diseaseID);
                    uiListIdx += 1;
                }
            }

            // The skip button appears only after the second filter, once finalList is filled.
            skipButton.enabled = true;
        }
    }

    public void OnSkipButtonPress()
    {
        OnPhaseQuit();
    }

    public void AddListItem(int diseaseId, int index)
    {
        string diseaseName = ConfigFileManager.instance.GetDiseaseInfo(diseaseId).diseaseName;
        Text diseaseButton = Instantiate(diseaseListItemPrefab);
        diseaseButton.text = diseaseName;
        
        // patientStats 2 picks diseaseColor[0], 3 picks diseaseColor[1], and so on.
        diseaseButton.color = diseaseColor[ConfigFileManager.instance.GetDiseaseInfo(diseaseId).patientStats - 2];
        diseaseButton.transform.SetParent(listHolder);
        // Each row sits 15 units below the previous one, so index 2 is placed at (0, -30).
        diseaseButton.GetComponent<RectTransform>().anchoredPosition = Vector2.down * index * 15f;
    }

    public void OnPhaseQuit()       //This is for moving to Magic scene
    {
        MagicManager.instance.candidateDiseaseList = finalList;

        checkUI.SetActive(false);
        MagicManager.instance.Init();

        Player.instance.MoveTable(true);
    }

    void ClearList()
    {
        // GetComponentsInChildren includes listHolder's own Transform at index 0, so the loop
        // starts at 1 to keep the holder. Destroy takes effect at the end of the frame, but rows
        // added after this call are not in the array and survive.
        Transform[] allListHolds = listHolder.GetComponentsInChildren<Transform>();
        for (int i = 1; i < allListHolds.Length; i++)
        {
            Destroy(allListHolds[i].gameObject);
        }
    }
}
