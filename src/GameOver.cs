/*
 * Runs the game-over sequence once Gameoverp is called: it shows this panel, stores a new best
 * score, and freezes game time. A coroutine then fills the first child's countdown image, and when
 * it is full the first child is swapped for the second. Gameoverp must run before the coroutine
 * because it sets the child references the coroutine uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

    GameObject Over1;
    GameObject Over2;
    Image Daojishi;
    GameObject He;

    public Text TempText;
    public Text TopText;

	void Start () {
	    
	}

    void Update()
    {
        TempText.text = PlayerPrefs.GetInt("Score") + "";
        TopText.text = PlayerPrefs.GetInt("TopScore") + "";
    }

    public void Gameoverp()
    {
        gameObject.SetActive(true);
        if (PlayerPrefs.GetInt("Score") > PlayerPrefs.GetInt("TopScore")) { PlayerPrefs.SetInt("TopScore", PlayerPrefs.GetInt("Score")); }
        Over1 = transform.GetChild(0).gameObject;
        Over2 = transform.GetChild(1).gameObject;
        Daojishi = Over1.transform.GetChild(0).GetChild(0).GetComponent<Image>();
        StartCoroutine("FuhuoDaoji");
        Time.timeScale = 0;
    }

    IEnumerator FuhuoDaoji()
    {
        float times=0f;

        while(true)
        {
            // Steps by a fixed 0.01 per frame instead of using deltaTime, so the bar still fills
            // while timeScale is 0. It reaches 1 after roughly 100 frames.
            times += 0.01f;
            Daojishi.fillAmount = times;
            if (times >= 1f) { OpenOver();}
            yield return 0;
        }
    }

    void OpenOver()
    {
        StopCoroutine("FuhuoDaoji");
        Over1.SetActive(false);
        Over2.SetActive(true);
    }

    public void restart()
    {
        Time.timeScale = 1;
        Application.LoadLevel(0);
    }

    public void Fuhuo(GameObject over)
    {
        // Revives only when at least 5 life is stored. Otherwise nothing changes and time stays
        // frozen.
        if(PlayerPrefs.GetInt("life") >=5)
        {
            PlayerPrefs.SetInt("life", PlayerPrefs.GetInt("life") - 5);
            over.SetActive(false);
            Time.timeScale = 1;
        }
    }

} 
