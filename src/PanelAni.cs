/*
 * Plays a pop-in for this panel. PanelsAni fades the image in, starts Da growing the scale from 0
 * towards 1.2, and after 0.08 s replaces it with Da shrinking the scale to 1. PanelsAni stops
 * itself after 1 s.
 */
using UnityEngine;
using System.Collections;


public class PanelAni : MonoBehaviour {

	void Start () {
       
	}

   IEnumerator PanelsAni()
   {
        int i = 0;

        Invoke("StopPanelsAni", 1f);

        GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(0f, 0f, true);
        GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(1f, 0.2f, true);
 
        while (true)
       {
           
           
           if (i == 0)
           {
               StartCoroutine("Da" , 0);
               i++;
           }
           else if (i == 1)
           {
               // Stops the growth phase first so only one coroutine writes the scale at a time.
               StopCoroutine("Da");
               StartCoroutine("Da", 1);
               i++;
           }
           yield return new WaitForSeconds(0.08f);
       }
   }

   IEnumerator Da(int phase)
   {
       float tim = 0f;

       while (true)
       {
           tim += 0.03f;
           if (phase == 0)
           {
               // Advances 0.03 per frame, so this phase would reach 1.2 after about 9 frames. It
               // is usually replaced before then.
               transform.GetComponent<RectTransform>().localScale = Vector3.Lerp(new Vector3(0f, 0f, 1), new Vector3(1.2f, 1.2f, 1), tim * 4);
           }
           else
           {
               transform.GetComponent<RectTransform>().localScale = Vector3.Lerp(new Vector3(1.2f, 1.2f, 1), new Vector3(1f, 1f, 1), tim * 6);
           }
           yield return 0;
       }
   }

   void StopPanelsAni()
   {
       // Da's second phase keeps running, but Lerp clamps its factor, so the scale stays at 1.
       StopCoroutine("PanelsAni");
   }

}
