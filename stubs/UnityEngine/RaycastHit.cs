// Stand-in for UnityEngine.RaycastHit: the hit fields the game reads (the stand-in's physics hits nothing).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }
}
