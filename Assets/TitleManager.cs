/*
 * Runs the title screen: the candle light fades up, input is enabled two seconds in, and the skip
 * button loads the Main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class TitleManager : MonoBehaviour {
    public Button skipButton;
    public Light candleLight;
    public Candle candle;
    public Text clickText;
    public GameObject ui;
    public GameObject groupObjects;

    private void Awake() {
        candle.enabled = false;
        skipButton.enabled = false;
        clickText.enabled = false;
    }

    IEnumerator Start () {
        // From() tweens the intensity from 0 up to the light's set value over four seconds, and
        // the candle component is enabled only when the tween finishes.
        candleLight.DOIntensity(0, 4f).From().OnComplete(() => candle.enabled = true);
        yield return new WaitForSeconds(2f);
        clickText.enabled = true;
        skipButton.enabled = true;
    }
    
    #region ---------- UI Logic ----------

    public void OnSkipButtonPressed() {
        StartGame();
    }

    public void StartGame() {
        SceneManager.LoadScene("Main");
    }
    #endregion
}
