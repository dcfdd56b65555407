using UnityEngine;

public class GameOverShow : MonoBehaviour
{
    public GameObject[] objectsToShow;

    private GameControl gameControl;

    private void Awake()
    {
        this.gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
    }

    private void UpdateUI()
    {
        if (this.gameControl.state == "gameover")
        {
            foreach (GameObject gameObject in this.objectsToShow)
            {
                gameObject.SetActive(true);
            }
            return;
        }
        foreach (GameObject gameObject2 in this.objectsToShow)
        {
            gameObject2.SetActive(false);
        }
    }

    private void OnEnable()
    {
        this.UpdateUI();
    }
}
