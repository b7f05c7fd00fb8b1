/*
 * Implements a slide-to-start handle. The handle can only be dragged rightwards, up to End, which
 * is Endwei's x plus 180. Releasing it within 100 units of End snaps it there and loads scene 1;
 * releasing it anywhere else sends it back to its starting point. Meanwhile Endwei's alpha pulses
 * every 0.4 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class StartGame : MonoBehaviour, IBeginDragHandler, IEndDragHandler ,IDragHandler ,IPointerEnterHandler , IPointerExitHandler {
    
    RectTransform m_DraggingPlane;
    RectTransform Hrec;
    public GameObject Endwei;
    Vector3 StartPosition;
    float End;

    void Start()
    {
        Hrec = gameObject.GetComponent<RectTransform>();
        StartPosition = Hrec.localPosition;
        StartCoroutine("Blink");
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Recomputed at each drag start from Endwei's current position.
        End = Endwei.GetComponent<RectTransform>().localPosition.x + 180;
        m_DraggingPlane = transform as RectTransform;
        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData data)
    {
        SetDraggedPosition(data);
    }

    void SetDraggedPosition(PointerEventData data)
    {
        
        if (data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
            m_DraggingPlane = data.pointerEnter.transform as RectTransform;
        var rt = GetComponent<RectTransform>();
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, data.position, data.pressEventCamera, out globalMousePos))
        {
            // The handle moves only when the pointer is to its right, so dragging left never pulls
            // it back.
            if (globalMousePos.x > rt.position.x)
            {
                // The limit is checked before the move, so one step can overshoot End. The snap on
                // release sets it exactly.
                if (rt.localPosition.x <= End)
                {
                    rt.position = new Vector3(globalMousePos.x, rt.position.y, rt.position.z);
                }
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // For example, if Endwei is at x 200, End is 380 and a release at x 280 or more starts the
        // game.
        if (Hrec.localPosition.x >= End - 100)
        {
            Hrec.localPosition = new Vector2(End, Hrec.localPosition.y);
            Application.LoadLevel(1);
            // Restores normal time, since the game-over screen leaves timeScale at 0.
            Time.timeScale = 1;
        }
        else { Hrec.localPosition = StartPosition; }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Hrec.localScale = new Vector2(1, 1);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Enlarges the handle on exit only while it is at rest.
        if (Hrec.localPosition == StartPosition)
        {
            Hrec.localScale = new Vector2(1.2f, 1.2f);
        }
    }

    /// <summary>
    /// Alternates a fade in and a fade out every 0.4 s. The fades ignore timeScale.
    /// </summary>
    IEnumerator Blink()
    {
        int one = 0;
        while (true)
        {
            if (one == 0)
            {
                Endwei.GetComponent<Image>().CrossFadeAlpha(1f, 0.4f, true);
                one++;
            }
            else { Endwei.GetComponent<Image>().CrossFadeAlpha(0f, 0.4f, true); one--; }
            yield return new WaitForSeconds(0.4f);
        }
    }
}
