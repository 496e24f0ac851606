/*
 * Chase-and-attack state for an Enemy aimed at one GameObject, normally a player. Enter speeds the
 * agent up to 8, shows a surprise mark and caches the target's PlayerStats. Perform runs two
 * timers. One updates the agent's destination about every 0.2 seconds. The other allows one attack
 * check about every 0.8 seconds, which either knocks back and damages a target within 3 units or
 * plays the walk animation.
 */
using Ennemis.States;
using UnityEngine;

public class FollowGameObject : EnemyBaseState
{
    private GameObject objectToFollow;
    public Animator animation;
    private PlayerStats stats;
    private float delai = 0;
    private float attackDelai = 0;
    private bool canAttack = false;
    
    public FollowGameObject(GameObject objectToFollow)
    {
        this.objectToFollow = objectToFollow;
    }

    public override void Enter()
    {
        animation = Enemy.transform.Find("zombie").GetComponent<Animator>();

        SurpriseMark.Instantiate(Enemy.transform, 2f, 1f, new Vector3(1, 1, 1));
        Enemy.Agent.speed = 8;
        // The followed object must carry PlayerStats and a Rigidbody, or Perform throws on attack.
        stats = objectToFollow.GetComponent<PlayerStats>();
    }

    public override void Perform()
    {
        delai += Time.deltaTime;

        if(delai > 0.2f)
        {
            // Within 2.5 units the old destination is kept, so the agent does not keep re-pathing
            // onto the target.
            if(Vector3.Distance(Enemy.transform.position, objectToFollow.transform.position) > 2.5f )
            {
                Enemy.Agent.SetDestination(objectToFollow.transform.position);
            }
            delai = 0;
        }

        attackDelai += Time.deltaTime;

        // canAttack is cleared again in the block below, so attacks come at most once per roughly
        // 0.8 seconds.
        if(attackDelai > 0.8f && !canAttack)
        {
            canAttack = true;
        }

        if(canAttack)
        {
            if(Vector3.Distance(Enemy.transform.position, objectToFollow.transform.position) < 3f)
            {
                // Takes the normalized direction, then replaces its y with 0.3, so the push always
                // lifts a little whatever the height difference.
                Vector3 forceN = (objectToFollow.transform.position - Enemy.transform.position).normalized;
                forceN.y = 0.3f;
                objectToFollow.GetComponent<Rigidbody>().AddForce(forceN * 1000);
                stats.TakeDamage(10);
                animation.Play("Attack");
            }
            else
            {
                animation.Play("Walk");
            }
            
            attackDelai = 0;
            canAttack = false;
        }
    }
}
