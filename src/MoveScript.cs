using UnityEngine;

/// <summary>
/// Velocity is recomputed every frame and applied in the physics step.
/// </summary>
public class MoveScript : MonoBehaviour
{
    private Vector2 movement;
    public Vector2 speed = new Vector2(10, 10);
    public Vector2 direction = new Vector2(-1, 0);

    // Update is called once according to the game fps
    void Update()
    {
        movement = new Vector2(
        speed.x * direction.x,
        speed.y * direction.y);
    }

    //This function is called once per fixed frame
    void FixedUpdate()
    {
        rigidbody2D.velocity = movement;
    }
}
