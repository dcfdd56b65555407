/*
 * Shows the objectsToShow list only while GameControl's state is "gameover" and hides it in any
 * other state, checking again each time the component is enabled or UpdateUI is invoked.
 */
using UnityEngine;

public class GameOverShow : MonoBehaviour
{
    public GameObject[] objectsToShow;

    private GameControl gameControl;

    /// <summary>
    /// Awake runs before this component's OnEnable, so gameControl is already set when UpdateUI
    /// first runs.
    /// </summary>
    private void Awake()
    {
        this.gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
    }

    private void UpdateUI()
    {
        if (this.gameControl.state == "gameover")
        {
            foreach (GameObject objectToShow in this.objectsToShow)
            {
                objectToShow.SetActive(true);
            }
            return;
        }
        foreach (GameObject objectToShow in this.objectsToShow)
        {
            objectToShow.SetActive(false);
        }
    }

    private void OnEnable()
    {
        this.UpdateUI();
    }
}
