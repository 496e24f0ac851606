/*
 * Holds a water amount that starts at initialWater; AddWater caps it at maxWater and RemoveWater
 * keeps it from going below 0.
 */
using UnityEngine;

public class waterStock : MonoBehaviour
{
    public float maxWater = 100f;
    public float currentWater;
    public float initialWater = 100f;

    // Start is called before the first frame update
    void Start()
    {
        currentWater = initialWater;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void AddWater(float amount)
    {
        currentWater += amount;
        if (currentWater > maxWater)
        {
            currentWater = maxWater;
        }
    }

    /// <summary>
    /// Returns false only when the removal goes below zero, e.g. 5 minus 8 is set to 0 and returns
    /// false; landing exactly on 0 returns true.
    /// </summary>
    public bool RemoveWater(float amount)
    {
        currentWater -= amount;
        if (currentWater < 0)
        {
            currentWater = 0;
            return false;
        } else
        {
            return true;
        }

    }
}
