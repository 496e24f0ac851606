/*
 * Button handler that replaces the current scene with "Create Party".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public void LoadScene()
    {
        SceneManager.LoadScene("Create Party");
    }

}
