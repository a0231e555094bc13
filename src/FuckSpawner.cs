/*
 * Runs a fixed pool of zombies and activates them at random spots inside a spawn area on a timer.
 * Awake creates maxZombies inactive copies in zombieQueue. Update takes one from the front every
 * spawnDelay seconds while fewer than maxZombies are active, and ZombieDead returns a zombie to
 * the back. bReverse, set by FuckStats, switches spawning to the second area.
 */
using UnityEngine;
using System.Collections.Generic;

public class FuckSpawner : MonoBehaviour
{
    static FuckSpawner instance;
    public static FuckSpawner Instance { get { return instance; } }

    public GameObject zombie;

    public Collider spawnArea;
    public Collider spawnAreaReverse;

    public bool bReverse;

    public int maxZombies;
    public List<FuckZombie> activeZombies;
    public List<FuckZombie> zombieQueue;
    public float spawnDelay;
    public float spawnTime;

    void Awake()
    {
        instance = this;

        spawnTime = spawnDelay;

        activeZombies = new List<FuckZombie>();
        zombieQueue = new List<FuckZombie>();

        for (int i = 0; i < maxZombies; i++)
        {
            FuckZombie newZombie = Object.Instantiate(zombie).GetComponent<FuckZombie>();
            newZombie.gameObject.SetActiveRecursively(false);

            zombieQueue.Add(newZombie);
        }
    }

    void Update()
    {
        Collider area = spawnArea;

        if (bReverse)
            area = spawnAreaReverse;

        if (spawnTime > 0)
            spawnTime -= Time.deltaTime;

        // The queue is not empty here as long as each zombie passed to ZombieDead was active,
        // because active plus queued always totals maxZombies.
        if (spawnTime <= 0 && activeZombies.Count < maxZombies)
        {
            spawnTime = spawnDelay;

            // Positions span the collider's extents around its transform position rather than its
            // bounds centre; z is set to 0 below.
            float spawnX = Random.Range(area.transform.position.x - area.bounds.extents.x, area.transform.position.x + area.bounds.extents.x);
            float spawnY = Random.Range(area.transform.position.y - area.bounds.extents.y, area.transform.position.y + area.bounds.extents.y);

            FuckZombie newZombie = zombieQueue[0];

            zombieQueue.RemoveAt(0);


            newZombie.transform.position = new Vector3(spawnX, spawnY, 0);
            newZombie.transform.rotation = Quaternion.identity;
            newZombie.gameObject.SetActiveRecursively(true);

            activeZombies.Add(newZombie);
        }
    }

    public void ZombieDead(FuckZombie zombie)
    {
        activeZombies.Remove(zombie);

        zombie.gameObject.SetActiveRecursively(false);
        zombieQueue.Add(zombie);
    }
}
