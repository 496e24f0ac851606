/*
 * When a collider with the same tag as playerPrefab touches this object, the networked scene
 * manager loads "BossFight" as a single scene, replacing the loaded ones, and every object tagged
 * "Player" is moved to (0, 1, 0).
 */
using UnityEngine;
using Unity.Netcode;
using UnityEngine.SceneManagement;

public class BossSceneTrigger : MonoBehaviour
{
    [SerializeField] private GameObject playerPrefab;

    void OnCollisionEnter(Collision collision)
    {
        // Vérifie si l'objet rentrant en collision est un player
        if (collision.gameObject.CompareTag(playerPrefab.tag))
        {
            NetworkManager.Singleton.SceneManager.LoadScene("BossFight", LoadSceneMode.Single);

            var players = GameObject.FindGameObjectsWithTag("Player");

            foreach (var player in players)
            {
                player.GetComponent<NetworkObject>().transform.position = new Vector3(0f, 1, 0f);
            }

            Debug.Log("Trigger");
        }
    }
}
