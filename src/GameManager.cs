/*
 * Persistent singleton that counts lives, opens the death screen and returns the player to the
 * scene they died in. LoadDeathScene lowers both counters and stores the active scene name in a
 * field and in PlayerPrefs, along with the remaining lives. It then loads the "DeathScreen" scene.
 * Pressing R calls ReloadPreviousScene, which loads the stored name. Start restores both saved
 * values, so lives carry over between runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
    {
        public static GameManager Instance { get; private set; }

        public int deathSceneIndex = 1;
    public int mainSceneIndex;
    public int healtcount = 3;
    private string previousScene; // Store the previous scene's name
        /// <summary>
        /// Lowered together with healtcount on each death but not written to PlayerPrefs, so it
        /// starts at 3 again on every launch.
        /// </summary>
        public int x = 3;
        private void Awake()
        {
            // Implement Singleton pattern
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
    private void Start()
    {
        Debug.Log(healtcount);
        if (previousScene == null )
        {
            previousScene = PlayerPrefs.GetString("PreviousScene", "");
            
        }
        // Replaces the inspector value with the saved count, which defaults to 3. For example,
        // after one death saves 2, the next launch starts at 2.
        healtcount = PlayerPrefs.GetInt("HealthCounter", 3);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            Instance.ReloadPreviousScene();
        }
    }

    public void RestartGame()
    {
        Debug.Log("test");
        ReloadScene();
    }

    private void ReloadScene()
    {
        // Reload the current scene
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void LoadMainScene()
    {
        SceneManager.LoadScene(mainSceneIndex);
    }

    public void LoadDeathScene()
    {
        x--;
        healtcount--;
        previousScene = SceneManager.GetActiveScene().name; // Store the current scene
        PlayerPrefs.SetString("PreviousScene", SceneManager.GetActiveScene().name); // Save to PlayerPrefs

        // Stores the lives left after this death.
        PlayerPrefs.SetInt("HealthCounter", GetHealthCounter());
        SceneManager.LoadScene("DeathScreen"); // Change "DeathScreen" to the name of your death screen scene

    }
    public void ReloadPreviousScene()
    {
        if (!string.IsNullOrEmpty(previousScene))
        {
            SceneManager.LoadScene(previousScene);
        }
        else
        {
            Debug.LogWarning("Previous scene is not set!");
        }
    }
    public int GetHealthCounter()
    {
        return healtcount;
    }
}
