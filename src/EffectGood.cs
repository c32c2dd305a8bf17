/*
 * A floating popup that rises at popupScrollSpeed units per second, fades out, and destroys itself
 * after three seconds.
 */
using UnityEngine;


public class EffectGood : MonoBehaviour
{

    public float popupScrollSpeed;

    public RectTransform _rootCanvas;


    public void Start()
    {
        popupScrollSpeed = 100;
        Destroy(gameObject, 3);
    }

    private void Update()
    {
        transform.Translate(Vector2.up * popupScrollSpeed * Time.deltaTime);
        // Alpha drops by 0.8 per second, so starting from 1 the popup is invisible after 1.25 s,
        // well before the 3 s destroy.
        gameObject.GetComponent<CanvasGroup>().alpha -= Time.deltaTime * 0.8f;
    }

    public void RePositionPopUp(Vector3 _position)
    {

        transform.position = _position;
    }
}
