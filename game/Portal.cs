/*
 * When an object tagged Player enters the trigger while holding a KeyHolder component, the portal
 * loads the loading scene for the next level. After level 5 it loads the main menu instead.
 * Without the component it only prints a message.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Portal : MonoBehaviour
{
    [SerializeField] private Sprite sprite;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            if (collision.gameObject.GetComponent<KeyHolder>() != null)
            {
                // Levels 1 to 4 advance by one; level 5 goes to the menu and is left unchanged.
                if (RelevantInfo.level < 5)
                {
                    RelevantInfo.level++;
                    SceneManager.LoadScene("sce_Loading");
                }
                else
                {
                    SceneManager.LoadScene("sce_MainMenu");
                }
            }
            else
            {
                print("No tienes la llave!");
            }
        }

    }

    /// <summary>
    /// Swaps the first child SpriteRenderer's image for the serialized sprite.
    /// </summary>
    public void ChangeSprite()
    {
        GetComponentInChildren<SpriteRenderer>().sprite = sprite;
    }
}
