using UnityEngine;

public class LookAtCrosshair : MonoBehaviour
{
    public Transform viseur;

    // Start is called before the first frame update
    void Start()
    {
        transform.LookAt(viseur);
    }

    // Update is called once per frame
    void Update()
    {
        // Re-aimed every frame so the object keeps facing viseur as it moves.
        transform.LookAt(viseur);
    }
}
