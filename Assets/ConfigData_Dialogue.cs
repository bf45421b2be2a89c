/*
 * Serializable container holding the list of dialogue config entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ConfigData_Dialogue
{
    public List<DialogueInfo> dialogueConfigs = new List<DialogueInfo>();
}
