using UnityEngine;

/// <summary>
/// Refills this object's waterStock while a collider tagged "Refill" lies within 1 unit.
/// refillAmount is added per frame, not per second.
/// </summary>
public class waterRefill : MonoBehaviour
{
    public float refillAmount = 10f;
    public waterStock waterStock;
    public Rigidbody player_;

    public bool dead;

    // Start is called before the first frame update
    void Start()
    {
        player_ = GetComponent<Rigidbody>();
        waterStock = GetComponent<waterStock>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!dead && this.waterStock.currentWater < this.waterStock.maxWater)
        {
            // creation d'une sphere autour du joueur

            Collider[] hitColliders = Physics.OverlapSphere(transform.position, 1f);

            // parcours des collider

            foreach (Collider hitCollider in hitColliders)
            {
                //si l'objet est un collectable 
                if (hitCollider.gameObject.tag == "Refill")
                {
                    this.waterStock.currentWater += refillAmount;

                    if (this.waterStock.currentWater > this.waterStock.maxWater)
                    {
                        this.waterStock.currentWater = this.waterStock.maxWater;
                    }

                    // Overlapping refill colliders still add refillAmount only once per frame.
                    break;
                }
            }
        }
    }
}
