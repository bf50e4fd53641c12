/*
 * Runs an NPC that moves with a NavMeshAgent: Start generates a two-point patrol and starts the
 * Patrol coroutine, and taking damage can switch it to chasing and attacking its target. Patrol
 * and Follow are polling loops that keep running only while `activity` and `state` still hold
 * their values, so changing either field is how one loop ends and another takes over. Arrival
 * logic goes through the shared `ActionMethod` callback, which Follow and CheckDestinationReached
 * invoke once the NPC is close enough. `destination_reached` and `target_distance` are shared by
 * both arrival checks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using Random = UnityEngine.Random;

public class NPC_AI : MonoBehaviour
{
    public enum Activity { Inactive, Chase, Patrol }
    /// <summary>
    /// Attack setting this to Chase makes the Patrol loop exit the next time it wakes.
    /// </summary>
    public Activity activity = Activity.Inactive;

    // enemy, unknown, acquaintance, ally
    public enum Type { enemy = -1, unknown, acquaintance, ally }
    public Type type = Type.unknown;

    // hostile, normal, paceful
    public enum Behaviour { hostile = -1, normal, paceful }
    /// <summary>
    /// Any value other than paceful makes TakeDamage start an attack.
    /// </summary>
    public Behaviour behaviour;

    // Dead, Alive
    public enum State { Dead = -1, Alive = 0 }
    public State state = State.Alive;

    public List<Vector3> patrol_points;
    /// <summary>
    /// Attack passes this as Follow's stop distance, so the NPC strikes once it is within this
    /// range.
    /// </summary>
    public float attack_distance;

    public int health = 100;
    public float attack_damage = 10f;
    public float attack_rate = 5f;

    public float run_speed = 5f;
    public float walk_speed = 2f;

    public Transform target;
    /// <summary>
    /// Follow sleeps this long between checks, so re-pathing and CommitAttack each happen at most
    /// once per interval.
    /// </summary>
    public float response_seconds = 3f;


    float target_distance = 1000f;
    /// <summary>
    /// Follow and CheckDestinationReached run this on arrival. Attack sets it to CommitAttack, and
    /// GoTo clears it.
    /// </summary>
    Action ActionMethod;

    NavMeshAgent nav_mesh_agent;
    Animator animator;

    bool destination_reached;
    Coroutine follow;


    // Start is called before the first frame update
    void Start()
    {
        nav_mesh_agent = GetComponent<NavMeshAgent>();
        nav_mesh_agent.updateUpAxis = false;
        // The agent's configured speed replaces whatever run_speed was set in the inspector.
        run_speed = nav_mesh_agent.speed;

        animator = GetComponent<Animator>();
        StartCoroutine(Patrol(true));
    }


    public void GenerateRandomPatrol() 
    {
        // Both points lie on the facing axis at a whole-unit distance: one from Random.Range(15,
        // 25) ahead, the other from Random.Range(-15, -25), which places it behind.
        patrol_points.Add(transform.position + transform.forward * Random.Range(15, 25));
        patrol_points.Add(transform.position + transform.forward * Random.Range(-15, -25)); 
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void GoTo(Vector3 position, float stop_distance = -1f)
    {
        // A negative value selects the default of the agent's stopping distance plus its radius,
        // e.g. 0.5 + 0.5 = 1.
        stop_distance = stop_distance < 0f ? nav_mesh_agent.stoppingDistance + nav_mesh_agent.radius : stop_distance;

        ActionMethod = null;
        // This coroutine polls every frame until the NPC is within stop_distance of position.
        StartCoroutine(CheckDestinationReached(position, stop_distance));

        nav_mesh_agent.stoppingDistance = stop_distance;        // to be able to perform an action after arrival
        nav_mesh_agent.SetDestination(position);

        // Velocity is read straight after SetDestination, so it may still be zero; GoTo does not
        // refresh this value later.
        animator.SetFloat("speed", nav_mesh_agent.velocity.magnitude);
    }



    IEnumerator Follow(float stop_distance = -1f) 
    {
        stop_distance = stop_distance < 0f ? nav_mesh_agent.stoppingDistance + nav_mesh_agent.radius : stop_distance;

        while(activity == Activity.Chase && target != null && state == State.Alive) 
        {
            target_distance = Vector3.Distance(transform.position, target.position);

            // While in range, ActionMethod runs on every tick, so with CommitAttack the damage
            // repeats every response_seconds.
            if(target_distance <= stop_distance) {
                destination_reached = true;
                animator.SetFloat("speed", 0f);

                if (ActionMethod != null) {
                    ActionMethod();
                }
            }
            else {
                destination_reached = false;
                nav_mesh_agent.SetDestination(target.position);

                animator.SetFloat("speed", nav_mesh_agent.velocity.magnitude);
                // Leaving range clears the attack animation flag.
                animator.SetBool("attack",false);
            }

            yield return new WaitForSeconds(response_seconds);
        }
    }
    public void Attack()
    {
        activity = Activity.Chase;
        nav_mesh_agent.speed = run_speed;
        ActionMethod = CommitAttack;
        // Only the first call starts the Follow loop; later hits leave it running.
        if (follow == null) follow = StartCoroutine(Follow(attack_distance));
    }

    public void CommitAttack() 
    {
        animator.SetBool("attack", true);
        // SendMessage invokes TakeDamage on the target's components, passing the damage as a
        // float.
        target.SendMessage("TakeDamage", attack_damage);
    }

    IEnumerator CheckDestinationReached(Vector3 destination, float stop_distance = 0f) 
    {
        destination_reached = false;
        target_distance = Vector3.Distance(transform.position, destination);

        // There is no timeout; the loop ends only once the distance drops to stop_distance or
        // below.
        while(target_distance > stop_distance) 
        {
            target_distance = Vector3.Distance(transform.position, destination);
            yield return null;
        }

        destination_reached = true;
        if (ActionMethod != null) {
            ActionMethod();
        }
    }


    public void TakeDamage(int value) 
    {
        // A dead NPC ignores further damage.
        if(state == State.Dead) {   return; }

        health -= value;

        // A lethal hit starts no attack.
        if (behaviour != Behaviour.paceful && health > 0) {
            Attack();
        }

        if(health <= 0) {
            SetState(State.Dead);
        }
    }

    public void SetSpeed(float speed, bool auto_braking=true) 
    {
        animator.SetFloat("speed", speed);
        nav_mesh_agent.speed = speed;
        // Patrol passes false here so the agent does not slow down near each point.
        nav_mesh_agent.autoBraking = auto_braking;
    }

    public void SetState(State state) 
    {
        this.state = state;

        switch (state) {
            case State.Alive:
                animator.SetBool("is_alive", true);
                break;

            case State.Dead:
                animator.SetBool("is_alive", false);
                // Zero speed halts both the agent and the walk animation.
                SetSpeed(0, true);
                break;

        }
    }

    IEnumerator Patrol(bool generate_path = false) 
    {
        if (generate_path) {
            GenerateRandomPatrol();
        }

        activity = Activity.Patrol;
        SetSpeed(walk_speed, false);

        int index = 0;
        while (activity == Activity.Patrol && state == State.Alive) {

            // The index wraps to 0 past the end, so with two points the visit order is 0, 1, 0, 1…
            index = index >= patrol_points.Count ? 0 : index;

            // Arrival is not checked; a new destination is set every 5 seconds whether or not the
            // point was reached.
            nav_mesh_agent.SetDestination(patrol_points[index]);

            index++;

            yield return new WaitForSeconds(5f);
        } 
    }
  
}
