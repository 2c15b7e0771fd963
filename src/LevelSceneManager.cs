using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSceneManager : MonoBehaviour
{
    public static LevelSceneManager Instance { get; private set; }

    private void Awake()
    {
        // The first instance survives scene loads. Later copies arriving with a new scene destroy
        // themselves.
        if (Instance == null)
        {
            //Some other script hasn't called Awake before us, so we are the first.
            Instance = this; // Therefore we become the Instance
            DontDestroyOnLoad(gameObject); //And the singleton instance must not be destroyed during scene changes
        }
        else if (Instance != this)
        {
            //By this point, the static Instance field won't be null. If it isn't null it must be a reference to another instance 
            Destroy(gameObject);
            return; //Don't run any more code.
        }
    }

    public GameObject manualCanvas;

    public GameObject splashCanvas;

    // Start is called before the first frame update
    void Start()
    {
        // manualCanvas and splashCanvas must be assigned in the inspector, or this throws.
        manualCanvas.SetActive(false);
    }
    public void ManualButtonClick()
    {
        manualCanvas.SetActive(true);
        splashCanvas.SetActive(false);
    }

    public void BackToMenu()
    {
        manualCanvas.SetActive(false);
        splashCanvas.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        //Quit Game Function.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            QuitGame();
        }
    }

    public void QuitGame()
    {
        Application.Quit();
    }


    public void LoadScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }


    public void NextScene()
    {
        // This relies on the build order of scenes, and the last scene has no next index.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
