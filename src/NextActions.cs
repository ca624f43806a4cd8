/*
 * Eases an object each frame toward x = position, scaling it to 0.8 while active and to 1 at
 * start. In the end state it sinks instead and is destroyed once below y -100.
 */
using UnityEngine;

public class NextActions : MonoBehaviour
{
    public float position;
    public int state; // 1 = start 2 = active 3 = end

    public void Update()
    {
        if (state != 3)
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(position, gameObject.transform.position.y, gameObject.transform.position.z), 6f * Time.deltaTime);
        else if (state == 3)
        {
            // The target is always 7 below the current y, so the object keeps falling each frame
            // instead of settling.
            gameObject.transform.position = Vector3.Lerp(gameObject.transform.position, new Vector3(position, gameObject.transform.position.y - 7, gameObject.transform.position.z), 7f * Time.deltaTime);
            if (gameObject.transform.position.y < -100)
                Destroy(gameObject);
        }

        if (state == 2)
            gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, new Vector3(0.8f, 0.8f, 0.8f), 6f * Time.deltaTime);
        else if (state == 1)
            gameObject.transform.localScale = Vector3.Lerp(gameObject.transform.localScale, new Vector3(1f, 1f, 1f), 6f * Time.deltaTime);
    }
}
