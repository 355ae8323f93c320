/*
 * Simulates one member of a 2D flock, driven by an Update call that takes the list of boids to
 * react to. Each call adds weighted separation, alignment and cohesion steering plus the public
 * extraForce into acceleration through ApplyForce. It then integrates acceleration into velocity
 * and location and keeps the boid inside the tank bounds. Init must run before Update, because the
 * flocking steps read their weights and radii from the stored BoidInitParameter.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Boid
{
    [SerializeField]
    private BoidInitParameter m_boidParameter;

    public Vector2 location;

    public Vector2 velocity;

    /// <summary>
    /// Added to acceleration on every Flock call, and this class never clears it, so it keeps
    /// acting each update until reassigned.
    /// </summary>
    public Vector2 extraForce;
    /// <summary>
    /// Holds the force sum for the current update only; UpdateLocation adds it to velocity and then
    /// resets it to zero.
    /// </summary>
    private Vector2 acceleration;

    private float maxSpeed = 2f;
    private float goalSpeed = 2f;

    /// <summary>
    /// Sets the speed cap and the goal speed to the same value and clears any accumulated force.
    /// </summary>
    public void Init(Vector2 velocity, Vector2 pos, float maxSpeed, BoidInitParameter boidParameter)
    {
        acceleration = new Vector2(0, 0);

        this.velocity = velocity;
        location = pos;
        this.maxSpeed = maxSpeed;
        goalSpeed = maxSpeed;
        m_boidParameter = boidParameter;
    }

    /// <summary>
    /// Forces are gathered before UpdateLocation integrates them, and Borders runs last, so other
    /// boids read a location that is already clamped.
    /// </summary>
    public void Update(List<Boid> boids)
    {
        Flock(boids);
        UpdateLocation();
        Borders();
    }
    void ApplyForce(Vector2 force)
    {
        acceleration += force;
    }

    void Flock(List<Boid> boids)
    {
        Vector2 sep = Separate(boids);   // Separation
        Vector2 ali = Align(boids);      // Alignment
        Vector2 coh = Cohesion(boids);   // Cohesion

        // Arbitrarily weight these forces
        sep *= m_boidParameter.separationWeight;
        ali *= m_boidParameter.alignmentWeight;
        coh *= m_boidParameter.cohesionWeight;

        // Add the force vectors to acceleration
        ApplyForce(sep);
        ApplyForce(ali);
        ApplyForce(coh);
        ApplyForce(extraForce);
    }

    void UpdateLocation()
    {
        // Update velocity
        velocity += acceleration;

        // Limit speed (vector mag at most "max_speed")
        velocity = Limit(velocity, maxSpeed);

        // Update location
        location += velocity;

        // Reset acceleration to 0 each cycle
        acceleration = Vector2.zero;
    }

    Vector2 Seek(Vector2 target)
    {
        Vector2 desired = target - location;  // A verctor pointing from the location to the target

        desired.Normalize();
        desired *= maxSpeed;

        // Steering is the change from the current velocity to full speed toward the target; e.g.
        // at rest, with the target straight right and maxSpeed 2, steer is (2,0) before the limit.
        Vector2 steer = desired - velocity;
        steer = Limit(steer, m_boidParameter.maxSteeringForce);
        return steer;
    }
    Vector2 Separate(List<Boid> boids)
    {
        float distance = m_boidParameter.speratedSize;
        Vector2 sum = new Vector2(0f, 0f);
        int count = 0;

        foreach (Boid boid in boids)
        {
            float d = Vector2.Distance(location, boid.location);

            // The d > 0 test skips this boid itself when it is in the list, and also any boid at
            // exactly the same spot.
            if ((d > 0) && (d < distance))
            {
                // Calculate vector pointing away from neighbor
                Vector2 diff = location - boid.location;
                diff.Normalize();
                // Dividing the unit vector by distance makes closer neighbours push harder: at d =
                // 0.5 the push has length 2, at d = 4 only 0.25.
                diff /= d;        // Weight by distance
                sum += diff;
                count++;            // Keep track of how many
            }
        }

        if (count > 0)
        {
            sum /= (float)count;
            // Only the averaged direction is kept; it becomes a desired velocity at maxSpeed, and
            // the current velocity is subtracted to get a capped steering force.
            sum.Normalize();
            sum *= maxSpeed;
            sum -= velocity;
            sum = Limit(sum, m_boidParameter.maxSteeringForce);
            return sum;
        }
        else
        {
            return new Vector2(0, 0);
        }
    }
    Vector2 Align(List<Boid> boids)
    {
        float neighborDist = m_boidParameter.alignSize;
        Vector2 sum = new Vector2(0f, 0f);
        int count = 0;
        foreach (Boid boid in boids)
        {
            float d = Vector2.Distance(location, boid.location);
            if (d > 0 && d < neighborDist)
            {
                // Each neighbour's velocity is weighted by 1/d, so nearer boids matter more; the
                // length of the sum is then discarded by Normalize.
                sum += boid.velocity/d;
                count++;
            }
        }

        if (count > 0)
        {
            sum /= (float)count;
            sum.Normalize();
            sum *= maxSpeed;
            Vector2 steer = sum - velocity;
            steer = Limit(steer, m_boidParameter.maxSteeringForce);
            return steer;
        }
        else
        {
            return new Vector2(0, 0);
        }
    }
    Vector2 Cohesion(List<Boid> boids)
    {
        float neighborDist = m_boidParameter.cohesionSize;
        Vector2 sum = new Vector2(0f, 0f);
        int count = 0;
        foreach (Boid boid in boids)
        {
            float d = Vector2.Distance(location, boid.location);
            if (d > 0 && d < neighborDist)
            {
                sum += boid.location;
                count++;
            }
        }

        if (count > 0)
        {
            sum /= (float)count;
            return Seek(sum);
        }
        else
        {
            return new Vector2(0, 0);
        }
    }
    public Vector2 Limit(Vector2 vector, float max)
    {
        // Comparing squared magnitudes avoids a square root; e.g. (3,4) with max 2 has
        // sqrMagnitude 25 > 4 and becomes (1.2,1.6).
        if (vector.sqrMagnitude > max * max)
            return vector.normalized * max;
        else
            return vector;
    }
    void Borders()
    {
        Vector2 rectSize = GameMgr.Instance.TankUI.CanvasRectSize();
        float widthMin = rectSize.x / -2f;
        float widthMax = rectSize.x / 2f;
        float heightMin = rectSize.y / -2f;
        // The top bound is looked up for the current x, so the ceiling follows the water surface
        // rather than the canvas edge.
        float heightMax = GameMgr.Instance.TankUI.WaterTopPosition(location.x);
        // Crossing a bound flips that velocity component and snaps the location back onto the
        // bound, so the boid bounces instead of leaving the area.
        if (location.x < widthMin) { velocity.x *= -1; location.x = widthMin; }
        if (location.y < heightMin) { velocity.y *= -1; location.y = heightMin; }
        if (location.x > widthMax) { velocity.x *= -1; location.x = widthMax; }
        if (location.y > heightMax) { velocity.y *= -1; location.y = heightMax; }
    }

    public float Speed
    {
        get
        {
            return maxSpeed;
        }
        set
        {
            maxSpeed = value;
        }
    }

    public float GoalSpeed
    {
        get
        {
            return goalSpeed;
        }
        set
        {
            goalSpeed = value;
        }
    }
}
