/*
 * Flickers the attached Light by re-rolling its intensity every shakeFrameCount frames around the
 * intensity read at Start.
 */
using UnityEngine;

public class Candle : MonoBehaviour {

    private Light lightCompo;
    private float originalInten;
    public int shakeRatio = 5;
    public float shakeFrameCount = 5;
    void Start() {
        lightCompo = GetComponent<Light>();
        originalInten =lightCompo.intensity;
    }
    void Update () {
		if((Time.frameCount%shakeFrameCount)==0)
        {
            // With a starting intensity of 2 and shakeRatio 5, the new value is picked between 1.9
            // and 2.1.
            lightCompo.intensity = Random.Range((originalInten)*(100-shakeRatio)/100, (originalInten )*(100+shakeRatio)/100);
        }
    }
}
