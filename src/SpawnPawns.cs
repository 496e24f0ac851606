/*
 * At start, places a random number of enemy prefabs inside a circle on the XZ plane around this
 * object and gives each NavMeshAgent a random speed.
 */
using UnityEngine;
using UnityEngine.AI;

public class SpawnPawns : MonoBehaviour
{
    public int minSpawnCount = 10;
    public int maxSpawnCount = 30;
    public float rayonSpawn = 5;

    public GameObject ennemiPrefab;


    void Start()
    {
        
        // The int Random.Range excludes its maximum, so the +1 lets maxSpawnCount itself be drawn.
        // The defaults give 10 to 30.
        int initialZombieCount = Random.Range(minSpawnCount, maxSpawnCount + 1);

        for (int i = 0; i < initialZombieCount; i++)
        {
            Vector2 spawnCercle = Random.insideUnitCircle * rayonSpawn;

            Vector3 spawnPosition = new Vector3(transform.position.x + spawnCercle.x, transform.position.y, transform.position.z + spawnCercle.y);

            GameObject newZombieObject = Instantiate(ennemiPrefab, spawnPosition, Quaternion.identity);

            NavMeshAgent newZombie = newZombieObject.GetComponent<NavMeshAgent>();

            // Both bounds are ints, so the speed is 5 or 6, never 7.
            newZombie.speed = Random.Range(5, 7);

        }
    }
}
