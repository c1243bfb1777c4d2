using UnityEngine;

public class ScrollBackground : MonoBehaviour
{
    public float horizontal_speed = 0.2f;
    public float vertical_speed = 0.2f;
    
    Renderer re;

    // Start is called before the first frame update
    private void Start()
    {
        re = GetComponent<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
    	Vector2 offset = new Vector2(Time.time * horizontal_speed, Time.time * vertical_speed);
    	// Offset grows with time: at speed 0.2, 10 seconds gives 2. Reading material makes a
    	// per-renderer copy.
    	re.material.mainTextureOffset = offset;
    }
}
