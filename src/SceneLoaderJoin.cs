using UnityEngine;
using UnityEngine.SceneManagement;
using Unity.Netcode.Transports.UTP;
using TMPro;

public class SceneLoaderJoin : MonoBehaviour
{
    public static bool isClient;
    public static string ip_input;
    [SerializeField] private TMP_InputField ipTxt;

    public void LoadScene()
    {
        // Each press reads ipTxt, so a join uses the address typed last.
        ip_input = ipTxt.text;

        isClient = true;
        SceneManager.LoadScene("Base-abaalba");
        
    }
}
