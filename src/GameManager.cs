/*
 * Scene-persistent singleton reached through the static game field. It keeps the music playing,
 * reloads the level when the player dies and advances to the next build index when a level is
 * completed. It saves progress to PlayerPrefs so that Buttons.Continue can resume.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager game = null;

    AnimationCamera cam;

    public AudioSource music;

    public bool showDialogue = true;

    void Awake()
    {
        // The first instance becomes the singleton, and any later instance is destroyed, so game
        // and its music survive scene loads.
        if (game == null)
        {
            game = this;
        }
        else if (game != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
        // The check keeps the music from restarting when a new scene starts.
        if (!music.isPlaying)
        {
            music.Play();
        }
    }

    public void NextScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    private void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void PlayerDie()
    {
        // The camera shakes only if the tagged main camera has an AnimationCamera, and the reload
        // follows one second later.
        cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AnimationCamera>();
        if(cam != null)
        {
            cam.Shake();
        }
        Invoke("ReloadScene", 1f);
    }

    public void LevelCompleted(float waitTime = 0.5f)
    {
        // Progress is only raised, never lowered: with a saved 5 and build index 3 nothing
        // changes, while a saved 3 at index 3 becomes 4.
        if(PlayerPrefs.GetInt("CurrentLevel") <= SceneManager.GetActiveScene().buildIndex)
        {
            PlayerPrefs.SetInt("CurrentLevel", SceneManager.GetActiveScene().buildIndex + 1);
        }

        Invoke("NextScene", waitTime);
    }
}
