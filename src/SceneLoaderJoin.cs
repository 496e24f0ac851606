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
        // Only the first press reads ipTxt. Later presses keep that first static address.
        if (ip_input == null)
            ip_input = ipTxt.text;

        isClient = true;
        SceneManager.LoadScene("Base-abaalba");
        
    }
}
