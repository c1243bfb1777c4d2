using UnityEngine;
using UnityEngine.UI;

public class cloudspawn : MonoBehaviour
{
    public GameObject cloudPrefab; // Prefab of the cloud sprite
    public Sprite[] cloudSprites; // Array of different cloud sprites
    public float ScaleCloudmin;
    public float ScaleCloudmax;

    public Transform parentTransform;//parenttf

    public float leftborder;
    public float rightborder;
    public float downborder;
    public float upborder;

    public int cloudnumber;
    void Start()
    {
        GenerateClouds(cloudnumber);
    }

    void GenerateClouds(int numClouds)
    {
        int retries = 0;
        for (int i = 0; i < numClouds; i++)
        {
            // Randomly select a cloud sprite
            Sprite randomCloudSprite = cloudSprites[Random.Range(0, cloudSprites.Length)];
            float xPosition = Random.Range(leftborder, rightborder);
            float yPosition = Random.Range(downborder, upborder);
            Vector2 spawnPosition = new Vector2(xPosition, yPosition);
            // The same value is the cloud's scale and its overlap check radius, so bigger clouds
            // keep more room around them.
            float cloudScale = Random.Range(ScaleCloudmin, ScaleCloudmax);

            // Check for overlapping clouds
            Collider2D[] overlappingClouds = Physics2D.OverlapCircleAll(spawnPosition, cloudScale);

            bool overlapping = false;
            foreach (Collider2D cloud in overlappingClouds)
            {
                if (cloud.gameObject.CompareTag("cloud"))
                {
                    overlapping = true;
                    break;
                }
            }

            if (overlapping)
            {
                // Retries are limited, so a crowded area ends with fewer clouds instead of looping.
                if (++retries <= numClouds * 100) i--; // Retry this index
                continue;
            }
            // Spawn the cloud at a random position

            GameObject cloudInstance = Instantiate(cloudPrefab, spawnPosition, Quaternion.identity);

            // Set the scale of the cloud
            cloudInstance.transform.localScale = new Vector3(cloudScale, cloudScale, 1);

            // Assign the random sprite to the cloud
            SpriteRenderer spriteRenderer = cloudInstance.GetComponent<SpriteRenderer>();
            spriteRenderer.sprite = randomCloudSprite;

            // Tag the cloud and attach it to the parent
            cloudInstance.tag = "cloud";
            cloudInstance.transform.SetParent(parentTransform);
        }
    }
}
