/*
 * Starts a level's dialogue half a second after the scene starts, but only when the GameManager
 * singleton has showDialogue set.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;

    void Start()
    {
        if (GameManager.game.showDialogue)
        {
            Invoke("TriggerDialogue", 0.5f);
        }
    }

    public void TriggerDialogue()
    {
        // Uses the first DialogueManager found in the scene and shows its panel before feeding it
        // the sentences.
        DialogueManager manager = FindObjectOfType<DialogueManager>();
        manager.animDialogue.SetBool("ShowDialogue", true);
        manager.StartDialogue(dialogue);
    }
}
