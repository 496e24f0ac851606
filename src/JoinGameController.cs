using UnityEngine;
using UnityEngine.UI;

public class JoinGameController : MonoBehaviour
{
    public InputField ipAddressInputField;  // Champ de texte pour saisir l'adresse IP
    public static string ipAddress;

    // Méthode appelée lorsqu'on clique sur le bouton "Join"
    public void OnJoinButtonPressed()
    {
        // Static, so the typed address outlives a scene change.
        ipAddress = ipAddressInputField.text;
        SceneLoaderJoin.ip_input = ipAddress;

    }
}
