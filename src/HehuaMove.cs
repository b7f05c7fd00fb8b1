/*
 * Moves one pooled obstacle straight across the board from one of 12 edge entry points. FXMove
 * activates it and picks the entry side. Update moves it each frame, calls GameOver when it comes
 * within 5 world units of the hero, and fades it out once it leaves the play bounds. FalseAct
 * deactivates it and hands it back to ProduceHehua's list, which calls FXMove again later.
 */
using UnityEngine;
using UnityEngine.UI;

public class HehuaMove : MonoBehaviour {

    /// <summary>
    /// Entry code from 1 to 12 set by FXMove. Codes 1–3 start at the top and move down, 4–6 start
    /// on the right and move left, 7–9 start at the bottom and move up, and 10–12 start on the left
    /// and move right.
    /// </summary>
    private int Fangxiang;

    private GameObject HehuaJi;
    private RectTransform Rec;
    private RectTransform Hero;
    private GameObject OverPanel;
    private bool isXiaoshi;

	void Start () {
        Rec = transform.GetComponent<RectTransform>();
        HehuaJi = GameObject.FindGameObjectWithTag("Hehua");
        Hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<RectTransform>();
        OverPanel = GameObject.FindGameObjectWithTag("Over");
	}

    void Update()
    {
        if (OverPanel == null)
        {
            Debug.Log("def");
        }

        // Compares world positions, so the 5-unit hit radius does not depend on canvas-local
        // coordinates.
        float dis = Vector3.Distance(Rec.position , Hero.position);
        if(dis <= 5f)
        {
            // Any hit ends the game and returns this obstacle to the pool in the same frame.
            OverPanel.transform.GetChild(0).GetComponent<GameOver>().Gameoverp();
            FalseAct();
        }


        // Speed is 25 units per second scaled by deltaTime, so obstacles stop while timeScale is
        // 0. For example, code 5 starts at (660, 40) and drifts left.
        if (Fangxiang > 0)
        {
            if (Fangxiang <= 3)
            {
                transform.Translate(Vector2.up * -25 * Time.deltaTime);
            }
            else if (Fangxiang <= 6)
            {
                transform.Translate(Vector2.right * -25 * Time.deltaTime);
            }
            else if (Fangxiang <= 9)
            {
                transform.Translate(Vector2.up * 25 * Time.deltaTime);
            }
            else if (Fangxiang <= 12)
            {
                transform.Translate(Vector2.right * 25 * Time.deltaTime);
            }
        }

        // Every entry point from FXMove lies inside these bounds, for example x 660 < 700 and y
        // -630 > -680. A freshly placed obstacle is therefore not culled immediately.
        if(Rec.localPosition.x > 700f || Rec.localPosition.x < -710f || Rec.localPosition.y > 730f || Rec.localPosition.y < -680f)
        {
            // The flag makes sure the fade and the delayed FalseAct are queued only once per trip.
            // FXMove clears it.
            if(isXiaoshi == false)
            {
                isXiaoshi = true;
                GetComponent<Image>().CrossFadeAlpha(0f, 0.3f, true);
                // The 0.3 s delay matches the fade length, so the object is deactivated just as it
                // becomes invisible.
                Invoke("FalseAct", 0.3f);
            }
        }
    }

    void FalseAct()
    {
        gameObject.SetActive(false);
        HehuaJi.GetComponent<ProduceHehua>().AddList(gameObject);
    }

    public void FXMove()
    {
        gameObject.SetActive(true);
        isXiaoshi = false;
        // The integer overload excludes the upper bound, which gives codes 1 to 12.
        Fangxiang = Random.Range(1, 13);

        switch (Fangxiang)
        {
            case 1:  { gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-280, 700);} break;
            case 2:  { gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-10, 700); } break;
            case 3:  { gameObject.GetComponent<RectTransform>().localPosition = new Vector2(260, 700); } break;
            case 4:  { gameObject.GetComponent<RectTransform>().localPosition = new Vector2(660, 310); } break;
            case 5:  { gameObject.GetComponent<RectTransform>().localPosition = new Vector2(660, 40); } break;
            case 6:  { gameObject.GetComponent<RectTransform>().localPosition = new Vector2(660, -230); } break;
            case 7:  { gameObject.GetComponent<RectTransform>().localPosition = new Vector2(260, -630); } break;
            case 8:  { gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-10, -630); } break;
            case 9:  { gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-280, -630); } break;
            case 10: { gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-680, -230); } break;
            case 11: { gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-680, 40); } break;
            case 12: { gameObject.GetComponent<RectTransform>().localPosition = new Vector2(-680, 310); } break;
        }
        if (Fangxiang != 0)
        {
            // Snaps alpha to 0 and then fades it to 1 over 0.3 s, so every reused obstacle fades
            // in at its new spot.
            GetComponent<Image>().CrossFadeAlpha(0f, 0f, true);
            GetComponent<Image>().CrossFadeAlpha(1f, 0.3f, true);
        } 


    }
}
