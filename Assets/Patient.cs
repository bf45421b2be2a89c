/*
 * Shows the single patient on screen. ResetWithInfo copies one config row into the fields and
 * loads its sprite, ComeOut fades the sprite in and shows the start dialogue, and Leave fades it
 * out. Dialogue text is fetched from ConfigFileManager using the stored dialogue IDs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Patient : MonoBehaviour
{
    public static Patient instance;

    public enum DialogType
    {
        Start,
        Heal,
        Curse,
        Fail
    }
    /// <summary>
    /// The numeric values are used as ints elsewhere, for example compared with a disease's
    /// patientStats and cast back from stored history.
    /// </summary>
    public enum PatientStatus
    {
        Die = 5,
        FeelBad = 4,
        Uncomfortable = 3,
        FeelBetter = 2,
        TotallyCured = 1
    }

    public int patientId;  //this is for searching through config files.

    public SpriteRenderer patientSprite;        //This is the real sprite

    public PatientStatus currentStatus;
    
    public string patientName;
    public int comeWeight;
    public int richness;
    public int magicPower;

    public int dialogueStartId; //the dialog at beginning of the game
    public int dialogueFinishId_Heal;   //the dialog after treatment
    public int dialogueFinishId_Curse;
    public int dialogueFinishId_Fail;

    //image file:
    public Sprite spriteImage;

    //files
    public ConfigData_Dialogue dialogConfig;

    public Image dialog;
    public Text dialogContent;

    
    // Use this for initialization
    void Awake()
    {
        instance = this;
        patientSprite.enabled = false;       //Set the patient to in visible

        dialog.enabled = false;
        dialogContent.enabled = false;

        dialogConfig = ConfigFileManager.instance.dialogConfig;


        //set the pateint's sprite to invisible
        patientSprite.material.color = new Color(1, 1, 1, 0);
    }

    public void ComeOut()
    {
        patientSprite.sprite = spriteImage;

        patientSprite.enabled = true;
        // The fade lasts 2 seconds, and the speech bubble waits the same 2 seconds before scaling
        // in.
        patientSprite.material.DOFade(1, 2f);
        Speak(DialogType.Start, 2f);
    }

    public void Leave()
    {
        patientSprite.material.DOFade(0, 0.8f);
    }

    public void Speak(DialogType type, float delay)
    {
        dialogContent.enabled = true;

        switch (type)
        {
            case DialogType.Start:
                // GetDialogueInfo returns null for an unknown ID, so each dialogue ID set by
                // ResetWithInfo needs a row in the dialogue table.
                dialogContent.text = ConfigFileManager.instance.GetDialogueInfo(dialogueStartId).dialogue;
                break;

            case DialogType.Heal:
                dialogContent.text = ConfigFileManager.instance.GetDialogueInfo(dialogueFinishId_Heal).dialogue;
                break;
            case DialogType.Curse:
                dialogContent.text = ConfigFileManager.instance.GetDialogueInfo(dialogueFinishId_Curse).dialogue;
                break;
            case DialogType.Fail:
                dialogContent.text = ConfigFileManager.instance.GetDialogueInfo(dialogueFinishId_Fail).dialogue;
                break;

        }

        dialog.enabled = true;
        // From() makes the bubble grow from scale 0 to its current scale over 0.5 seconds, after
        // the given delay.
        dialog.transform.DOScale(0, 0.5f).From().SetDelay(delay);
    }

    public void HideDialog()
    {
        dialog.enabled = false;
        dialogContent.enabled = false;
    }

    public void ResetWithInfo(PatientInfo newInfo)
    {
        patientId = newInfo.patientId;
        currentStatus = newInfo.patientStatus;

        patientName = newInfo.patientName;
        comeWeight = newInfo.comeWeight;
        richness = newInfo.richness;
        magicPower = newInfo.magicPower;
        dialogueStartId = newInfo.dialogStartID;
        dialogueFinishId_Heal = newInfo.dialogFinishID_Heal;
        dialogueFinishId_Curse = newInfo.dialogFinishID_Curse;
        dialogueFinishId_Fail = newInfo.dialogFinishID_Fail;

        // Looks up Images/Patient/<imageName> under a Resources folder; a missing image gives a
        // null sprite.
        spriteImage = Resources.Load<Sprite>("Images/Patient/" + newInfo.imageName);

        patientSprite.sprite = spriteImage;
    }

}
