/*
 * Component holding one disease's values: its ID, name, status, group, rewards, and a two-element
 * heal and curse range for each axis. It makes itself reachable through the static instance field.
 */
using UnityEngine;

public class Disease : MonoBehaviour
{
    public static Disease instance;
    public int diseaseId;               // 疾病ID
    public string diseaseName;          // 疾病名称
    public int patientStatus;           // 患者状态
    public int group;                   // 疾病分组
    public int healGold;                // 治剂金币
    public int healExp;                 // 治剂经验
    public int curseGold;               // 毒剂金币
    public int curseExp;                // 毒剂经验
    public int failExp;                 // 失败经验
    public int[] healX = new int[2];          // 治剂影响X范围
    public int[] curseX = new int[2];         // 毒剂影响X范围
    public int[] healY = new int[2];          // 治剂影响Y范围
    public int[] curseY = new int[2];         // 毒剂影响Y范围
    public int[] healZ = new int[2];          // 治剂影响Z范围
    public int[] curseZ = new int[2];         // 毒剂影响Z范围

    void Awake()
    {
        // Each Awake overwrites instance, so when several Disease components exist, the one
        // awakened last is the one that stays.
        instance = this;
    }

}
