using UnityEngine;
using UnityEngine.SceneManagement;

public class BackMm : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Loads "MultiPlayerMode" by name, so that scene must be in the build settings.
    /// </summary>
    public void LoadScene()
    {
        SceneManager.LoadScene("MultiPlayerMode");
    }
}
