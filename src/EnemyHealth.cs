/*
 * Tracks an enemy's health, takes damage from particle hits and replaces the enemy with a prefab
 * when it dies. TakeDamage subtracts and calls Die once health is at or below zero. Die spawns the
 * replacement, removes the object from the shared captain or pawn list by its tag and destroys it.
 * Those lists feed the wave logic in Spawn, so the removal is what counts a kill.
 */
using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    public float maxHealth = 100f; 
    public float currentHealth;
    public float yOffSet = 3f;
    public float damageAmount = 1f; 

    public GameObject replacementPrefab; 
    private bool dead;

    void Start()
    {
        currentHealth = maxHealth;
        
    }

    /// <summary>
    /// The parameter hides the damageAmount field, so callers choose the amount. Only
    /// OnParticleCollision passes the field.
    /// </summary>
    public void TakeDamage(float damageAmount)
    {
        
        currentHealth -= damageAmount;
        if (currentHealth <= 0)
        {
            Die();
        }
    }

    void Die()
    {
        // Destroy waits for the end of the frame, so a later hit in that frame must not die again.
        if (dead) return;
        dead = true;
        if (replacementPrefab != null)
        {
            // The replacement appears yOffSet units above the enemy and keeps its rotation.
            Instantiate(replacementPrefab, new Vector3(transform.position.x, transform.position.y + yOffSet, transform.position.z), transform.rotation);
            
        }

        // Removal is chosen by tag, so an object tagged neither "Capitaine" nor "Pawn" stays in
        // any list it was added to.
        if (tag == "Capitaine")
        {
            EnemyPawn.capitaines.Remove(this.gameObject);
        }
        if (tag == "Pawn")
        {
            EnemyPawn.pawns.Remove(this.gameObject);
        }
        
        Destroy(gameObject); 
    }

    void OnParticleCollision(GameObject other)
    {
      // Each particle collision message applies one damageAmount. The default is 1, so 100 hits
      // drain a default 100 health.
      TakeDamage(damageAmount);
    }
}
