/*
 * Spawns hazard objects under the Gameplay object on a timer that runs in game time, placing each
 * one on a ring beyond the ship's allowed range, and clears them all on restart.
 */
using UnityEngine;

public class DangerManager : MonoBehaviour {

    public DangerItem dangerItem;
    public float spawnRate = 1f;
    float spawnTimer = 0;

    // Use this for initialization
    void Start () {
		
	}

    public void Restart()
    {
        Gameplay gameplay = this.gameObject.GetComponentInParent<Gameplay>();
        DangerItem[] dangerItems = gameplay.GetComponentsInChildren<DangerItem>();
        foreach (DangerItem oldItem in dangerItems)
            Object.Destroy(oldItem.gameObject);
    }

    public Vector3 CreateStartPos()
    {
        float scale = this.GetComponentInParent<Gameplay>().playerShip.maxDistance;
        // A random point in the unit square, once normalized, gives a direction; with maxDistance
        // 200 the spawn sits 300 units out.
        Vector3 randPos = new Vector3(Random.value * 2f - 1f, Random.value * 2f - 1f, 0);
        randPos.Normalize();
        return randPos * scale * 1.5f;
    }

    // Update is called once per frame
    void Update () {
        Gameplay gameplay = this.gameObject.GetComponentInParent<Gameplay>();

        // Scaled by timeMultipler, so spawning halts while time is frozen.
        spawnTimer += gameplay.timeMultipler * Time.deltaTime;
        if ( spawnTimer > spawnRate )
        {
            Object.Instantiate(dangerItem, CreateStartPos(), new Quaternion(), gameplay.transform);
            spawnTimer = 0;
        }
	}
}
