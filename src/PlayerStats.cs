using UnityEngine;

public class PlayerStats : MonoBehaviour
{
    public float health = 100f;
    public bool isCrouching;
    private bool dead;

    /// <summary>
    /// The hit that brings health to 0 kills once: the game state counts the death, and the
    /// weapon and the refill stop.
    /// </summary>
    public void TakeDamage(float damage)
    {
        if (dead)
        {
            return;
        }
        health -= damage;
        if (health <= 0)
        {
            dead = true;
            GameObject.Find("GameState").GetComponent<GameState.GameStateMachine>().NotifyDeadPlayer();
            GetComponentInChildren<WeaponController>().dead = true;
            GetComponent<waterRefill>().dead = true;
        }
    }
}
