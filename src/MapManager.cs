/*
 * Steps through the level prefabs in AllMaps, with unlocks stored under PlayerPrefs keys made from
 * UnlLvl and a zero-based index. When no change is running, NextMap, PrevMap and GoToMap call
 * ChangeMap. It ends and destroys the current Map-tagged object, moves the rod, and starts Change.
 * Change waits for the old map to vanish, spawns the map at index, and sets FinishedChanging
 * again. During a change, Next and Prev only move index and relabel, so Change spawns whatever
 * index has reached by then.
 */
using UnityEngine;
using System.Collections;

public class MapManager : MonoBehaviour 
{
    public GameObject[] AllMaps;

    public int index;

    public ChangeText LevelNumber;
    public ChangeText Title;
    public ChangeText Tip;

    GameObject Cur;

    public bool Testing;

    bool FinishedChanging;

    public PivotRod RodScr;

    public EMOpenCloseMotion EditButton;

    bool DidStart;

    public int ConsecNoDeath;

    IEnumerator Start()
    {
        FinishedChanging = true;

        PlayerPrefs.SetInt("UnlLvl0", 1);
        PlayerPrefs.Save();

        yield return true;

        if (!Testing)
        {
            // Starting at -1 makes the first NextMap test UnlLvl0, which was just set, so it lands
            // on level 0.
            index = -1;

            NextMap(false);

            Title.Change("Rivet Revolution");
        }
        else
        {
            RodScr.Spawn();
            DidStart = true;
        }
    }

    public void PrevMap()
    {
        ResetConsec();

        if (FinishedChanging && index > 0)
        {
            index--;

            ChangeMap();
        }
        else if (index > 0)
        {
            index--;

            Tip.Change(string.Empty);
            LevelNumber.ChangeImmediate("- " + (index + 1) + " -");
        }
    }

    public void ResetConsec()
    {
        ConsecNoDeath = 0;
    }

    public void UnHold()
    {
        StopCoroutine("HoldRun");
    }

    public void HoldNext()
    {
        StartCoroutine("HoldRun", true);
    }
    public void HoldPrev()
    {
        StartCoroutine("HoldRun", false);
    }
    /// <summary>
    /// The delay goes 0.5, 0.333, 0.222 and 0.148, then is clamped to 0.1, so holding steps faster
    /// and faster. UnHold can stop it by name only because it was started by name.
    /// </summary>
    IEnumerator HoldRun(bool nxt)
    {
        float SWait = 0.5f;
        int i = 0;
        while (i < 5)
        {
            yield return new WaitForSeconds(SWait);
            SWait /= 1.5f;
            if (SWait < 0.1f)
                SWait = 0.1f;
            if (nxt)
            {
                NextMap(false);
            }
            else
            {
                PrevMap();
            }
        }
    }
    public void UnlockNext()
    {
        // At index 2 this writes UnlLvl3, the level after the current one.
        if (PlayerPrefs.GetInt("UnlLvl" + (index + 1)) != 1)
        {
            PlayerPrefs.SetInt("UnlLvl" + (index + 1), 1);
            PlayerPrefs.Save();
        }
    }

    public void NextMap(bool FromGoal)
    {
        // Advancing requires the next level to be unlocked. FromGoal keeps the ConsecNoDeath
        // streak, while manual skips clear it.
        if (FinishedChanging && PlayerPrefs.GetInt("UnlLvl" + (index + 1)) == 1)
        {
            Achievements.TryUnlockLevel(index);

            if (!FromGoal)
            {
                ResetConsec();
            }

            index++;

            ChangeMap();
            
            Tip.Change(string.Empty);
        }
        else if (PlayerPrefs.GetInt("UnlLvl" + (index + 1)) == 1)
        {
            Achievements.TryUnlockLevel(index);

            if (!FromGoal)
            {
                ResetConsec();
            }

            index++;

            Tip.Change(string.Empty);
            LevelNumber.ChangeImmediate("- " + (index + 1) + " -");
        }
    }

    public void GoToMap(int indx)
    {
        if (FinishedChanging)
        {
            index = indx;
            ChangeMap();
        }
    }
    public void ClearMap()
    {
        Cur = GameObject.FindGameObjectWithTag("Map");
        if (Cur != null)
        {
            Title.Change(string.Empty);
            LevelNumber.Change(string.Empty);

            Cur.GetComponent<MapObject>().EndLevel(false, false);

            Destroy(Cur, 1f);
            RodScr.ChangeLevel();
        }
    }

    public void ChangeMap()
    {
        FinishedChanging = false;
        Cur = GameObject.FindGameObjectWithTag("Map");

        Tip.Change(string.Empty);

        // Level 0 keeps the edit button and title.
        if (index != 0)
        {
            EditButton.Close();
            Title.Change(string.Empty);
        }
        if (Cur != null)
        {
            LevelNumber.Change(string.Empty);

            if (!Cur.GetComponent<MapObject>().Ended)
            {
                Cur.GetComponent<MapObject>().EndLevel(false, false);
            }
            
            // The one-second delayed Destroy keeps Change yielding until the old map is gone.
            Destroy(Cur, 1f);

            StartCoroutine("Change");
        }
        else
        {
            StartCoroutine("Change");
        }
        // The first change spawns the rod; later changes call ChangeLevel instead.
        if (!DidStart)
        {
            RodScr.Spawn();
            DidStart = true;
        }
        else
        {
            RodScr.ChangeLevel();
        }
        
    }

    public void ResetMap()
    {
        Cur = GameObject.FindGameObjectWithTag("Map");
        Cur.GetComponent<MapObject>().ResetLevel();
    }

    IEnumerator Change()
    {
        while (Cur != null)
        {
            yield return true;
        }

        LevelNumber.Change("- " + (index + 1) + " -");

        // An out-of-range index spawns nothing, but the labels still update.
        if( (index < AllMaps.Length) && (index >= 0) )
            Instantiate(AllMaps[index], Vector3.zero, Quaternion.identity);
        
        if (index == AllMaps.Length - 1)
        {
            Title.Change("Great Job!\n\nMake sure to check out the Community Levels!");
            LevelNumber.Change("- end -");
        }
        else if(index == 0)
        {
            EditButton.Open();

            Title.Change("Rivet Revolution");
        }

        FinishedChanging = true;

        StopCoroutine("Next");
    }
}
