/*
 * Moves a projectile each frame along a chosen direction, adding acceleration along that direction
 * and a downward pull from gravity on the vertical speed.
 */
using UnityEngine;

public class GenericBulletMovement : MonoBehaviour
{

    public enum DirectionOfMovement { Horizontal, Vertical, Diagonal1, Diagonal2 };
    public DirectionOfMovement directionOfMovement;
    public float speed;
    public float acceleration;
    public float gravity;

    private float speedX;
    private float speedY;

    private void Start()
    {
        switch (directionOfMovement)
        {
            case DirectionOfMovement.Horizontal:
                speedX = speed;
                speedY = 0;
                break;
            case DirectionOfMovement.Vertical:
                speedX = 0;
                speedY = speed;
                break;
            case DirectionOfMovement.Diagonal1:
                // 0.7071 is about 1/√2, so both axes get equal shares and the diagonal speed still
                // equals speed; e.g. speed 10 gives 7.071 per axis.
                speedX = speed * 0.7071f;
                speedY = speed * 0.7071f;
                break;
            // For a positive speed Diagonal2 heads down-right, while Diagonal1 heads up-right.
            case DirectionOfMovement.Diagonal2:
                speedX = speed * 0.7071f;
                speedY = -speed * 0.7071f;
                break;
        }
    }

    private void Update()
    {
        // Gravity lowers the vertical speed in every direction mode; speeds change before the
        // position moves, so each frame moves with the new speed.
        speedY -= gravity * Time.deltaTime;
        switch (directionOfMovement)
        {
            case DirectionOfMovement.Horizontal:
                speedX += acceleration * Time.deltaTime;
                break;
            case DirectionOfMovement.Vertical:
                speedY += acceleration * Time.deltaTime;
                break;
            case DirectionOfMovement.Diagonal1:
                speedX += acceleration * 0.7071f * Time.deltaTime;
                speedY += acceleration * 0.7071f * Time.deltaTime;
                break;
            case DirectionOfMovement.Diagonal2:
                speedX += acceleration * 0.7071f * Time.deltaTime;
                speedY -= acceleration * 0.7071f * Time.deltaTime;
                break;
        }
        transform.position += new Vector3(speedX * Time.deltaTime, speedY * Time.deltaTime);
    }
}
