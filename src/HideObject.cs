/*
 * Sets objectToHide's visibility from a GameControl data flag: when GetData(data) returns "on",
 * the object is active unless reverse is set, and any other value gives the opposite.
 */
using UnityEngine;

public class HideObject : MonoBehaviour
{
    public string data;

    public GameObject objectToHide;

    public bool reverse;

    private GameControl gameControl;

    private void Awake()
    {
        this.gameControl = (GameControl)FindObjectOfType(typeof(GameControl));
    }

    private void OnEnable()
    {
        // If no GameControl exists in the scene, the object is left as it is.
        if (this.gameControl == null)
        {
            return;
        }
        if (this.gameControl.GetData(this.data) == "on")
        {
            this.objectToHide.SetActive(!this.reverse);
            return;
        }
        this.objectToHide.SetActive(this.reverse);
    }

    private void UpdateUI()
    {
        this.OnEnable();
    }
}
