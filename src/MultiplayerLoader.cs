/*
 * Button handler that replaces the current scene with "MultiPlayerMode".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MultiplayerLoader : MonoBehaviour
{
    public void LoadScene()
    {
        SceneManager.LoadScene("MultiPlayerMode");
    }
}
