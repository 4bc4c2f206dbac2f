/*
 * Turns either the last input direction or the body's motion since the previous frame into one of
 * four facings, picking the larger axis and keeping the old facing when the direction is zero.
 * Awake caches both components and seeds lastPosition, so the first Update in Movement mode
 * measures motion since Awake rather than from the origin.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerMovement), typeof(Rigidbody2D))]
public class PlayerCardinalFacer : MonoBehaviour
{
    public enum FacingSource { Input, Movement }

    public FacingSource facingSource;
    public bool invert;

    public LevelDirection Facing { get; private set; } = LevelDirection.South;

    private PlayerMovement movement;
    private Rigidbody2D rigidbody;
    private Vector2 lastPosition;

    void Update()
    {
        // Movement reads the body's actual motion since the last frame, which the rewind uses.
        Vector2 direction = facingSource == FacingSource.Input ?
            movement.LastInputDirection : rigidbody.position - lastPosition;
        lastPosition = rigidbody.position;

        if (invert)
            direction = -direction;

        // Keeps the last facing while there is no direction.
        if (direction.x == 0 && direction.y == 0)
            return;

        // Ties go to x: (1, 1) faces East, and (-1, 1) faces West.
        if (Mathf.Abs(direction.x) >= Mathf.Abs(direction.y))
            Facing = direction.x > 0 ? LevelDirection.East : LevelDirection.West;
        else
            Facing = direction.y > 0 ? LevelDirection.North : LevelDirection.South;
    }

    private void Awake()
    {
        movement = GetComponent<PlayerMovement>();
        rigidbody = GetComponent<Rigidbody2D>();
        lastPosition = rigidbody.position;
    }
}
