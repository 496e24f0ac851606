/*
 * Adds this object to the shared EnemyPawn.capitaines list when it starts, so pawns and the wave
 * counters can find it.
 */
using UnityEngine;

public class Capitaine : MonoBehaviour
{
    void Start()
    {
        EnemyPawn.capitaines.Add(this.gameObject);
    }

    
    void Update()
    {
        
    }
}
