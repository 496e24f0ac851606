/*
 * Sets the static isHost flag, which Network_Button reads to start a host, then loads
 * "Base-abaalba".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HostMode : MonoBehaviour
{
    public static bool isHost;


    public void LoadScene()
    {
        isHost = true;
        SceneManager.LoadScene("Base-abaalba");
    }
}
