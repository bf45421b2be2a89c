/*
 * Runs the magic phase of a patient visit. Init shows the panel, shows only the buttons the
 * current level has unlocked and sets the three progress values to random points. While the phase
 * is active, a held magic button moves those values on every physics step, and each step checks
 * them against heal and curse ranges read from Disease.instance. Update drains hp every tenth
 * frame and ends the game when hp runs out. TryEngage and Release let only one button drive the
 * values at a time, and the finish button stops input and, after a delay, hands currentMagicStatus
 * to ResultManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MagicManager : MonoBehaviour {
    /// <summary>
    /// The numeric values are fixed at 0 to 2, and ResultManager switches on these members.
    /// </summary>
    public enum MagicStatus {
        Healded = 0,
        Cursed = 1,
        Failed = 2
    }

    /// <summary>
    /// Set in Awake; other managers reach this component only through this field, so a later Awake
    /// on another instance would replace it.
    /// </summary>
    public static MagicManager instance;

    public AudioSource bgm;

    public ConfigData_Magic magicConfig;
    public ConfigData_Disease diseaseConfig;

    public float hpDecreaseSpeed = 1f;
    /// <summary>
    /// TryEngage divides each magic's change by this value to get the per-step increment; with
    /// xChange 30 and this at 60, currentX moves by 0.5 on each FixedUpdate.
    /// </summary>
    public float magicUpdateUnitPerSec = 60;
    public float progressMaxValue = 100;

    public MagicDiseaseButton diseaseListItemPrefab;
    public GameObject magicUI;
    public Transform listItemHolder;
    public MagicButton[] buttonList;

    public MagicDiseaseButton selectedDiseasebutton;
    public Color diseaseColor;

    public Image healedLabel, cursedLabel;
    public Image healHintX, healHintY, healHintZ;
    public Image curseHintX, curseHintY, curseHintZ;
    public Image progressValueX, progressValueY, progressValueZ;

    /// <summary>
    /// The outcome that ResultManager reads. It starts as Failed and is recomputed on every physics
    /// step while a button is held.
    /// </summary>
    public MagicStatus currentMagicStatus = MagicStatus.Failed;

    public float currentX;
    public float currentY;
    public float currentZ;
    public float xUpdateUnit;
    public float yUpdateUnit;
    public float zUpdateUnit;
    /// <summary>
    /// The button currently driving the values. When it is null nothing is being cast, and
    /// FixedUpdate leaves the values alone.
    /// </summary>
    public MagicButton occupiedButton;

    /// <summary>
    /// Disease ids shown in the panel; Init builds one list item per entry, in list order.
    /// </summary>
    public List<int> candidateDiseaseList = new List<int>();

    /// <summary>
    /// Gates Update, FixedUpdate, TryEngage and Release. It is true only between Init and the phase
    /// quitting or finishing.
    /// </summary>
    bool duringMagicPeriod;

    private void Awake() {
        instance = this;

        // ConfigFileManager.instance must already be assigned when this Awake runs.
        magicConfig = ConfigFileManager.instance.magicConfig;
        diseaseConfig = ConfigFileManager.instance.diseaseConfig;

        magicUI.SetActive (false);

        duringMagicPeriod = false;
    }

    public void Init () {
        magicUI.SetActive(true);
        duringMagicPeriod = true;
        // The status and the labels are reset so that the previous patient's outcome does not
        // carry over.
        SwitchMagicStatus(MagicStatus.Failed);

        ReleseSelectedDiseaseButton();

        // A button is shown only if its unlock level is at or below the current level; at level 2,
        // a button that needs level 3 is hidden.
        for(int i=0; i<buttonList.Length; i++) {
            if(buttonList[i].magicConfigInfo.unlockLevel <= GameStatusManager.instance.currentLv) {
                buttonList[i].gameObject.SetActive (true);
            }
            else {
                buttonList[i].gameObject.SetActive(false);
            }
        }

        // Destroy takes effect at the end of the frame, so the old items still sit beside the new
        // ones for that frame.
        ClearList ();
        for (int i=0; i<candidateDiseaseList.Count; i++) {
            AddListItem (candidateDiseaseList[i], i);
        }

        DisplayHint (null);

        healedLabel.gameObject.SetActive(false);
        cursedLabel.gameObject.SetActive(false);

        Player.instance.MoveTable(true);
        Player.instance.HidePot(false);

        // Each axis starts at a random point between 0 and progressMaxValue, and the bars are
        // redrawn to match.
        currentX = Random.Range(0, progressMaxValue);
        currentY = Random.Range(0, progressMaxValue);
        currentZ = Random.Range(0, progressMaxValue);

        RefreshProgressArea();
    }

    private void Update() {
        // Hp drains by hpDecreaseSpeed every tenth rendered frame, so the rate follows the frame
        // rate; at 60 fps and speed 1 that is 6 hp per second.
        if(duringMagicPeriod == true && Time.frameCount % 10 == 0) {
            bool isAlive = DaytimeManager.instance.RefreshHpBar(-hpDecreaseSpeed);
            if(!isAlive) {
                // Quitting the phase first releases the held button and hides the panel, and then
                // the game-over sequence runs.
                OnPhaseQuit();
                DaytimeManager.instance.GameOverProcess();
            }
        }
    }

    private void FixedUpdate () {
        if(duringMagicPeriod == true) {
            if (occupiedButton != null) {
                // Each step adds the held magic's increment to each axis and clamps it to 0..100;
                // the bars and the heal and curse result are then refreshed.
                currentX = Mathf.Clamp(currentX + xUpdateUnit, 0, 100);
                currentY = Mathf.Clamp(currentY + yUpdateUnit, 0, 100);
                currentZ = Mathf.Clamp(currentZ + zUpdateUnit, 0, 100);

                RefreshProgressArea();
                HealCurseChecking();
            }
        }
    }

    /// <summary>
    /// Claims the single casting slot. It returns false when the phase is inactive or another
    /// button already holds the slot; otherwise it stores this button's per-step increments and
    /// starts the matching player animation. An index outside the listed cases still changes the
    /// values but plays no animation.
    /// </summary>
    public bool TryEngage(MagicButton buttonObj) {
        if (duringMagicPeriod == false) {
            return false;
        }

        if (occupiedButton == null) {
            occupiedButton = buttonObj;

            xUpdateUnit = buttonObj.magicConfigInfo.xChange / magicUpdateUnitPerSec;
            yUpdateUnit = buttonObj.magicConfigInfo.yChange / magicUpdateUnitPerSec;
            zUpdateUnit = buttonObj.magicConfigInfo.zChange / magicUpdateUnitPerSec;

            switch(occupiedButton.magicButtonIndex) {
                case 3001: // Candle
                    Player.instance.PerformCandleArm();
                    break;

                case 3002: // Water
                    Player.instance.PerformWaterDrop();
                    break;

                case 3003: // Dust
                    Player.instance.PerformThrowDust();
                    break;

                case 3004: // Frog
                    Player.instance.PerformThrowFrog();
                    break;
            }

            return true;
        }
        else {
            return false;
        }
    }

    /// <summary>
    /// Only the button that holds the slot can release it. Releasing stops the player's magic
    /// animations and zeroes the increments, so FixedUpdate stops moving the values.
    /// </summary>
    public void Release (MagicButton buttonObj) {
        if (duringMagicPeriod == false) {
            return;
        }

        if (occupiedButton == buttonObj) {
            Player.instance.DisableAllMagic ();

            occupiedButton = null;

            xUpdateUnit = 0;
            yUpdateUnit = 0;
            zUpdateUnit = 0;
        }
    }

    public void OnPhaseQuit() {
        // Release must run before the flag is cleared, because Release returns early once
        // duringMagicPeriod is false.
        Release(occupiedButton);
        duringMagicPeriod = false;
        magicUI.SetActive(false);
    }

    /// <summary>
    /// Compares the three current values with the disease's heal and curse ranges. Each range is a
    /// pair of low and high bounds, inclusive at both ends, and a -1 in either slot marks that axis
    /// as having no range.
    /// </summary>
    public void HealCurseChecking() {
        Disease d = Disease.instance;

        bool healXExist = true;
        bool healYExist = true;
        bool healZExist = true;
        bool curseXExist = true;
        bool curseYExist = true;
        bool curseZExist = true;

        if (d.healX[0] == -1 || d.healX[1] == -1) {
            healXExist = false;
        }
        if (d.healY[0] == -1 || d.healY[1] == -1) {
            healYExist = false;
        }
        if (d.healZ[0] == -1 || d.healZ[1] == -1) {
            healZExist = false;
        }

        if (d.curseX[0] == -1 || d.curseX[1] == -1) {
            curseXExist = false;
        }
        if (d.curseY[0] == -1 || d.curseY[1] == -1) {
            curseYExist = false;
        }
        if (d.curseZ[0] == -1 || d.curseZ[1] == -1) {
            curseZExist = false;
        }

        // An axis with no range stays true here, so it never blocks the all-axis status checks
        // below.
        bool healX = true;
        bool healY = true;
        bool healZ = true;
        bool curseX = true;
        bool curseY = true;
        bool curseZ = true;

        if (healXExist == true) {
            if(currentX > d.healX[1] || d.healX[0] > currentX ) {
                healX = false;
            }
        }

        if (healYExist == true) {
            if (currentY > d.healY[1] || d.healY[0] > currentY) {
                healY = false;
            }
        }

        if (healZExist == true) {
            if (currentZ > d.healZ[1] || d.healZ[0] > currentZ) {
                healZ = false;
            }
        }

        if (curseXExist == true) {
            if (currentX > d.curseX[1] || d.curseX[0] > currentX) {
                curseX = false;
            }
        }

        if (curseYExist == true) {
            if (currentY > d.curseY[1] || d.curseY[0] > currentY) {
                curseY = false;
            }
        }

        if (curseZExist == true) {
            if (currentZ > d.curseZ[1] || d.curseZ[0] > currentZ) {
                curseZ = false;
            }
        }

        // The labels use a looser rule than the status: any single defined axis in range shows its
        // label, and the curse label, applied second, replaces the heal label. For example, heal X
        // 20..40 with currentX 30 lights the heal label even when Y and Z are outside their heal
        // ranges.
        PerformReflection(MagicStatus.Failed);

        if ((healXExist == true && healX == true) || (healYExist == true && healY == true) || (healZExist == true && healZ == true)) {
            PerformReflection(MagicStatus.Healded);
        }
        if ((curseXExist == true && curseX == true) || (curseYExist == true && curseY == true) || (curseZExist == true && curseZ == true)) {
            PerformReflection(MagicStatus.Cursed);
        }

        // Status needs every axis in range, and Cursed at least one defined curse axis; Cursed is
        // set last and overrides Healded when both hold.
        SwitchMagicStatus(MagicStatus.Failed);
        if (healX == true && healY == true && healZ == true) {
            SwitchMagicStatus(MagicStatus.Healded);
        }
        if ((curseXExist == true || curseYExist == true || curseZExist == true) && curseX == true && curseY == true && curseZ == true) {
            SwitchMagicStatus(MagicStatus.Cursed);
        }
    }

    /// <summary>
    /// Items are stacked 30 units apart under the holder: index 0 sits at y 0 and index 2 at y -60.
    /// </summary>
    public void AddListItem(int diseaseId, int index) {
        MagicDiseaseButton listItem = Instantiate(diseaseListItemPrefab);
        listItem.diseaseId = diseaseId;
        listItem.transform.SetParent(listItemHolder);
        listItem.GetComponent<RectTransform>().anchoredPosition = Vector2.down * index * 30;
    }

    void ClearList() {
        // The result includes the holder's own Transform first, which the loop skips by starting
        // at 1; nested children are also destroyed one by one.
        Transform[] childs = listItemHolder.GetComponentsInChildren<Transform>();
        for (int i=1; i<childs.Length; i++) {
            Destroy(childs[i].gameObject);
        }
    }

    void RefreshProgressArea () {
        // Fill is the value divided by progressMaxValue, so 25 out of 100 gives a quarter bar.
        progressValueX.fillAmount = currentX / progressMaxValue;
        progressValueY.fillAmount = currentY / progressMaxValue;
        progressValueZ.fillAmount = currentZ / progressMaxValue;
    }

    /// <summary>
    /// Null clears all six hint bars. Otherwise each bar's fill is the range width divided by 100,
    /// and the bar is shifted right by the range's lower bound; heal X 20..50 gives fill 0.3 at x
    /// 20.
    /// </summary>
    public void DisplayHint(DiseaseInfo diseaseInfo) {
        if(diseaseInfo == null) {
            healHintX.fillAmount = 0;
            healHintY.fillAmount = 0;
            healHintZ.fillAmount = 0;

            curseHintX.fillAmount = 0;
            curseHintY.fillAmount = 0;
            curseHintZ.fillAmount = 0;
        }
        else {
            healHintX.fillAmount = (diseaseInfo.xHeal_Up - diseaseInfo.xHeal_Down)/100f;
            healHintY.fillAmount = (diseaseInfo.yHeal_Up - diseaseInfo.yHeal_Down) / 100f;
            healHintZ.fillAmount = (diseaseInfo.zHeal_Up - diseaseInfo.zHeal_Down) / 100f;

            curseHintX.fillAmount = (diseaseInfo.xCurse_Up - diseaseInfo.xCurse_Down) / 100f;
            curseHintY.fillAmount = (diseaseInfo.yCurse_Up - diseaseInfo.yCurse_Down) / 100f;
            curseHintZ.fillAmount = (diseaseInfo.zCurse_Up - diseaseInfo.zCurse_Down) / 100f;

            healHintX.GetComponent<RectTransform>().anchoredPosition = Vector2.right * diseaseInfo.xHeal_Down;
            healHintY.GetComponent<RectTransform>().anchoredPosition = Vector2.right * diseaseInfo.yHeal_Down;
            healHintZ.GetComponent<RectTransform>().anchoredPosition = Vector2.right * diseaseInfo.zHeal_Down;

            curseHintX.GetComponent<RectTransform>().anchoredPosition = Vector2.right * diseaseInfo.xCurse_Down;
            curseHintY.GetComponent<RectTransform>().anchoredPosition = Vector2.right * diseaseInfo.yCurse_Down;
            curseHintZ.GetComponent<RectTransform>().anchoredPosition = Vector2.right * diseaseInfo.zCurse_Down;
        }
    }

    void SwitchMagicStatus (MagicStatus targetStatus) {
        switch(targetStatus) {
            case MagicStatus.Healded:
                currentMagicStatus = MagicStatus.Healded;
                break;

            case MagicStatus.Cursed:
                currentMagicStatus = MagicStatus.Cursed;
                break;

            case MagicStatus.Failed:
                currentMagicStatus = MagicStatus.Failed;
                break;
        }
    }

    /// <summary>
    /// Only toggles the two labels; currentMagicStatus is set separately by SwitchMagicStatus.
    /// </summary>
    void PerformReflection(MagicStatus targetReflect) {
        switch(targetReflect) {
            case MagicStatus.Healded:
                cursedLabel.gameObject.SetActive (false);
                healedLabel.gameObject.SetActive(true);
                break;

            case MagicStatus.Cursed:
                cursedLabel.gameObject.SetActive(true);
                healedLabel.gameObject.SetActive (false);
                break;

            case MagicStatus.Failed:
                cursedLabel.gameObject.SetActive(false);
                healedLabel.gameObject.SetActive(false);
                break;
        }
    }
    
    /// <summary>
    /// Uses the same release-before-flag order as OnPhaseQuit; the panel is hidden inside the
    /// coroutine.
    /// </summary>
    public void OnFinishButtonPressed() {
        Release(occupiedButton);
        duringMagicPeriod = false;
        StartCoroutine(FinishProcess());
    }

    /// <summary>
    /// Lowers the music for the finish animation, and ResultManager later restores full volume.
    /// After three seconds settlement starts and reads currentMagicStatus, which no longer changes
    /// because the phase flag is off.
    /// </summary>
    IEnumerator FinishProcess() {
        magicUI.SetActive(false);
        bgm.volume = 0.1f;
        Player.instance.FinshMagic();
        print("play finish ani");
        print("After status is " + currentMagicStatus);
        yield return new WaitForSeconds(3f);

        ResultManager.instance.Init();
    }

    /// <summary>
    /// Restores the normal colour of the previously selected disease item; the reference itself is
    /// kept.
    /// </summary>
    public void ReleseSelectedDiseaseButton () {
        if (selectedDiseasebutton != null) {
            selectedDiseasebutton.GetComponent<Image>().color = diseaseColor;
        }
    }
}
