/*
 * Update raises OnPunchPressed on the key or button press while listenToInputs is set, and Awake
 * subscribes Attack to it, so each press attacks. Attack turns on the hitbox and collects
 * overlapping colliders on the mask layers into a reused buffer. It damages every non-Player
 * Damageable among them, shakes the camera if any hit took effect, and schedules the hitbox to
 * turn off after attackDuration. Start sets the filter's layer mask and finds the shake source, so
 * attacks before Start use neither.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PlayerCardinalFacer))]
public class PlayerMeleeAttack : MonoBehaviour
{
    #region Initial Settings
    [SerializeField] KeyCode controllerButton = KeyCode.JoystickButton2;
    [SerializeField] KeyCode keyboardKey = KeyCode.Home;

    public event System.Action OnPunchPressed;

    public int attackDamage;

    public float attackDuration = 0.1f;
    #endregion

    [System.NonSerialized] public bool listenToInputs = true;

    [SerializeField, NaughtyAttributes.Required] private Collider2D hitbox;
    [SerializeField] private LayerMask mask;

    private PlayerCardinalFacer facer;

    private List<Collider2D> hitsBuffer = new List<Collider2D>();

    private Meltetia.Polish.TraumaFactor screenShakeTrauma;
    private ContactFilter2D contactFilter;

    void Update()
    {
        if (listenToInputs)
        {
            if (Input.GetKeyDown(controllerButton) || Input.GetKeyDown(keyboardKey))
                OnPunchPressed?.Invoke();
        }
    }

    public void Attack()
    {
        bool playerHasBeenHit = false;
        hitbox.gameObject.SetActive(true);

        // The returned count bounds the loop, so entries in the list from earlier calls are never
        // read.
        int overlappingColliders = hitbox.OverlapCollider(contactFilter, hitsBuffer);

        for (var i = 0; i < overlappingColliders; ++i)
        {
            if (!hitsBuffer[i].tag.Equals("Player"))
            {
                hitsBuffer[i].TryGetComponent(out Damageable otherDamageable);
                if (otherDamageable)
                {
                    // Any hit that takes effect shakes the screen.
                    playerHasBeenHit |= otherDamageable.TakeDamage(attackDamage, transform.position);
                }
            }
        }

        // screenShakeTrauma is null when the main camera has no TraumaFactor child, and then no
        // shake is added.
        if (playerHasBeenHit && screenShakeTrauma)
        {
            screenShakeTrauma.AddTrauma(1);
        }

        // Invoke looks the method up by its name string, so renaming DeactivateHitbox without
        // changing this string leaves the hitbox switched on.
        Invoke("DeactivateHitbox", attackDuration);
    }

    private void DeactivateHitbox()
    {
        hitbox.gameObject.SetActive(false);
    }

    private void Awake()
    {
        facer = GetComponent<PlayerCardinalFacer>();
        OnPunchPressed += Attack;
    }

    void Start()
    {
        screenShakeTrauma = GameObject.FindWithTag("MainCamera").GetComponentInChildren<Meltetia.Polish.TraumaFactor>();
        contactFilter.SetLayerMask(mask);
    }
}
