/*
 * Button for one disease on the magic screen. At Start it loads its DiseaseInfo from
 * ConfigFileManager and colours its label by patient status, and a press shows the hint and
 * highlights it as MagicManager's selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicDiseaseButton : MonoBehaviour {
    //这个button对应的disease Id
    public int diseaseId;
    public Text diseaseName;
    public DiseaseInfo diseaseInfo;
    public Image buttonImage;
    public Color selectColor;
    void Awake()
    {
        buttonImage = GetComponent<Image>();
    }
    // Use this for initialization
    void Start () {
        diseaseInfo = ConfigFileManager.instance.GetDiseaseInfo(diseaseId);
        diseaseName.text = diseaseInfo.diseaseName;
        //文字颜色显示
        diseaseName.color = CheckManager.instance.diseaseColor[diseaseInfo.patientStats - 2];
    }
    public void OnDiseaseButtonPresssed()
    {
        //展示提示
        MagicManager.instance.DisplayHint(diseaseInfo);
        // This runs while selectedDiseasebutton still refers to the earlier choice, before the
        // line below replaces it with this button.
        MagicManager.instance.ReleseSelectedDiseaseButton();
        //button颜色改变
        buttonImage.color = selectColor;
        MagicManager.instance.selectedDiseasebutton = this;
    }
}
