/*
 * Decides when an enemy notices a player and switches its state machine between Patrol and
 * FollowGameObject. Each frame, for every player within sightDistance, three checks run.
 * DetectInZone handles the close detection sphere, which gives instant aggro or sends the enemy to
 * check a noise. LookForPlayer builds up detectionValue while the player is in the view cone, then
 * lets it fall. PawnSawPlayer copies the alert of any pawn inside the sphere. The aggro flag makes
 * each switch happen once. ReprendrePatrouille is called by LookingAround to return to patrol
 * after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;


public class Enemy : MonoBehaviour
{
    [SerializeField] public Path path;
    
    public EnemyStateMachine enemyStateMachine;
    public NavMeshAgent Agent { get; private set; }
    /// <summary>
    /// Static, so one player list is shared by every Enemy and read by EnemyPawn too.
    /// </summary>
    public static List<GameObject> players = new List<GameObject>();

    public float sightDistance = 30;
    public float fieldOfView = 45;
    /// <summary>
    /// Kept between 0 and 1. Reaching 1 starts the chase, and falling back to 0 while chasing
    /// returns the enemy to patrol.
    /// </summary>
    private float detectionValue;
    private bool aggro;
    /// <summary>
    /// True while the enemy walks to where it sensed an unseen player. LookForPlayer is skipped
    /// during that time.
    /// </summary>
    private bool checkNoise;
    private GameObject detectionZone;
    public DynamicPath dynamicPath;
    public bool isCaptain = false; 

    void Start()
    {
        enemyStateMachine = GetComponent<EnemyStateMachine>();
        Agent = GetComponent<NavMeshAgent>();
        // The prefab needs a child named "DetectionRange" with a SphereCollider, or this line
        // throws.
        detectionZone = transform.Find("DetectionRange").gameObject;
    }

    void Update()
    {
        DetectPlayer();
    }

    public void DetectPlayer()
    {
        if (players != null)
        {
            foreach(GameObject p in players)
            {
                if(Vector3.Distance(transform.position, p.transform.position) <= sightDistance)
                {
                    DetectInZone(p);
                    if (!checkNoise)
                    {
                        LookForPlayer(p);
                    }
                    PawnSawPlayer();
                }
            }
        }
    }

    public void DetectInZone(GameObject other)
    {
        if (Agent.remainingDistance == 0 && checkNoise)
        {
            checkNoise = false;
        }

        // A crouching player shrinks the sphere's x scale from 12 to 6, so it must come much
        // closer to be sensed.
        if (other.GetComponent<PlayerMovement>().playerStats.isCrouching)
        {
            detectionZone.transform.localScale = new Vector3(6, 1, 1);
        }
        else
        {
            detectionZone.transform.localScale = new Vector3(12, 1, 1);
        }

        Vector3 closestPoint = detectionZone.GetComponent<SphereCollider>().ClosestPoint(other.transform.position);

        // ClosestPoint gives back the point itself when it lies inside the collider, so this
        // equality is the inside test.
        if (closestPoint == other.transform.position)
        {
            // Vector3.Angle never goes above 180, so a view angle of 180 reduces the check to the
            // clear-line raycast.
            if (CanSeePlayer(other, 180))
            {
                detectionValue = 1;
                if (!aggro)
                {
                    checkNoise = false;
                    enemyStateMachine.ChangeState(new FollowGameObject(other));
                    aggro = true;
                }
            }
            else if (!aggro)
            {
                checkNoise = true;
                // Unseen but close: the agent walks to the player's position, and checkNoise holds
                // until remainingDistance reaches 0.
                Agent.SetDestination(closestPoint);
            }
        }
    }

    public void LookForPlayer(GameObject player)
    {
        if(CanSeePlayer(player, fieldOfView))
        {
            Vector3 direction = player.transform.position - transform.position;
            float distance = Vector3.Distance(transform.position, player.transform.position);
            float angle = Vector3.Angle(direction, transform.forward);

            // The gain is faster when the angle is small and the player is near. For example,
            // angle 10, distance 10 and deltaTime 0.02 give 0.02 / 1.01 / 4 × 10 ≈ 0.05 per frame,
            // so about 20 frames to fill.
            detectionValue += Time.deltaTime / (0.1f * angle + 0.01f) / (0.4f * distance) * 10f;
            detectionValue = Math.Min(detectionValue, 1f);
        }
        else if (detectionValue > 0)
        {
            // Outside the view cone the value falls by 1 every 5 seconds, so a full meter empties
            // in 5 seconds.
            detectionValue = Math.Max(detectionValue - Time.deltaTime / 5f, 0f);
        }

        if (detectionValue >= 1 && !aggro)
        {
            enemyStateMachine.ChangeState(new FollowGameObject(player));
            aggro = true;
        }

        if (detectionValue <= 0 && aggro)
        {
            // The same Patrol instance is reused, so its waypoint index carries on from where it
            // was.
            enemyStateMachine.ChangeState(enemyStateMachine.PatrolState);
            aggro = false;
        }
    }

    public bool CanSeePlayer(GameObject player, float viewAngle)
    {
  
        Vector3 direction = player.transform.position - transform.position;
        float angle = Vector3.Angle(direction, transform.forward);

        // Angle is unsigned, from 0 to 180, so the lower bound always holds and only the upper one
        // filters.
        if (angle >= -viewAngle && angle <= viewAngle && PlayerHit(player.transform)) // Le joueur est trouvé et pas caché par un objet
        {
           
            Ray rayon = new Ray(transform.position + Vector3.up, direction);
            Debug.DrawRay(rayon.origin, rayon.direction * sightDistance);
            return true;
        }

        return false;
    }


    private bool PlayerHit(Transform objectOfInterest)
    {
        var direction = objectOfInterest.position - transform.position;

        // The ray stops at the player or at sightDistance, whichever is closer, so things behind
        // the player are ignored.
        float raycastDistance = direction.magnitude < sightDistance ? direction.magnitude : sightDistance;

        Ray ray = new Ray(transform.position, direction.normalized);
        // At most 16 hits are kept per ray.
        RaycastHit[] hits = new RaycastHit[16];
        int hitCount = Physics.RaycastNonAlloc(ray, hits, raycastDistance);

        // Nothing in the way within range counts as seeing the player.
        if (hitCount == 0)
            return true;

        // The hits come unsorted, so they are sorted by distance and the nearest decides: a Player
        // tag means visible, and any other tag means blocked.
        Array.Sort(hits, 0, hitCount, Comparer<RaycastHit>.Create((a, b) => a.distance.CompareTo(b.distance)));
        foreach(var hit in hits)
        {
            if (hit.transform.gameObject.tag == "Player")
                return true;
            else
                return false;
        }

        return false;
    }

    // Si ya un pawn a proximité qui à vu le player alors detect
    private void PawnSawPlayer()
    {
        foreach(GameObject p in EnemyPawn.pawns)
        {
            // Same inside-the-sphere test as DetectInZone, here applied to each pawn's position.
            if(detectionZone.GetComponent<SphereCollider>().ClosestPoint(p.transform.position) == p.transform.position)
            {
                if (p.GetComponent<EnemyPawn>().playerDetected)
                {
                    detectionValue = 1;
                    if (!aggro)
                    {
                        checkNoise = false;
                        enemyStateMachine.ChangeState(new FollowGameObject(p.GetComponent<EnemyPawn>().playerRef));
                        aggro = true;
                    }
                }
            }
        }

    }

    public void ReprendrePatrouille(float tempsAttente)
    {
        StartCoroutine(AttenteEtReprise(tempsAttente));
    }

    /// <summary>
    /// Runs on this MonoBehaviour, so the wait goes on even after the state that asked for it has
    /// been left.
    /// </summary>
    private IEnumerator AttenteEtReprise(float tempsAttente)
    {
        yield return new WaitForSeconds(tempsAttente);

        enemyStateMachine.ChangeState(enemyStateMachine.PatrolState);

    }

}
