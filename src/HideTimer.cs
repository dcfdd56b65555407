using UnityEngine;

public class HideTimer : MonoBehaviour
{
    public GameObject[] hide;

    public GameObject[] show;

    public float hideAfterSeconds = 0f;

    public float showAfterSeconds = 10f;

    private void OnEnable()
    {
        foreach (UnityEngine.GameObject gameObject in this.hide)
        {
            gameObject.SetActive(true);
        }
        if (this.hideAfterSeconds != 0f)
        {
            base.Invoke("Hide", this.hideAfterSeconds);
        }
        foreach (UnityEngine.GameObject gameObject2 in this.show)
        {
            gameObject2.SetActive(false);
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
        foreach (UnityEngine.GameObject gameObject in this.hide)
        {
            gameObject.SetActive(false);
        }
    }

    private void Show()
    {
        foreach (UnityEngine.GameObject gameObject in this.show)
        {
            gameObject.SetActive(true);
        }
    }
}
