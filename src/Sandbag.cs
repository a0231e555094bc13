/*
 * Sandbag obstacle that takes all its collision behaviour from CollidableObject unchanged.
 */
using UnityEngine;

public class Sandbag : CollidableObject
{
}
