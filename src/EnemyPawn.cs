using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Follower zombie that tracks the nearest captain and sets playerDetected when a player or an
/// alerted neighbour is in its zone.
/// </summary>
public class EnemyPawn : MonoBehaviour
{
    /// <summary>
    /// Shared by all enemies. EnemyHealth removes dead entries, and Spawn counts them to end a
    /// wave.
    /// </summary>
    public static List<GameObject> capitaines = new List<GameObject>();
    public static List<GameObject> pawns = new List<GameObject>();
    public EnemyHealth health;

    private EnemyPawnStateMachine stateMachine;
    public NavMeshAgent Agent { get; private set; }

    public GameObject target; // Pour la détection de quel capitaine est le plus proche 
    public float waitBeforeCheck = 0.5f;
    private float timer; // Pour pas que ça spam dans le detect
    private float lastSaw; // pour debug le pawn qui voit son partenaire derrière lui
    private GameObject detectionZone;
    public bool playerDetected;
    public GameObject playerRef;


    // Start is called before the first frame update
    void Start()
    {
        health = GetComponent<EnemyHealth>();
        stateMachine = GetComponent<EnemyPawnStateMachine>();
        Agent = GetComponent<NavMeshAgent>();
        // At least one captain must already be registered when the pawn starts.
        target = capitaines[0];
        gameObject.transform.Find("zombie").GetComponent<Animator>().Play("Walk");
        detectionZone = transform.Find("DetectionRange").gameObject;
        pawns.Add(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        lastSaw += Time.deltaTime;
        timer += Time.deltaTime;
        // Checks run every waitBeforeCheck seconds, 0.5 by default, rather than every frame.
        if (timer > waitBeforeCheck)
        {
            checkSurroundings();
            detectPlayers();
            timer = 0;
        }
    }

    private void checkSurroundings()
    {
        if (target == this.gameObject && capitaines.Count > 0) // Premier capitaine dans la spawn list si le pawn est mort 
        {
            target = capitaines[0];
        }
        if (target == this.gameObject)
        {
            return;
        }
        // A missing target counts as infinitely far, so any captain replaces it.
        float nearestDistance = target == null ? float.PositiveInfinity : Vector3.Distance(transform.position, target.transform.position);
        
        foreach (GameObject c in capitaines)
        {
            if (Vector3.Distance(transform.position, c.transform.position) < nearestDistance)
            {
                target = c;
                nearestDistance = Vector3.Distance(transform.position, c.transform.position);
            }
        }
        // States are compared by type name. When its captain is chasing and this pawn is
        // following, the pawn switches to Attack.
        if (target != null && target.GetComponent<Enemy>().enemyStateMachine.ActiveState.GetType().ToString() == "FollowGameObject" && stateMachine.ActiveState.GetType().ToString() == "FollowTarget")
        {
            stateMachine.ChangeState(new Attack());
        }
        NeighbourSawPlayer();
    }


    private void detectPlayers()
    {
        if (Enemy.players != null)
        {
            foreach (GameObject p in Enemy.players)
            {
                // A new sighting requires playerDetected to be false, so the mark appears once per
                // detection.
                if (detectionZone.GetComponent<SphereCollider>().ClosestPoint(p.transform.position) == p.transform.position && !playerDetected) // Check si le joueur est dans la detection zone
                {
                    // Ajout du surpris
                    SurpriseMark.Instantiate(transform, 2f, 0.8f, new Vector3(0.7f, 0.7f, 0.7f));

                    // Ajout de la detection en tant que telle
                    playerDetected = true;
                    playerRef = p;
                    lastSaw = 0f;
                } else if (playerDetected && lastSaw > 1f) // Debug le cas ou le pawn qui vois le player voit son partner derrière lui et il n'est plus détecté
                {
                    // Detection clears one second after it was set, even with the player still
                    // inside. The next check detects again and resets lastSaw.
                    playerDetected = false;
                }
            }
        }
    }
    private void NeighbourSawPlayer()
    {
        if(!playerDetected)
        {
            // Neighbours are consulted only after 5 seconds without a sighting.
            if (lastSaw > 5)
            {
                // The zone widens from 6 to 10 in x only for this neighbour check.
                detectionZone.transform.localScale = new Vector3(10, 1, 1);
                foreach (GameObject p in pawns)
                {
                    if (p.GetInstanceID() != gameObject.GetInstanceID() && detectionZone.GetComponent<SphereCollider>().ClosestPoint(p.transform.position) == p.transform.position) // Check si le pawn est dans la detection zone
                    {
                        if (p.GetComponent<EnemyPawn>().playerDetected)
                        {
                            // Ajout du surpris
                            SurpriseMark.Instantiate(transform, 2f, 0.8f, new Vector3(0.7f, 0.7f, 0.7f));

                            // Ajout de la detection en tant que telle
                            playerDetected = true;
                            // Takes the neighbour's player, so an alert spreads from pawn to pawn.
                            playerRef = p.GetComponent<EnemyPawn>().playerRef;
                            lastSaw = 0f;
                        }
                    }
                }
                // Restores the 6 scale that detectPlayers relies on.
                detectionZone.transform.localScale = new Vector3(6, 1, 1);
            }
        }
    }
}
