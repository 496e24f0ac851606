/*
 * Button handler that replaces the current scene with "Join Party".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader2 : MonoBehaviour
{
    public void LoadScene()
    {
        SceneManager.LoadScene("Join Party");
    }
}
