/*
 * Queues a dialogue's sentences and shows one per call in the text field. A call with the queue
 * empty hides the box through the animator and clears the game's dialogue flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    public Animator animDialogue;
    public Text dialogueText;

    private Queue<string> sentences;

    void Start()
    {
        sentences = new Queue<string>();
    }

    public void StartDialogue(Dialogue dialogue)
    {
        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
    }

    // The dialogue box's button.
    public void DisplayNextSentence()
    {
        // An empty queue means the last sentence is already on screen, so this call closes the
        // dialogue instead of showing text.
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        dialogueText.text = sentences.Dequeue();
    }

    private void EndDialogue()
    {
        animDialogue.SetBool("ShowDialogue", false);
        GameManager.game.showDialogue = false;
    }
}
