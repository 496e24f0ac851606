/*
 * Every 10 seconds, plays one of three named animation states, picked at random, on this object's
 * Animator, for as long as the object lives.
 */
using UnityEngine;
using System.Collections;

public class PrinterAnimations : MonoBehaviour
{
    private Animator animator;
    private string[] animations = { "printer_spawn", "printer_bite", "printer_rotate" };

    void Start()
    {
        animator = GetComponent<Animator>();
        StartCoroutine(PlayRandomAnimation());
    }

    IEnumerator PlayRandomAnimation()
    {
        while (true)
        {
            yield return new WaitForSeconds(10f);

            // The int overload of Random.Range excludes its maximum, so each of the three entries
            // can be picked.
            string chosenAnimation = animations[Random.Range(0, animations.Length)];
            animator.Play(chosenAnimation);
        }
    }
}
