/*
 * Gives one Enemy its own patrol path whose waypoints it moves to random points on the NavMesh.
 * Awake makes a copy of the path prefab and gives it to the Enemy, so moving one enemy's waypoints
 * never changes another's. Start moves waypoint 1 straight away. Patrol later calls ChangeWaypoint
 * for captains each time one reaches its target.
 */
using UnityEngine;
using UnityEngine.AI;

public class DynamicPath : MonoBehaviour
{
    public float rayon = 50;
    private Path path;
    private Enemy enemy;

    void Awake()
    {
        Path pathAsset = Resources.Load<Path>("Prefab/Ennemis/Patrouilles/PatrouilleDyna");
        // The copy is made in Awake, so the Enemy already holds its path before any Start or
        // Patrol.Enter reads it.
        path = Instantiate(pathAsset);
        enemy = GetComponent<Enemy>();
        enemy.path = path;

        enemy.dynamicPath = this;
    }
    void Start()
    {
        // Index 1 means the path prefab needs at least two waypoints.
        ChangeWaypoint(1);
    }

    public void ChangeWaypoint(int id)
    {
        enemy.path.waypoints[id].transform.position = RandomDestination();
    }
    

    public Vector3 RandomDestination()
    {
        NavMeshHit hit;
        // Picks a point inside a sphere of radius rayon around the enemy, then takes the nearest
        // NavMesh point within rayon of it, using area mask 1.
        NavMesh.SamplePosition(Random.insideUnitSphere * rayon + transform.position, out hit, rayon, 1);
        return hit.position;
    }
}
