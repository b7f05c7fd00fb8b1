/*
 * Seven seconds after ProduceOne is called, shows the coin (child 1) in a random one of the first
 * nine cells.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProduceJin : MonoBehaviour {

    public void ProduceOne()
    {
        Invoke("ProduceOnes", 7);
    }
    void ProduceOnes()
    {
        // Gives 0 to 8; the upper bound is excluded.
        int num = Random.Range(0, 9);
        transform.GetChild(num).GetChild(1).gameObject.SetActive(true);
    }
}
