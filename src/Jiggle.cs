/*
 * Shakes a UI element around its starting anchored position, using a random offset whose range is
 * reset to amplitude on enable and shrinks every frame.
 */
using System;
using UnityEngine;

public class Jiggle : MonoBehaviour
{
    public float amplitude = 5f;

    public float duration = 2f;

    private Vector3 startPos;

    private float delta = 0f;

    private RectTransform rectT;

    private void Awake()
    {
        this.rectT = base.gameObject.GetComponent<RectTransform>();
        this.startPos = this.rectT.anchoredPosition;
    }

    private void Update()
    {
        // A larger duration makes the shake fade faster; at 2, the range roughly halves every 0.35
        // s.
        this.delta += (0f - this.delta) * Time.deltaTime * this.duration;
        this.rectT.anchoredPosition = this.startPos + new Vector3(UnityEngine.Random.Range(-this.delta, this.delta), UnityEngine.Random.Range(-this.delta, this.delta), 0f);
    }

    private void OnEnable()
    {
        this.delta = this.amplitude;
    }
}
