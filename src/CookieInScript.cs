using System;
using UnityEngine;

public class CookieInScript : MonoBehaviour
{
    CookieOutScript coScript;

    void Start()
    {
        coScript = transform.parent.GetComponentInChildren<CookieOutScript>();
    }

    /// <summary>
    /// Only a collider tagged Cat is recorded, and it eats, destroying the cookie and so triggering
    /// the fight tally.
    /// </summary>
    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        if (otherCollider.gameObject.tag == "Cat")
        {
            if (!coScript.catList.Contains(otherCollider.gameObject))
            {
                coScript.catList.Add(otherCollider.gameObject);
            }
            otherCollider.gameObject.GetComponent<CatMovingForCookie>().EatCookie();
            Destroy(transform.parent.gameObject);
        }
    }
}
