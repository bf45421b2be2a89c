/*
 * Serializable record pairing a numeric dialogue ID with its text.
 */
using System;
using UnityEngine;

[Serializable]
public class DialogueInfo
{
    public int dialogueID;  
    public string dialogue;
}
