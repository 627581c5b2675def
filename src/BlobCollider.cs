/*
 * Tracks whether a trigger collider tagged Blob overlaps this one: entering sets Hit true, exiting
 * sets it false.
 */
using UnityEngine;

public class BlobCollider : MonoBehaviour {

    public bool Hit = false;

    void Start(){
        
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.tag == "Blob"){
            Hit = true;
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.gameObject.tag == "Blob"){
            Hit = false;
        }
    }
}
