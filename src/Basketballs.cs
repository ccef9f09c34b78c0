/*
 * Creates a fixed pool of inactive basketball copies under this object at Start and keeps them in
 * a list for reuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class Basketballs : MonoBehaviour {

    public GameObject ballType;
    public List<GameObject> basketballs;

    /// <summary>
    /// Compared against the int counter i, so 7 gives exactly seven copies.
    /// </summary>
    private float ballAmount = 7f;
	
    // Use this for initialization
    void Start () {
        basketballs = new List<GameObject>();
        for (int i = 0; i < ballAmount; i++)
        {
            GameObject basketball = Instantiate(ballType);
            basketball.SetActive(false);
            basketballs.Add(basketball);
            basketball.transform.parent = transform;
        }
    }
}
