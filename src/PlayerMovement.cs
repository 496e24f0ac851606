using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float speed = 6f;
    public float mouseSensitivity = 100f;
    public PlayerStats playerStats;

    void Awake()
    {
        playerStats = GetComponent<PlayerStats>();
    }

    void Start()
    {
        // The enemies look for the players in this shared list.
        Enemy.players.Add(gameObject);
    }

    void Update()
    {
        playerStats.isCrouching = Input.GetKey(KeyCode.LeftControl);

        transform.rotation = transform.rotation * Quaternion.Euler(0, Input.GetAxis("Mouse X") * mouseSensitivity * Time.deltaTime, 0);
        // Moves on the ground, relative to where the player faces.
        Vector3 move = transform.rotation * new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
        move.y = 0;
        transform.position = transform.position + move * speed * Time.deltaTime;
    }

    void OnDestroy()
    {
        Enemy.players.Remove(gameObject);
    }
}
