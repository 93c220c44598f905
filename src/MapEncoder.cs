/*
 * Converts an editor map to a text string and reads fields back out of such strings. The format is
 * title!cameraSize!parts, where each part is "type:subtype:x,y;" and uses the local position. Type
 * codes: 0 round hazard, 1 plain pivot, 2 start, 3 single use, 4 lock, 5 goal, 6 box hazard whose
 * subtype is its z angle, and 7 door.
 */
using UnityEngine;
using System.Globalization;

public class MapEncoder : MonoBehaviour {
    public Camera MainCam;
    public UnityEngine.UI.InputField Title;

    public string GetMapString(MapObject obj)
    {
        if(obj == null)
        {
            return string.Empty;
        }
        string s = string.Empty;
        s += Title.text + "!";
        s = s + MainCam.orthographicSize.ToString(CultureInfo.InvariantCulture) + "!";
        // This includes the map's own transform; transforms with none of the three components add
        // nothing.
        var comps = obj.GetComponentsInChildren(typeof(Transform));
        foreach(Transform t in comps)
        {
            float X = t.localPosition.x;
            float Y = t.localPosition.y;
            // Numbers are written with a decimal point whatever the locale, since ',' separates x and y.
            string comp = X.ToString(CultureInfo.InvariantCulture) + "," + Y.ToString(CultureInfo.InvariantCulture) + ";";
            if(t.GetComponent<PivotPoint>() != null)
            {
                PivotPoint pp = t.GetComponent<PivotPoint>();
                int type = 1; // Default
                int subtype = 0;
                // If several flags are set, goal wins over single use, then lock, then start
                // point.
                if (pp.IsGoal)
                {
                    type = 5;
                }
                else if (pp.SingleUse)
                {
                    type = 3;
                }
                else if(pp.Lock)
                {
                    type = 4;
                }
                else if(pp.tag == "StartPoint")
                {
                    type = 2;
                }
                if(pp.isFixed)
                {
                    // Only fixed pivots store their locked direction; the rest keep subtype 0.
                    subtype = pp.LockedDirection;
                }
                s = s + type + ":" + subtype + ":" + comp;
            }
            else if(t.GetComponent<KillObject>() != null)
            {
                if(t.GetComponent<BoxCollider2D>() != null)
                {
                    // The z angle is truncated to an integer, so 89.9 is written as 89.
                    s = s + 6 + ":" + ((int)t.transform.localEulerAngles.z) + ":" + comp;
                }
                else
                    s = s + 0 + ":" + 0 + ":" + comp;
            }
            else if(t.GetComponent<Door>() != null)
            {
                // The door value comes from the first DEditor found in the scene, not from this
                // door object.
                int val = FindObjectOfType<DEditor>().GetValue();
                s = s + 7 + ":" + val + ":" + comp;
            }
        }
        return s;
    }

    public static Vector2 GetType(string s)
    {
        int type = 0;
        int subtype = 0;
        string[] temp = s.Split(':');
        // A non-numeric field parses to 0, so "x:2:..." reads as type 0, subtype 2.
        int.TryParse(temp[0], out type);
        int.TryParse(temp[1], out subtype);
        return new Vector2(type, subtype);
    }

    public static Vector2 GetPos(string s)
    {
        float X = 0f;
        float Y = 0f;
        string[] temp = s.Split(':');
        string[] pos = temp[2].Split(',');
        float.TryParse(pos[0], NumberStyles.Float, CultureInfo.InvariantCulture, out X);
        float.TryParse(pos[1], NumberStyles.Float, CultureInfo.InvariantCulture, out Y);
        return new Vector2(X, Y);
    }

    public static string[] GetComponents(string inpt)
    {
        string[] s1 = inpt.Split('!');
        // Because every part ends in ';', the returned array ends with an empty entry.
        string[] s2 = s1[2].Split(';');
        return s2;
    }

    public static int GetCamSize(string inpt)
    {
        string[] s1 = inpt.Split('!');
        int siz = 4;
        float f;
        // A size with a fraction is rounded up, so the saved view still fits; an unreadable one stays 4.
        if(float.TryParse(s1[1], NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            siz = Mathf.CeilToInt(f);
        return siz;
    }

    public static string GetMapName(string inpt)
    {
        string[] s1 = inpt.Split('!');
        return (s1[0]);
    }
}
