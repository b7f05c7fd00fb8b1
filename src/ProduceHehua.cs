/*
 * Keeps a pool of obstacles and releases them one at a time. Start creates 16 inactive instances
 * from the first four prefabs in He. A coroutine takes the oldest entry at each interval and calls
 * FXMove on it, and HehuaMove returns obstacles through AddList. After 10 s the interval drops
 * from 1 s to 0.5 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProduceHehua : MonoBehaviour {

    public GameObject[] He;
    private ArrayList Hehua ;
    private float waittime;

	void Start () {
        Hehua = new ArrayList();
        waittime = 1f;
        // a takes the values 0, 4, 8 and 12, so this runs four rounds of four prefabs, giving 16
        // objects.
        for (int a = 0; a <= 15;  a += 4)
        {
            for(int b = 0; b <= 3; b++)
            {
                GameObject t = Instantiate(He[b], transform.position, Quaternion.identity) as GameObject;
                t.SetActive(false);
                t.transform.parent = transform;
                Hehua.Add(t);
                t.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1);
            }
        }
        Invoke("jiasu" , 10f);

        StartCoroutine("ProduceHehuaIE");
	}

    IEnumerator ProduceHehuaIE()
    {
        while (true)
        {
            if (Hehua != null && Hehua.Count > 0)
            {
                GameObject one = Hehua[0] as GameObject;
                Hehua.Remove(one);
                one.GetComponent<HehuaMove>().FXMove();

            }
            // WaitForSeconds uses scaled time, so spawning pauses while timeScale is 0.
            yield return new WaitForSeconds(waittime);

        }
    }

    public void AddList(GameObject a)
    {
        Hehua.Add(a);
    }

    void jiasu()
    {
        waittime = 0.5f;
    }
}
