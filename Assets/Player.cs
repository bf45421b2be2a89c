/*
 * Controls the player-side scene objects: the magic effect objects, the end animation, the table
 * and the pot. Each Perform method first turns every effect off, so at most one of them is
 * visible. FinshMagic also clears them before enabling and playing endPosi.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public static Player instance;

    public GameObject candleArm;
    public GameObject waterDrop;
    public GameObject throwDust;
    public GameObject throwFrog;

    public SpriteAnimation endPosi;

    public GameObject table;

    public GameObject pot;

    public SpriteRenderer playerSprite;
    public Image dialog;
    public Text dialogContent;

    void Awake()
    {
        instance = this;

        playerSprite.enabled = false;       //Set the player to in visible
        dialog.enabled = false;
        dialogContent.enabled = false;

        candleArm.SetActive(false);
        endPosi.gameObject.SetActive(false);
        waterDrop.SetActive(false);
        pot.SetActive(false);
    }
    
    public void PerformCandleArm()
    {
        DisableAllMagic();
        //Animation
        candleArm.SetActive(true);
    }

    public void PerformWaterDrop()
    {
        DisableAllMagic();
        //Animation
        waterDrop.SetActive(true);
    }

    public void PerformThrowFrog()
    {
        DisableAllMagic();
        //Animation
        throwFrog.SetActive(true);
    }

    public void PerformThrowDust()
    {
        DisableAllMagic();
        //Animation
        throwDust.SetActive(true);
    }

    public void DisableAllMagic()
    {
        waterDrop.SetActive(false);
        candleArm.SetActive(false);
        throwDust.SetActive(false);
        throwFrog.SetActive(false);
        endPosi.gameObject.SetActive(false);
    }

    public void FinshMagic()
    {
        DisableAllMagic();
        endPosi.gameObject.SetActive(true);

        // InitPlay is called after SetActive(true), so the animation starts on an object that is
        // already active.
        endPosi.InitPlay();
    }

    public void MoveTable(bool isMoveAway)     //false: back , true: away
    {
        // CheckManager passes true when leaving the check phase, which hides the table before the
        // magic step.
        if (isMoveAway == true)
        {
            table.SetActive(false);
        }
        else
        {
            table.SetActive(true);
        }
    }

    public void HidePot(bool invisible)     //false: back , true: away
    {
        // The pot stays hidden from Awake until HidePot(false) is called.
        if (invisible == true)
        {
            pot.SetActive(false);
        }
        else
        {
            pot.SetActive(true);
        }
    }
}
