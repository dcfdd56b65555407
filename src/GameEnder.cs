/*
 * Ends the run when a collider tagged Player enters this trigger: it broadcasts Explode to the
 * player's parent object and its children, then calls GameOver on the scene's GameControl.
 */
using UnityEngine;

public class GameEnder : MonoBehaviour
{
    private GameControl gameControl;

    private void Start()
    {
        this.gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag != "Player")
        {
            return;
        }
        other.transform.parent.gameObject.BroadcastMessage("Explode", SendMessageOptions.DontRequireReceiver);
        this.gameControl.GameOver();
    }
}
