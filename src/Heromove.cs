/*
 * Moves the hero around a 3x3 grid by arrow keys or swipes. It keeps a cell index in step with the
 * hero's position and adds a point for each step taken. Each step activates and replays the ripple
 * object for the cell the hero lands on. Each frame it checks whether a coin is showing in the
 * hero's current cell. Collecting a coin adds one life, shows a pickup effect on the hero for 2 s,
 * and asks ProduceJin to spawn the next coin.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Heromove : MonoBehaviour , IBeginDragHandler, IEndDragHandler{


    private Vector2 beginposition;
    private Vector2 endposition;
    private RectTransform hero;
    public GameObject Herog;
    public GameObject GeziPanel;
    public Text ScoreText;
    public Text JinbiText;
    /// <summary>
    /// Row-major cell index from 0 to 8, starting at 4 (the centre). Right adds 1, left subtracts
    /// 1, up subtracts 3 and down adds 3. It also indexes bowenAns and GeziPanel's children, so it
    /// must stay between 0 and 8.
    /// </summary>
    private int number = 4;

    private Vector2[] Bowens;
    public GameObject Bowen;
    private GameObject[] bowenAns;

	void Start ()
    {
        bowenAns = new GameObject[9];
        hero = Herog.GetComponent<RectTransform>();
        GeziPanel.GetComponent<ProduceJin>().ProduceOne();
        // Only the score resets per run; life is kept across runs.
        PlayerPrefs.SetInt("Score", 0);

        // Cell centres in row-major order, matching the indexing of number.
        Bowens = new Vector2[9]
        {
            new Vector2(-270f,310f),
            new Vector2(-10f,310f),
            new Vector2(260f,310f),
            new Vector2(-270f,40f),
            new Vector2(-10f,40f),
            new Vector2(260f,40f),
            new Vector2(-270f,-230f),
            new Vector2(-10f,-230f),
            new Vector2(260f,-230f),
        };


        for (int a = 0; a < 9; a++)
        {
            GameObject t = Instantiate(Bowen, new Vector3(0, 0, 0), Bowen.transform.rotation) as GameObject;
            // Parenting the ripples to the hero's parent lets them share the grid's local
            // coordinates.
            t.transform.parent = transform.parent;
            t.GetComponent<RectTransform>().localPosition = Bowens[a];
            bowenAns[a] = t;
        }

	}
	
	
	void Update () {

        ScoreText.text = PlayerPrefs.GetInt("Score") + "";
        JinbiText.text = PlayerPrefs.GetInt("life") + "";

        if (Input.GetKeyDown("left"))
        {
            MoveR("left");
        }
        if (Input.GetKeyDown("right"))
        {
            MoveR("right");
        }
        if (Input.GetKeyDown("up"))
        {
            MoveR("up");
        }
        if (Input.GetKeyDown("down"))
        {
            MoveR("down");
        }

        // The coin is child 1 of the grid cell the hero is on, so GeziPanel's child order must
        // match the row-major index.
        if (GeziPanel.transform.GetChild(number).GetChild(1).gameObject.activeSelf == true)
        {
            GeziPanel.transform.GetChild(number).GetChild(1).gameObject.SetActive(false);
            Herog.transform.GetChild(0).gameObject.SetActive(true);
            Invoke("AFalse", 2f);
            PlayerPrefs.SetInt("life", PlayerPrefs.GetInt("life") + 1);
            // The next coin is scheduled 7 s after this one is collected.
            GeziPanel.GetComponent<ProduceJin>().ProduceOne();
        }       
	}

    public void OnBeginDrag(PointerEventData eventData)
    {
        beginposition = eventData.position;

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        endposition = eventData.position;
        Move();
    }

    /// <summary>
    /// Picks the dominant axis of the swipe. A drag of (-30, 50) falls in the up-left quadrant, and
    /// -30 + 50 = 20 &gt;= 0, so the hero moves up. A zero-length drag counts as right.
    /// </summary>
    void Move()
    {
        float offsetX = endposition.x - beginposition.x;
        float offsetY = endposition.y - beginposition.y;
        if (offsetX >= 0f && offsetY >= 0f)
        {
            if (offsetX - offsetY >= 0f) { MoveR("right"); }
            else { MoveR("up"); }
        }
        if (offsetX >= 0f && offsetY < 0f)
        {
            if (offsetX - (-offsetY) >= 0f) { MoveR("right"); }
            else { MoveR("down"); }
        }
        if (offsetX < 0f && offsetY >= 0f)
        {
            if (offsetX - (-offsetY) >= 0f) { MoveR("up"); }
            else { MoveR("left"); }
        }
        if (offsetX < 0f && offsetY < 0f)
        {
            if (offsetX - offsetY >= 0f) { MoveR("down"); }
            else { MoveR("left"); }
        }
    }

    void MoveR(string FX)
    {
        switch(FX)
        {
            case "right" : 
                {
                    // The cell index changes only when this position guard passes, which keeps it
                    // matched to the hero's actual cell. Any change to step sizes or thresholds
                    // must keep the two consistent.
                    if (hero.localPosition.x <= 255f)
                    {
                        hero.localPosition = new Vector2(hero.localPosition.x + 267, hero.localPosition.y);
                        number += 1;
                        bowenAns[number].SetActive(true);

                        // Switching the child off and on in the same frame re-runs its enable
                        // logic, which replays its effect even if it was already showing.
                        bowenAns[number].transform.GetChild(0).gameObject.SetActive(false);
                        bowenAns[number].transform.GetChild(0).gameObject.SetActive(true);

                        // Only a successful step scores; a move blocked by the edge gives nothing.
                        PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + 1);
                    }
                }
                break;
            case "left":
                {
                    if (hero.localPosition.x >= -260f)
                    {
                        hero.localPosition = new Vector2(hero.localPosition.x -267, hero.localPosition.y);
                        number -= 1;
                        bowenAns[number].SetActive(true);

                        bowenAns[number].transform.GetChild(0).gameObject.SetActive(false);
                        bowenAns[number].transform.GetChild(0).gameObject.SetActive(true);

                        PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + 1);
                    }
                }
                break;
            case "up":
                {
                    if (hero.localPosition.y <= 350f)
                    {
                        hero.localPosition = new Vector2(hero.localPosition.x, hero.localPosition.y + 271);
                        number -= 3;
                        bowenAns[number].SetActive(true);

                        bowenAns[number].transform.GetChild(0).gameObject.SetActive(false);
                        bowenAns[number].transform.GetChild(0).gameObject.SetActive(true);

                        PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + 1);
                    }
                }
                break;
            case "down":
                {
                    if (hero.localPosition.y >= -165f)
                    {
                        hero.localPosition = new Vector2(hero.localPosition.x, hero.localPosition.y - 271);
                        number += 3;
                        bowenAns[number].SetActive(true);

                        bowenAns[number].transform.GetChild(0).gameObject.SetActive(false);
                        bowenAns[number].transform.GetChild(0).gameObject.SetActive(true);

                        PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + 1);
                    }
                }
                break;
        }
    }

    void AFalse()
    {
        Herog.transform.GetChild(0).gameObject.SetActive(false);
    }
  
}
