using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChangeController : MonoBehaviour
{
    public float delayInSeconds = 2f; // le délai en secondes
    public string StartScene;

    // Start is called before the first frame update
    void Start()
    {
        // Appeler la méthode ChangeScene après un délai
        Invoke("ChangeScene", delayInSeconds);
    }

    /// <summary>
    /// Invoked by name from Start, so renaming this method cancels the delayed load.
    /// </summary>
    void ChangeScene()
    {
        // Charger la scène suivante
        SceneManager.LoadScene(StartScene);
    }
}
