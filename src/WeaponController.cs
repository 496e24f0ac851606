/*
 * Turns a water spray to follow the player's yaw. While the left mouse button is held and the
 * player's waterStock has water, it drains water each frame and plays the particles; otherwise it
 * stops them. Setting dead freezes all of this.
 */
using UnityEngine;

public class WeaponController : MonoBehaviour
{

    public Transform player;
    public ParticleSystem particleGenerator;
    public waterStock waterStock;
    public float consumption = 1f;
    public bool dead;

    // Start is called before the first frame update
    void Start()
    {
        particleGenerator = GetComponent<ParticleSystem>();
        particleGenerator.Stop();
        waterStock = player.GetComponent<waterStock>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!dead)
        {
            // Only the Y angle comes from the player; X and Z keep this object's own values.
            this.transform.rotation = Quaternion.Euler(new Vector3(this.transform.rotation.eulerAngles.x, player.rotation.eulerAngles.y, this.transform.rotation.eulerAngles.z));

            if (waterStock.currentWater > 0f && Input.GetMouseButton(0))
            {
                // Scaling by deltaTime makes the drain per second, not per frame: with consumption
                // 1 that is 100 units a second.
                waterStock.RemoveWater(consumption * Time.deltaTime * 100f);
                if (!particleGenerator.isPlaying)
                    particleGenerator.Play();
            }
            else
            {
                if (!Input.GetMouseButton(0) || waterStock.currentWater <= 0)
                    particleGenerator.Stop();
            }
        }
    }
}
