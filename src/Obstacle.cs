/*
 * Defines a static obstacle tagged with up to two environment types. On Start it moves itself to
 * the depth computed from its y plus a per-object zOffset. If a pathfinding prefab is assigned,
 * Awake spawns it as a child at the box collider's centre, with a sphere collider sized from the
 * box.
 */
using UnityEngine;

public class Obstacle : CollidableObject {

    public enum EnvironmentType
    {
        ENV_City = 0,
        ENV_Ruins,
        ENV_Desert,
        ENV_Mountain,
        ENV_Radiated
    }

    public Vector3 TestPosition;

    public bool bNestedPrefab = false;
    public GameObject prefab;
    public float zOffset;

    public bool bCanShootThrough = false;

    public GameObject pathfindingPrefrab = null;

    public EnvironmentType PrimaryEnvType;
    public EnvironmentType SecondaryEnvType = EnvironmentType.ENV_City;

    void Awake () {
        // This requires a BoxCollider on the obstacle and a SphereCollider on the prefab. The
        // radius is twice the sum of the box's x and y sizes, so a 10 by 6 box gives 32.
        if (pathfindingPrefrab)
        {
            BoxCollider bc = GetComponent<BoxCollider>();

            GameObject PathfindingCollision = (GameObject)Instantiate(pathfindingPrefrab);
            PathfindingCollision.transform.parent = transform;
            PathfindingCollision.transform.localPosition = bc.center;

            PathfindingCollision.GetComponent<SphereCollider>().radius = (bc.size.x + bc.size.y) * 2f;
        }
    }

    void Start()
    {
        transform.position = ComputeZDepthPosition(transform.position);

        // Stores the final depth-adjusted position.
        TestPosition = transform.position;
    }

    /// <summary>
    /// The override adds zOffset, so individual obstacles can be drawn in front of or behind the
    /// depth that their y alone implies.
    /// </summary>
    public override Vector3 ComputeZDepthPosition(Vector3 OriginalPosition)
    {
        return (new Vector3(OriginalPosition.x, OriginalPosition.y, ComputeZDepthFromY(OriginalPosition.y) + zOffset));
    }

}
