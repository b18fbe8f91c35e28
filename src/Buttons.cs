/*
 * Menu button handlers that pick a scene to load and record progress in the "CurrentLevel"
 * PlayerPrefs key, which GameManager.LevelCompleted also updates. They also set
 * GameManager.game.showDialogue, which decides whether the next level opens with its dialogue.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Buttons : MonoBehaviour
{
    public void Play()
    {
        // The saved level becomes the active scene's build index plus one, then "Level01" is
        // loaded by name.
        PlayerPrefs.SetInt("CurrentLevel", SceneManager.GetActiveScene().buildIndex + 1);
        GameManager.game.showDialogue = true;
        SceneManager.LoadScene("Level01");
    }

    public void Continue()
    {
        GameManager.game.showDialogue = false;
        int scene2Load = PlayerPrefs.GetInt("CurrentLevel");
        // A saved value of 3 or less loads nothing; 12 loads build index 11, and any other value
        // loads that index.
        if (scene2Load > 3)
        {
            if (scene2Load == 12)
            {
                SceneManager.LoadScene(scene2Load - 1);
                return;
            }

            SceneManager.LoadScene(scene2Load);
        }
    }

    public void Credits()
    {
        SceneManager.LoadScene("Credits");
    }

    public void MainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }
}
