/*
 * Steps a Text component through lines, wrapping from the last back to the first. Enabling resets
 * it to the first line; after that it advances on each left mouse press when waitForKeyPress is
 * set, or otherwise every 4 seconds after an initial 5-second wait.
 */
using UnityEngine;
using UnityEngine.UI;

public class Instructions : MonoBehaviour
{
    public string[] lines;

    public bool waitForKeyPress;

    private Text instructText;

    private int id = -1;

    private void Awake()
    {
        this.instructText = base.gameObject.GetComponent<Text>();
    }

    private void Update()
    {
        if (!this.waitForKeyPress)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            this.UpdateLines();
        }
    }

    private void UpdateLines()
    {
        if (this.instructText == null)
        {
            return;
        }
        // id starts at -1, and OnEnable resets it to -1, so the first call shows lines[0].
        this.id++;
        if (this.id >= this.lines.Length)
        {
            this.id = 0;
        }
        this.instructText.text = this.lines[this.id];
    }

    private void OnEnable()
    {
        this.id = -1;
        this.UpdateLines();
        if (!this.waitForKeyPress)
        {
            // Cancelling first keeps repeated enables from stacking several repeating timers.
            base.CancelInvoke("UpdateLines");
            base.InvokeRepeating("UpdateLines", 5f, 4f);
        }
    }
}
