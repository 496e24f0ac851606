using UnityEngine;
using UnityEngine.SceneManagement;

public class SoloMode : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LoadScene()
    {
        // Loads "SampleScene" without setting any host, server or client flag.
        SceneManager.LoadScene("SampleScene");
    }

}
