/*
 * Shows the "Surpris" prefab above an object for a set time, then destroys it. The static
 * Instantiate loads the prefab, parents it, positions and scales it, and sets the delay. Start
 * runs later, so DestroySelf waits with the delay given here and not the default of 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SurpriseMark : MonoBehaviour
{
    private float delaiDestruct = 2;

    void Start()
    {
        StartCoroutine(DestroySelf());
    }

    IEnumerator DestroySelf()
    {
        yield return new WaitForSeconds(delaiDestruct);
        Destroy(gameObject);
    }

    public static void Instantiate(Transform parent, float delai, float height, Vector3 scale)
    {
        // This one-argument call resolves to the inherited Object.Instantiate, not to the static
        // method it is written in.
        GameObject surprise = Instantiate(Resources.Load<GameObject>("Prefab/Ennemis/Surpris"));
        surprise.transform.parent = parent;
        // localPosition puts the mark height units straight above the parent's origin.
        surprise.transform.localPosition = new Vector3(0, height, 0);
        surprise.transform.localScale = scale;
        surprise.GetComponent<SurpriseMark>().delaiDestruct = delai;
    }
}
