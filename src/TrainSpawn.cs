/*
 * Moves this object along x by distance when it enters a trigger collider named BoxTrai (plus
 * distance) or BoxPhai (minus distance). It keeps y and sets z to 0.
 */
using UnityEngine;

public class TrainSpawn : MonoBehaviour {

    public float distance;
    public GameObject Parent;

    // Use this for initialization
    void Start () {

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name =="BoxTrai")
            transform.position = new Vector3(transform.position.x + distance, transform.position.y, 0);
        if (other.gameObject.name =="BoxPhai" )
            transform.position = new Vector3(transform.position.x - distance, transform.position.y, 0);
    }

}
