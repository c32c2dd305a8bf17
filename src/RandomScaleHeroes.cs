/*
 * Makes an object pulse in x and y scale along a sine wave, each copy with its own random phase
 * and jittered amplitude.
 */
using UnityEngine;

public class RandomScaleHeroes : MonoBehaviour
{
    private Vector3 startPos;
    private Vector3 scale;
    private float timeForStart;
    public float delta = 1.5f;
    public float speedX = 4f;
    public float speedY = 4f;
    public float maxX = 0.1f;
    public float minX = 0.05f;
    public float maxY = 0.1f;
    public float minY = 0.05f;

    public void Start()
    {
        timeForStart = Random.Range(0f, 10f);
        minX = Random.Range(minX - 0.05f, minX + 0.05f);
        minY = Random.Range(minY - 0.05f, minY + 0.05f);
    }

    void Update()
    {
        // With maxX 0.1 and minX 0.05, the x scale swings between 1.05 and 1.15.
        scale[0] = maxX + minX * Mathf.Sin(Time.time + timeForStart) + 1f;
        scale[1] = maxY + minY * Mathf.Sin(Time.time + timeForStart) + 1f;
        gameObject.transform.localScale = scale;
    }
}
