/*
 * Cycles the Image through the first four sprites in changspr at 3 frames per second.
 */
using UnityEngine;

public class SpriteAni : MonoBehaviour {
    

    public Sprite[] changspr;


    float timer = 0;

    UnityEngine.UI.Image spriteRender;

    int frameCountPerSecond = 3;

	void Start () {
        spriteRender = GetComponent<UnityEngine.UI.Image>();
	}
	
	void Update () {
        timer += Time.deltaTime;
        // The frame is derived from total elapsed time. For example, timer 1.5 gives fn 4 and
        // index 0.
        int fn = (int)(timer / (1.0f / frameCountPerSecond));
        int index = fn % 4;
        spriteRender.sprite = changspr[index];
	}
}
