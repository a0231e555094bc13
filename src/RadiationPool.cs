/*
 * An Obstacle type with no added members or behaviour.
 */
using UnityEngine;

public class RadiationPool : Obstacle {
}
