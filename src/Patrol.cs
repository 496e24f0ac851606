using Ennemis.States;
using UnityEngine;

public class Patrol : EnemyBaseState
{
    public int waypointIndex;
    public float waitTimer;
    public float tempsAttente;
    public float tempsAttenteMin = 5f;
    public float tempsAttenteMax = 10f;
    private bool lookingAround;
    private bool lookedAround;
    public Animator animation;

    public override void Enter()
    {
        animation = Enemy.transform.Find("zombie").GetComponent<Animator>();

        // Guards the modulo in PatrolCycle, which would divide by zero with no waypoints.
        if (Enemy.path.waypoints.Count == 0)
        {
            Debug.LogError("Le chemin de patrouille n'est pas defini ou ne contient aucun point.");
            StateMachine.enabled = false;
            return;
        }
        Enemy.Agent.speed = 6;
        lookingAround = false;
    }

    public override void Perform()
    {
        PatrolCycle();
    }

    public void PatrolCycle()
    {
        animation.Play("Walk");

        // The timer gives the agent a second after each new destination before arrival is tested.
        waitTimer += Time.deltaTime;

        if (Enemy.Agent.remainingDistance < 0.2f && !lookingAround && waitTimer > 1f)
        {
            // Change la position de sa DestinationEnnemis uniquement pour les capitaines
            if (Enemy.isCaptain)
            {
                // Captains move the waypoint they just reached to a new random spot.
                Enemy.dynamicPath.ChangeWaypoint(waypointIndex);
            }

            // Test si il regarde autour de lui uniquement si il ne tourne pas autour du waypoint randomisé
            // Le zombie a une chance sur 2.5 de regarder autour de lui
            if(Random.value <= 0.4f && !Enemy.isCaptain && !lookedAround)
            {
                // The float overload includes both ends, so the wait is 5 to 10 seconds.
                float attente = Random.Range(tempsAttenteMin, tempsAttenteMax);
                StateMachine.ChangeState(new LookingAround(attente));
                lookingAround = true;
                lookedAround = true;
                waitTimer = 0;
            }
            else
            {
                // Wraps around, so the path loops: with 4 waypoints, index 3 goes back to 0.
                waypointIndex = (waypointIndex + 1) % Enemy.path.waypoints.Count;
                Enemy.Agent.SetDestination(Enemy.path.waypoints[waypointIndex].position);
                waitTimer= 0;
                lookedAround = false;
            }
        }
    }
}
