using UnityEngine;

public class Bowen : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Logs this object's local position once when it starts.
        Debug.Log(transform.GetComponent<RectTransform>().localPosition);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
