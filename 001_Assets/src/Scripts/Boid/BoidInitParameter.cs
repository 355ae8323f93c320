/*
 * Serializable group of float defaults for boid sizes, a steering force cap and weights, editable
 * wherever Unity serializes it.
 */
using System;
using UnityEngine;

[Serializable]
public class BoidInitParameter
{
    public float speratedSize = 100f;
    public float alignSize = 150f;
    public float cohesionSize = 250f;
    public float maxSteeringForce = 0.1f;
    public float separationWeight = 0.8f;
    public float alignmentWeight = 0.5f;
    public float cohesionWeight = 0.7f;

}
