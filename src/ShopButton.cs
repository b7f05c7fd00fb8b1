/*
 * Runs the coin shop. Five named buttons call the Android activity's BuyDaoju method with an item
 * id and a confirmation text, and each click remembers the item chosen. SDKPayCB credits that
 * item's coins to life when it receives the state "1". The buttons stay transparent except while
 * hovered, and the back button hides the shop.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShopButton : MonoBehaviour{

    
    Button Fanhui;
    /// <summary>
    /// Only the last clicked item is remembered. A payment callback credits whichever item was
    /// clicked most recently.
    /// </summary>
    int ShoplistNumber;
    private AndroidJavaObject jo;

    void Start()
    {
        List<string> Shoplist = new List<string>();
        Shoplist.Add("One");
        Shoplist.Add("Two");
        Shoplist.Add("Three");
        Shoplist.Add("Four");
        Shoplist.Add("Five");

        foreach (string a in Shoplist)
        {
            Button btnObj = transform.FindChild(a).GetComponent<Button>();
            // btnObj is declared inside the loop body, so each lambda captures its own button.
            btnObj.onClick.AddListener(() => { Onclick(btnObj); });
            AddEventTrigger("OnPointerEnter", EventTriggerType.PointerEnter, btnObj);
            AddEventTrigger("OnPointerExit", EventTriggerType.PointerExit, btnObj);
            btnObj.GetComponent<Image>().color = Color.clear;
        }

        Fanhui = transform.FindChild("fanhui").GetComponent<Button>();
        Fanhui.onClick.AddListener(FanhuiShop);
    }

    void Onclick(Button bu)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // A string[] converts to Call's object[] parameter, so the two entries are passed as two
        // separate Java arguments.
        string[] BuyDaoJu = new string[2];
        switch (bu.gameObject.name)
        {
            case "One": {
            ShoplistNumber = 1;
            BuyDaoJu[0] = "1";
            BuyDaoJu[1] = "您确定支付0.1元购买1个金币吗";
            jo.Call("BuyDaoju", BuyDaoJu);

            }break;
            case "Two": {
            ShoplistNumber = 2;
            BuyDaoJu[0] = "2";
            BuyDaoJu[1] = "您确定支付2元购买22个金币吗";
            jo.Call("BuyDaoju", BuyDaoJu);
            }
            break;
            case "Three":{
            ShoplistNumber = 3; 
            BuyDaoJu[0] = "3";
            BuyDaoJu[1] = "您确定支付4元购买46个金币吗";
            jo.Call("BuyDaoju", BuyDaoJu);
            } break;
            case "Four":{ 
            ShoplistNumber = 4;
            BuyDaoJu[0] = "4";
            BuyDaoJu[1] = "您确定支付6元购买70个金币吗";
            jo.Call("BuyDaoju", BuyDaoJu);
            } break;
            case "Five":{ 
            ShoplistNumber = 5;
            BuyDaoJu[0] = "5";
            BuyDaoJu[1] = "您确定支付8元购买99个金币吗";
            jo.Call("BuyDaoju", BuyDaoJu);
            } break;
            default :
            break;
        }
    }

    public void SDKPayCB(string state)
    {
        // Any state other than "1" credits nothing. The items add 1, 22, 46, 70 or 99 life
        // respectively.
        if (state == "1")
        {
            switch (ShoplistNumber)
            {
                case 1: { PlayerPrefs.SetInt("life", PlayerPrefs.GetInt("life") + 1); } break;
                case 2: { PlayerPrefs.SetInt("life", PlayerPrefs.GetInt("life") + 22); }break;
                case 3: { PlayerPrefs.SetInt("life", PlayerPrefs.GetInt("life") + 46); }break;
                case 4: { PlayerPrefs.SetInt("life", PlayerPrefs.GetInt("life") + 70); }break;
                case 5: { PlayerPrefs.SetInt("life", PlayerPrefs.GetInt("life") + 99); }break;
                default :
                break;
            }
        }
    }

    /// <summary>
    /// Adds one entry to the button's existing EventTrigger component, so that component must
    /// already be on the button. An action string that is not recognised produces an entry with no
    /// listener.
    /// </summary>
    void AddEventTrigger(string action, EventTriggerType triggerType, Button bu)
    {
        EventTrigger.TriggerEvent triggerEvent = new EventTrigger.TriggerEvent();
        if (action == "OnPointerEnter")
        {
            UnityEngine.Events.UnityAction<BaseEventData> onPointerEnter = delegate { OnPointerEnter(bu); };
            triggerEvent.AddListener(onPointerEnter);
        }   
        else if (action == "OnPointerExit")
        {
            UnityEngine.Events.UnityAction<BaseEventData> onPointerExit = delegate { OnPointerExit(bu); };
            triggerEvent.AddListener(onPointerExit);
        }
        EventTrigger.Entry entry = new EventTrigger.Entry()
        {
            callback = triggerEvent,
            eventID = triggerType
        };
        bu.GetComponent<EventTrigger>().delegates.Add(entry);
    }

    public void OnPointerEnter(Button bu)
    {
        bu.GetComponent<Image>().color = Color.white;
    }

    public void OnPointerExit(Button bu)
    {
        bu.GetComponent<Image>().color = Color.clear;
    }

    public void FanhuiShop()
    {
        // The scale is set to 0 as well, so the shop stays collapsed after reopening until
        // something scales it up again.
        transform.parent.gameObject.SetActive(false);
        transform.localScale = new Vector3(0, 0, 1);
    }
 
}
