/*
 * Each frame reads the raw axes and rescales them past a deadzone. It stores the result as
 * LastInputDirection when rotation is allowed, and writes the Rigidbody2D velocity directly, or
 * zero when movement is blocked.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class PlayerMovement : MonoBehaviour
{
    public float movementSpeed = 3f;
    public bool canMove = true;
    public bool canRotate = true;

    [SerializeField, Range(0, 1)] private float controllerDeadzone = 0.05f;

    private Rigidbody2D rigidbody;

    public Vector2 LastInputDirection { get; private set; }

    void Update()
    {
        Vector2 input;

        input.x = Input.GetAxisRaw("Horizontal");
        input.y = Input.GetAxisRaw("Vertical");

        // Remove deadzone while still using analog values
        input.x = Mathf.Max(0, Mathf.Abs(input.x) - controllerDeadzone) *
            Mathf.Sign(input.x) / (1 - controllerDeadzone); 
        // With a deadzone of 0.05, a raw 0.03 becomes 0, 0.5 becomes 0.45 / 0.95 ≈ 0.47, and 1
        // stays 1. The axes are not normalised together, so a full diagonal moves about 1.41 times
        // movementSpeed.
        input.y = Mathf.Max(0, Mathf.Abs(input.y) - controllerDeadzone) *
            Mathf.Sign(input.y) / (1 - controllerDeadzone);

        // Save direction
        if (canRotate)
        {
            // This also records the zero vector when no input is held.
            LastInputDirection = input;
        }

        if (canMove)
        {
            rigidbody.velocity = input * movementSpeed;
        }
        else
        {
            rigidbody.velocity = Vector2.zero;
        }
    }

    private void OnValidate()
    {
        // Runs in the editor only, keeping the speed from going negative.
        movementSpeed = Mathf.Max(0, movementSpeed);
    }

    private void Awake()
    {
        rigidbody = GetComponent<Rigidbody2D>();
    }
}
