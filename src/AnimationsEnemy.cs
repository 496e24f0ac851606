/*
 * Gives other scripts named calls that play the "Walk", "Idle" or "Attack" state on the assigned
 * Animator.
 */
using UnityEngine;

public class AnimationsEnemy : MonoBehaviour
{
    public Animator animator; 

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void PlayWalk()
    {
        // The Animator must be assigned in the Inspector, because no code here sets it.
        animator.Play("Walk");
    }

    public void PlayIdle()
    {
        animator.Play("Idle");
    }

    public void PlayAttack()
    {
        animator.Play("Attack");
    }
}
