/*
 * Plays the night between days. All gold carried is converted into hp, the day's counters are
 * reset and advanced, and after six seconds the game returns to the daytime scene and this object
 * is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NightManager : MonoBehaviour {
    public static NightManager instance;

    public Image hpBarValue;
    public Text lostGoldText;
    public Text currentGoldText;

    public float goldHpRatio = 0.4f;

    private void Awake() {
        instance = this;
    }

    private IEnumerator Start() {
        int gold2Lost = GameStatusManager.instance.currentGold;

        lostGoldText.text = "- " + gold2Lost;
        currentGoldText.text = "0";
        // Gold becomes hp at goldHpRatio: 50 gold at 0.4 restores 20 hp, capped at MAX_HP.
        RefreshHpBar(gold2Lost * goldHpRatio);

        lostGoldText.DOFade(0, 0.5f).From();
        // From(true) starts the text 30 units below its place and moves it up over two seconds.
        lostGoldText.transform.DOMoveY(-30, 2f).From(true);

        GameStatusManager.instance.currentGold = 0;
        GameStatusManager.instance.remainPatientToday = GameManager.PATIENTS_PER_DAY;
        GameStatusManager.instance.currentDay++;

        yield return new WaitForSeconds(1f);

        yield return new WaitForSeconds(5f);

        GameManager.Instance.SwitchScene(GameManager.GameScene.Daytime);

        Destroy(gameObject);
    }

    public void RefreshHpBar(float deltaValue) {
        float targetValue = Mathf.Clamp(GameStatusManager.instance.currentHp + deltaValue, 0, GameManager.MAX_HP);
        GameStatusManager.instance.currentHp = targetValue;
        hpBarValue.fillAmount = targetValue / GameManager.MAX_HP;
    }
}
