using UnityEngine;

/// <summary>
/// Pop-up of EffectColtrol's pools; startTime is the time until which EffectColtrol keeps it.
/// </summary>
public class MoveUpObject : MonoBehaviour
{
    public float startTime;
    public float moveSpeed = 1f;

    void Update()
    {
        transform.Translate(Vector3.up * moveSpeed * Time.deltaTime);
    }
}
