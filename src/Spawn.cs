/*
 * Runs the waves. When no pawns or captains remain, a cooldown starts. When it ends, the next wave
 * starts with one more zombie than before, up to maxWave waves. Update refreshes the three
 * counters each frame and moves to GameState Win once the last wave is cleared. The cooldown flag
 * decides whether another wave can start and whether cooldownCounter counts down. Tracing from
 * currentWave 0 with 4 zombies: the first cooldown raises the count to 5, and wave 1 spawns 5.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class Spawn : MonoBehaviour
{
    public int initialZombiePerWave = 4;
    public float spawnDelay = 0.5f;
    public int maxWave = 3;
    public float waveCooldown = 10;
    public float rayonSpawn = 5;

    [SerializeField]
    private TextMeshProUGUI capitainesNb;
    [SerializeField]
    private TextMeshProUGUI pawnsNb;
    [SerializeField]
    private TextMeshProUGUI wavesNb;

    public int currentZombiePerWave;
    public int currentWave;
    public bool inCooldown;
    public float cooldownCounter;

    public GameObject zombiePrefab;
    
    private GameState.GameStateMachine _gameState;

    void Start()
    {
        _gameState = GameObject.Find("GameState")
            .GetComponent<GameState.GameStateMachine>();
        currentZombiePerWave = initialZombiePerWave;
    }

    void StartNextWave()
    {
        currentWave += 1;
        // The game state switches before spawning, and each zombie then appears spawnDelay seconds
        // after the previous one.
        _gameState.ChangeState(new GameState.Wave());

        StartCoroutine(SpawnWave());
    }

    IEnumerator SpawnWave()
    {
        for (int i = 0; i < currentZombiePerWave; i++)
        {
            Vector2 spawnCircle2D = Random.insideUnitCircle * rayonSpawn;

            // The unit-circle sample is laid on the XZ plane at the spawner's height.
            Vector3 spawnPosition = new Vector3(transform.position.x + spawnCircle2D.x, transform.position.y, transform.position.z + spawnCircle2D.y);

            Instantiate(zombiePrefab, spawnPosition, Quaternion.identity);

            yield return new WaitForSeconds(spawnDelay);
        }

    }

    private void Update()
    {
        capitainesNb.SetText(EnemyPawn.capitaines.Count.ToString());
        pawnsNb.SetText(EnemyPawn.pawns.Count.ToString());
        // Shows waves left. With maxWave 3, it reads 3 before the first wave and 0 after the third
        // starts.
        wavesNb.SetText((maxWave - currentWave).ToString());

        // Both the last wave started and a cooldown running means the final wave's enemies are all
        // gone. This runs every frame while that holds.
        if (currentWave >= maxWave && inCooldown)
        {
            print("c bon vou zave gagnai");
            _gameState.ChangeState(new GameState.Win());
        }

        // The !inCooldown guard keeps a second cooldown coroutine from starting while one is
        // running.
        if (EnemyPawn.pawns.Count == 0 && EnemyPawn.capitaines.Count == 0 && !inCooldown) 
        {
            StartCoroutine(WaveCooldown());
        }
        
        if (inCooldown)
        {
            cooldownCounter -= Time.deltaTime;
        }
        else
        {
            // Held at the full value outside cooldown, so each cooldown counts down from
            // waveCooldown.
            cooldownCounter = waveCooldown;
        }
    }

    IEnumerator WaveCooldown()
    {
        inCooldown = true;
        yield return new WaitForSeconds(waveCooldown);
        inCooldown = false;
        // Incremented even when no wave follows, but then it is never used.
        currentZombiePerWave += 1;
        if (currentWave < maxWave) StartNextWave();
    }
}
