/*
 * Button handler that replaces the current scene with "AccueilParty".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader3 : MonoBehaviour
{
    public void LoadScene()
    {
        SceneManager.LoadScene("AccueilParty");
    }
}
