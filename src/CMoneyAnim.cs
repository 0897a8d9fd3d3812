/*
 * Moves this object in a straight line from where it starts in the scene to a given Transform over
 * allAnimTime seconds, then hides it. Update moves the object and hides it on arrival, and a
 * coroutine of the same length also hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class CMoneyAnim : MonoBehaviour
{
    public void StartAnimation(Transform endtransform)
    {
        gameObject.SetActive(true);
        
        f_Anim = true;
        animTime = 0;
        transform.position = startPosition;
        dir = (endtransform.position - startPosition) / allAnimTime;

        // A restart stops the previous timeout, so it cannot hide the new flight early.
        if (endAnimation != null)
        {
            StopCoroutine(endAnimation);
        }
        endAnimation = StartCoroutine(EndAnimation());
    }

    void Start()
    {
        // The position is saved before hiding, so each StartAnimation starts from here.
        startPosition = gameObject.transform.position;
        gameObject.SetActive(false);
	}
	
	void Update()
    {
		if(f_Anim)
        {
            animTime += Time.deltaTime;

            transform.position = startPosition + dir * animTime;

            if(animTime >= allAnimTime)
            {
                f_Anim = false;

                if (endAnimation != null)
                {
                    StopCoroutine(endAnimation);
                }

                gameObject.SetActive(false);
            }
        }
	}

    IEnumerator EndAnimation()
    {
        yield return new WaitForSeconds(allAnimTime);

        f_Anim = false;

        gameObject.SetActive(false);
    }

    Vector3 startPosition;
    float allAnimTime = 1.5f;
    bool f_Anim = false;
    float animTime = 0.0f;
    Coroutine endAnimation;
    Vector3 dir;
}
