using UnityEngine;

public class Trappe : MonoBehaviour
{
    public Animator animator;
    public bool done;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        // Disabled at start so the animation waits until Animate is called.
        animator.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Animate()
    {
        // Enable the animator component to play the animation
        if (!done)
        {
            // done makes this one-shot. After StopLoop, Animate cannot restart the animator.
            done = true;
            animator.enabled = true;
            Debug.Log("La trappe est ouverte !");
        }
            
    }

    public void StopLoop()
    {
        animator.enabled = false;
    }
}
