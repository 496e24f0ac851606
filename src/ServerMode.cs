/*
 * Sets the static isServer flag, which Network_Button reads to start a server, then loads
 * "Base-abaalba".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ServerMode : MonoBehaviour
{
    public static bool isServer;
    public void LoadScene()
    {
        isServer = true;
        SceneManager.LoadScene("Base-abaalba");
    }
}
