/*
 * Tracks the Cat-tagged colliders inside a cookie's outer trigger and settles the outcome when the
 * cookie is destroyed. Two or more cats fight and are destroyed for experience, while a lone cat
 * just plays its eat sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CookieOutScript : MonoBehaviour {

    private MiddlegroundScript mgScript;

    public List<GameObject> catList;

    void Start()
    {
        mgScript = transform.parent.parent.gameObject.GetComponentInParent<MiddlegroundScript>();
        catList = new List<GameObject>();
    }

    void OnDestroy()
    {
        if (catList.Count > 1)
        {
            int exp = 0;
            int catCount = catList.Count;
            bool isZombieFight = false;
            foreach (GameObject cat in catList)
            {
                exp += cat.GetComponent<CatMovingForCookie>().costInFight;
                // A cat whose object name is Cat4(Clone) makes this a zombie fight.
                if (cat.name == "Cat4(Clone)")
                {
                    isZombieFight = true;
                }
                Destroy(cat);
            }
            // Extra cats multiply the total: three cats costing 10, 20 and 30 give 60 + 1×60 =
            // 120, while two cats keep the plain sum.
            exp += (catCount - 2) * exp;
            mgScript.AddFight(new Vector2(transform.position.x, transform.position.y), isZombieFight);
            mgScript.AddXP(exp);
            mgScript.AddScorePopup(new Vector2(transform.position.x, transform.position.y), exp);
        }
        else if (catList.Count > 0)
        {
            mgScript.PlayEatSound(catList[0]);
        }

        catList.Clear();
    }

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        if (otherCollider.gameObject.tag == "Cat" && !catList.Contains(otherCollider.gameObject))
        {
            catList.Add(otherCollider.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D otherCollider)
    {
        if (otherCollider.gameObject.tag == "Cat")
        {
            catList.Remove(otherCollider.gameObject);
        }
    }
}
