/*
 * Spins an object around its local Z axis at a constant rate chosen once at start, beginning from
 * a random angle.
 */
using UnityEngine;

public class GenericRotator : MonoBehaviour
{

    public enum RotatorType { clockwise, counterclockwise, random };
    public RotatorType typeOfRotator;
    [Tooltip("If the speed isn't random, it will be the average between both values")]
    public bool randomSpeed;
    /// <summary>
    /// Speeds are degrees per second, up to four full turns a second.
    /// </summary>
    [Range(0, 4 * 360)]
    public float minSpeed;
    [Range(0, 4 * 360)]
    public float maxSpeed;

    private float speed;
    private float timeSoFar;

    private void Start()
    {
        if (randomSpeed)
        {
            speed = Random.Range(minSpeed, maxSpeed);
        }
        else
        {
            // Without randomSpeed the mean is used, e.g. 90 and 270 give 180 degrees per second.
            speed = (minSpeed + maxSpeed) / 2;
        }

        if (typeOfRotator == RotatorType.clockwise)
        {
            // Positive Z rotation turns counterclockwise in Unity's 2D view, so clockwise negates
            // the speed; random mode flips it with even odds.
            speed = -speed;
        }
        else if (typeOfRotator == RotatorType.random)
        {
            if (Random.Range(0f, 1f) < 0.5f)
                speed = -speed;
        }

        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, Random.Range(0f, 360f));
    }
    private void Update()
    {
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + speed * Time.deltaTime);
    }
}
