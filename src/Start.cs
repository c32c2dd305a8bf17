/*
 * Only logs a fixed message when it wakes; Update does nothing.
 */
using UnityEngine;

public class Start : MonoBehaviour {


    private void Awake()
    {
        Debug.Log("Start one");
    }

    private void Update()
    {
    }
}
