/*
 * Each time it is enabled, activates the hide objects and deactivates the show objects, then
 * schedules Hide and Show to flip them after their delays. Disabling cancels both pending calls,
 * so the next enable starts both timers over.
 */
using UnityEngine;

public class HideTimer : MonoBehaviour
{
    public GameObject[] hide;

    public GameObject[] show;

    public float hideAfterSeconds = 0f;

    public float showAfterSeconds = 10f;

    private void OnEnable()
    {
        foreach (GameObject objectToHide in this.hide)
        {
            objectToHide.SetActive(true);
        }
        // A delay of zero turns the automatic step off, so these objects stay visible;
        // showAfterSeconds below follows the same rule.
        if (this.hideAfterSeconds != 0f)
        {
            base.Invoke("Hide", this.hideAfterSeconds);
        }
        foreach (GameObject objectToShow in this.show)
        {
            objectToShow.SetActive(false);
        }
        if (this.showAfterSeconds != 0f)
        {
            base.Invoke("Show", this.showAfterSeconds);
        }
    }

    private void OnDisable()
    {
        base.CancelInvoke("Hide");
        base.CancelInvoke("Show");
    }

    private void Hide()
    {
        foreach (GameObject objectToHide in this.hide)
        {
            objectToHide.SetActive(false);
        }
    }

    private void Show()
    {
        foreach (GameObject objectToShow in this.show)
        {
            objectToShow.SetActive(true);
        }
    }
}
