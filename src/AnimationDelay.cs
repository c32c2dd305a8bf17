/*
 * Fires the Animator trigger "move" after a random delay each time the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class AnimationDelay : MonoBehaviour {

    public float startDelay;
    Animator animator;


	public void Awake () {

        // Any inspector value is overwritten here. It is drawn once, so every later enable reuses
        // the same delay.
        startDelay = UnityEngine.Random.Range(0.1f, 3);
        animator = GetComponent<Animator>();

    }

    // Use this for initialization
    void Start () {
		
	}

   IEnumerator DelayedAnimation()
    {
        //wait x time
        yield return new WaitForSeconds(startDelay);
        //start animation
        animator.SetTrigger("move");
    }

    public void OnEnable()
    {
        // Runs on each enable, so toggling the object restarts the wait.
        StartCoroutine(DelayedAnimation());

    }
}
