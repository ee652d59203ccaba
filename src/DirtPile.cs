using UnityEngine;

public class DirtPile : MonoBehaviour
{
    [SerializeField]
    private float slowAmount; 

    private void Start()
    {
        
    }

    private void Update()
    {
        
    }
    




    private void OnTriggerEnter2D(Collider2D collision) // on trigger enter to true when the player enter the box
    {
        if (collision.CompareTag("Player")) // If the player lands in the box
        {
            // Pairs with the subtraction on exit, so the player's speed is restored once they
            // leave.
            PlayerFSM.instance.AddMovementSpeed(slowAmount);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")) // If the player leaves the box
        {
            PlayerFSM.instance.AddMovementSpeed(-slowAmount);
        }
    }
}
