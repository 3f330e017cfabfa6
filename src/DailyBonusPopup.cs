/*
 * Rebuilds a seven-day reward strip from the stored "daysInRow" streak, then shifts the scroll
 * view so the current streak stays in view.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyBonusPopup : MonoBehaviour
{
    public UIGrid Days;
    public GameObject DayItem;
    public UIDraggablePanel Scroll;
    // Use this for initialization
    public void Init(Dictionary<string, PowerUpContext> pwps)
    {
        var dbObject = PlayerIONetwork.Instance.Player.DbObject;
        var consecutivePaymentDays = dbObject.GetInt("daysInRow", 0); 

        // Removes every child, so nothing survives a rebuild.
        for (int i = Days.transform.childCount - 1; i >= 0; --i)
        {
            // DestroyImmediate removes each old child at once, so none remain when the new items
            // are added.
            DestroyImmediate(Days.transform.GetChild(i).gameObject);
        }

        // Days are numbered 1 to 7; each item receives its day number, the streak and the power-up
        // map.
        for (int i = 1; i <= 7; ++i)
        {
            GameObject obj = NGUITools.AddChild(Days.gameObject, this.DayItem);
            var item = obj.GetComponent<DayItem>();

            item.Init(i, consecutivePaymentDays, pwps);
        }

        // Width is expressed in a 720-unit-tall space; a 1280x800 screen gives a scale of 1.111
        // and a width of 1152.
        var scale = Screen.height/720.0f;
        var width = Screen.width/scale;

        Scroll.panel.clipRange = new Vector4(0, 0, width, 720.0f);

        Scroll.transform.localPosition = new Vector3(0f, 0f, 0f);

        // A streak of 0–2 needs no shift. A streak of 3–5 shifts by (days - 2) cells, so 4 days
        // shifts two cells. From 6 days on, the shift stays at three cells. The panel moves left
        // by the same amount its clip range moves right.
        if (consecutivePaymentDays > 2)
        {
            if (consecutivePaymentDays <= 5)
            {
                Scroll.transform.localPosition = new Vector3(-(Days.cellWidth*(consecutivePaymentDays - 2)), 0f, 0f);
                Scroll.panel.clipRange = new Vector4(Days.cellWidth*(consecutivePaymentDays - 2), 0, width, 720.0f);
            }
            else
            {
                Scroll.transform.localPosition = new Vector3(-(Days.cellWidth*3), 0f, 0f);
                Scroll.panel.clipRange = new Vector4(Days.cellWidth*3, 0, width, 720.0f);
            }
        }

        Debug.Log("time: " + DateTime.UtcNow.ToBinary());
    }
}
