/*
 * ScriptableObject asset holding the same dialogue entry list as ConfigData_Dialogue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ConfigData_Dialogue_Dummy : ScriptableObject
{
    public List<DialogueInfo> dialogueConfigs = new List<DialogueInfo>();
}
