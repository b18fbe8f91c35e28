/*
 * Serializable set of sentences that is handed to DialogueManager.StartDialogue.
 */
using UnityEngine;

[System.Serializable]
public class Dialogue
{
    [TextArea(3,10)]
    public string[] sentences;
}
