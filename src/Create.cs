/*
 * Spawns the assigned prefab on Awake and then destroys its own GameObject.
 */
using UnityEngine;

public class Create : MonoBehaviour
{
    public GameObject prefab;

    void OnDestroy()
    {
        prefab = null;
    }

    void Awake()
    {
        Instantiate(prefab);
        Destroy(gameObject);
    }
}
