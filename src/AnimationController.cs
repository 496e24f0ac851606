/*
 * Plays a set of animations on a button click, waits for them to finish and then loads another
 * scene. Start switches every listed Animator off so nothing plays before the click. OnButtonClick
 * starts a coroutine that switches each one back on, plays its named state, and waits through
 * WaitForAnimations until none is still running. Only then does it load the scene named in
 * nouvelleScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class AnimationController : MonoBehaviour
{
    /// <summary>
    /// Serializable so the Inspector can fill the list with Animator and state-name pairs.
    /// </summary>
    [System.Serializable]
    public class ObjectAnimationPair
    {
        public Animator animator;
        public string animationName;
    }

    public List<ObjectAnimationPair> objectAnimationPairs = new List<ObjectAnimationPair>();
    public string nouvelleScene;

    void Start()
    {
        foreach (ObjectAnimationPair pair in objectAnimationPairs)
        {
            // Animators stay off until the click, so no listed animation runs when the scene
            // opens.
            pair.animator.enabled = false;
        }
    } 

    public void OnButtonClick()
    {
        StartCoroutine(LancerAnimationsLoadScene());
    }

    private System.Collections.IEnumerator LancerAnimationsLoadScene()
    {
        foreach (ObjectAnimationPair pair in objectAnimationPairs)
        {
            pair.animator.enabled = true;
            pair.animator.Play(pair.animationName);
        }

        // The scene loads only after this nested coroutine ends, once the last animation is done.
        yield return WaitForAnimations();

        SceneManager.LoadScene(nouvelleScene);
    }

    System.Collections.IEnumerator WaitForAnimations()
    {
        bool animationsEnCours = true;

        while (animationsEnCours)
        {
            animationsEnCours = false;

            foreach (ObjectAnimationPair pair in objectAnimationPairs)
            {
                // Only layer 0 is read. A normalizedTime below 1 means the current state has not
                // finished its first pass.
                if (pair.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
                {
                    animationsEnCours = true;
                    break;
                }
            }

            // The yield comes after the check, so an empty list still waits one frame before the
            // scene loads.
            yield return null;
        }
    }
}
