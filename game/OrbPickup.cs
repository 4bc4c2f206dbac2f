using UnityEngine;

/// <summary>
/// The orb that the KeyHolder drops is the key: the player who touches it holds the key and the
/// portal opens.
/// </summary>
public class OrbPickup : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collision.gameObject.AddComponent<KeyHolder>();
            FindObjectOfType<Portal>().ChangeSprite();
            Destroy(gameObject);
        }
    }
}
