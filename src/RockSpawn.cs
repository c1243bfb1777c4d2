using UnityEngine;

public class RockSpawn : MonoBehaviour
{
    public GameObject[] RockPrefabs; // An array to hold different rock prefabs
    public float ScaleRockmin;
    public float ScaleRockmax;
    public Transform parentTransform; // The parent transform for the spawned rocks
    public float leftborder;
    public float rightborder;
    public float downborder;
    public float upborder;
    public int rocknumber;

    // Start is called before the first frame update
    void Start()
    {
        GenerateRocks(rocknumber);
    }

    /// <summary>
    /// Rejected positions retry without counting, so if the area cannot fit numRocks this never
    /// ends.
    /// </summary>
    void GenerateRocks(int numRocks)
    {
        for (int i = 0; i < numRocks; i++)
        {
            // Integer Range excludes the max, so every prefab can be picked; an empty array
            // throws.
            GameObject rockprefab = RockPrefabs[Random.Range(0, RockPrefabs.Length)]; // Randomly select a rock prefab
            float spawnX = Random.Range(leftborder, rightborder);
            float spawnY = Random.Range(downborder, upborder);
            Vector2 spawnPosition = new Vector2(spawnX, spawnY);
            // Scale doubles as the overlap radius: scale 2 checks a circle of radius 2.
            float spawnScale = Random.Range(ScaleRockmin, ScaleRockmax);

            // Check for collision with other rocks
            Collider2D[] hitColliders = Physics2D.OverlapCircleAll(spawnPosition, spawnScale);
            bool canSpawn = true; //represents if the new object don't collide with othres

            foreach (Collider2D col in hitColliders)
            {
                if (col.gameObject.CompareTag("Rock"))
                {
                    canSpawn = false;
                    break;
                }
            }

            if (!canSpawn) //try again
            {
                i--; // Try another attempt
            }
            else
            {
                GameObject obj = Instantiate(rockprefab, spawnPosition, Quaternion.identity);

                obj.transform.localScale = new Vector3(spawnScale, spawnScale, 1);
                // SetParent keeps world position and scale, so the values just set survive
                // parenting.
                obj.transform.SetParent(parentTransform);
            }
        }
    }
}
