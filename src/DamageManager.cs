/*
 * Shows pooled effects for hits and coins. SendDamage puts a text popup on the canvas and, for
 * styles 0 and 1, also places a world-space effect. SendCoinFx places a world-space effect only.
 * GetPooledObject reuses an inactive clone of the same prefab, or creates one if none is free.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DamageManager : MonoBehaviour {

    public GameObject[] effects;
    List<GameObject> exploterPool = new List<GameObject>();
    public Transform canvas;

    public void SendDamage(Vector2 v, int style, int value)
    {
        GameObject g = GetPooledObject(effects[style],true);
        string str;
        // The text depends on style: 0 and 1 show the bare number, 2 shows "Dodged", 3 prefixes
        // "+", and any other style prefixes "$". For example, style 4 with value 30 gives "$30".
        switch (style)
        {
            case 0:
                str = value.ToString();
                break;
            case 1:
                str = value.ToString();
                break;
            case 2:
                str = "Dodged";
                break;
            case 3:
               str = "+"+value;
               break;
            default:
               str = "$" + value;
               break;
        }
        // The popup is a canvas child, so the world position is converted to a screen point.
        g.transform.position = RectTransformUtility.WorldToScreenPoint(Camera.main,v);
        g.SetActive(true);
        g.GetComponentInChildren<Text>().text = str;
        // Only styles 0 and 1 go on to spawn effects[5] at the world position.
        if (style > 1)
            return;

        GameObject g1 = GetPooledObject(effects[5], false); 
        g1.transform.position = v;
        g1.SetActive(true);
    }

    public void SendCoinFx(int style,Vector2 ePos)
    {
        GameObject g = GetPooledObject(effects[style], false);
        g.transform.position = ePos;
        g.SetActive(true);
    }

    GameObject GetPooledObject(GameObject g, bool inCanvas)
    {
        for (int i = 0; i < exploterPool.Count; i++)
        {
            // Matching depends on Instantiate naming clones as the prefab name plus "(Clone)". A
            // renamed clone is never reused, and the pool keeps growing.
            if (g.name + "(Clone)" == exploterPool[i].name && !exploterPool[i].activeInHierarchy)
            {
                return exploterPool[i];
            }
        }
        GameObject o = GameObject.Instantiate(g);
        // The canvas parent and unit scale are set only at creation, so reused objects keep the
        // parent they already have.
        if (inCanvas)
        {
            o.transform.SetParent(canvas);
            o.transform.localScale = Vector3.one;
        }
        exploterPool.Add(o);
        return o;
    }
}
