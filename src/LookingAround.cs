/*
 * Idle state that turns the enemy 45 degrees left, then across to 45 degrees right, then back, and
 * hands control back to patrol. Enter splits tempsAttente into three turns run by a coroutine on
 * the state machine. The rest of the wait is given to Enemy.ReprendrePatrouille. Exit stops the
 * coroutine, so leaving early, for example to chase, skips ResumePatrol.
 */
using System.Collections;
using Ennemis.States;
using UnityEngine;

public class LookingAround : EnemyBaseState
{
    private float tempsAttente;
    private float rotationTime;
    private float totalTime;
    private Quaternion rotationInitiale;
    private Quaternion rotationCibleGauche;
    private Quaternion rotationCibleDroite;
    public Animator animation;
    private const float Angle = 45;
    private const float TimeSlice = 1.2f;
    private const int RotationNb = 3;
    private Coroutine lookAroundRoutine;

    public LookingAround(float tempsAttente)
    {
        this.tempsAttente = tempsAttente;
    }

    public override void Enter()
    {
        animation = Enemy.transform.Find("zombie").GetComponent<Animator>();

        rotationInitiale = Enemy.transform.rotation;
        rotationCibleGauche = rotationInitiale * Quaternion.Euler(0f, -Angle, 0f);
        rotationCibleDroite = rotationInitiale * Quaternion.Euler(0f, Angle, 0f);
        // For example, tempsAttente 6 gives totalTime 6 / 1.2 = 5 and 5 / 3 ≈ 1.67 seconds per
        // turn. The remaining 1 second is waited out in ReprendrePatrouille.
        totalTime = tempsAttente / TimeSlice;
        rotationTime = totalTime / RotationNb;
        // Coroutines need a MonoBehaviour, and the state machine provides it.
        lookAroundRoutine = StateMachine.StartCoroutine(LookAround());
    }

    public override void Perform()
    {
        
    }

    public override void Exit()
    {
        if (lookAroundRoutine != null)
        {
            StateMachine.StopCoroutine(lookAroundRoutine);
        }
    }

    void ResumePatrol()
    {
        // Snaps back to the start rotation, because the last turn can stop just short of it.
        Enemy.transform.rotation = rotationInitiale;
        Enemy.ReprendrePatrouille(tempsAttente - totalTime);
    }

    IEnumerator LookAt(Quaternion from, Quaternion to, int n = 3)
    {
        var passedTime = 0f;

        while(passedTime < rotationTime)
        {
            // The loop ends before passedTime / rotationTime reaches 1. The next turn starts from
            // its exact target, which hides the gap.
            Enemy.transform.rotation = Quaternion.Slerp(from, to, passedTime / rotationTime);
            passedTime += Time.deltaTime;
            yield return null;
        }
    }

    IEnumerator LookAround()
    {
        animation.Play("Idle");
        yield return LookAt(rotationInitiale, rotationCibleGauche);
        yield return LookAt(rotationCibleGauche, rotationCibleDroite);
        yield return LookAt(rotationCibleDroite, rotationInitiale);

        ResumePatrol();
    }
}
