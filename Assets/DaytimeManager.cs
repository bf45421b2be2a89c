/*
 * Draws the day's HUD (HP and EXP bars, gold, level and day) from GameStatusManager and writes
 * changes back to it. Init redraws everything by applying zero deltas, then starts
 * OpenningManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class DaytimeManager : MonoBehaviour
{

    public static DaytimeManager instance;

    public GameObject gameOverPanelPrefab;

    public Image hpBar;
    public Text currentGoldText;

    public Image expBar;
    public Text currentLvText;
    public Text dayText;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        //Refresh the display
        currentGoldText.text = GameStatusManager.instance.currentGold.ToString();
        currentLvText.text = "Lv " + GameStatusManager.instance.currentLv;
        dayText.text = "Day " + GameStatusManager.instance.currentDay;

        RefreshExpBar(0);
        RefreshHpBar(0);

        //Init the new UI

        OpenningManager.instance.Init();

    }

    public bool RefreshHpBar(float deltaValue)
    {
        // HP is clamped to 0..MAX_HP; with HP 3 and delta -5 it becomes 0 and the method returns
        // false, which CheckManager treats as death.
        float finalValue = Mathf.Clamp(GameStatusManager.instance.currentHp + deltaValue, 0, GameManager.MAX_HP);
        GameStatusManager.instance.currentHp = finalValue;
        hpBar.fillAmount = finalValue / GameManager.MAX_HP;

        if (finalValue == 0)
            return false;
        else
            return true;
    }

    public void RefreshExpBar(float deltaValue)
    {
        float needExp = ConfigFileManager.instance.GetLevelupInfo(GameStatusManager.instance.currentLv).needEXP;
        // EXP is capped at the level's need, so overflow is dropped: needing 50 with 45 and +20
        // clamps to 50, levels up and leaves 0, not 15.
        float finalExp = Mathf.Clamp(GameStatusManager.instance.currentExp + deltaValue, 0, needExp);
        if (finalExp == needExp)
        {
            GameStatusManager.instance.currentExp = 0;
            GameStatusManager.instance.currentLv += 1;
            needExp = ConfigFileManager.instance.GetLevelupInfo(GameStatusManager.instance.currentLv).needEXP;
        }
        else
        {
            GameStatusManager.instance.currentExp = Mathf.RoundToInt(finalExp);
        }
        // currentExp is an int but needExp is a float, so this is real division giving a 0..1
        // fill.
        expBar.fillAmount = GameStatusManager.instance.currentExp / needExp;
    }

    public void RefreshGoldText(int deltaValue)
    {
        GameStatusManager.instance.currentGold += deltaValue;
        currentGoldText.text = GameStatusManager.instance.currentGold.ToString();
    }


    public void GameOverProcess()
    {
        print("Game Over!!!");
        GameManager.Instance.SwitchScene(GameManager.GameScene.GameOver);
        Destroy(gameObject);
    }
    
}
