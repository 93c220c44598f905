/*
 * Runs the level editor: selection, edit and play modes, and creating or discarding the map being
 * edited. Select opens only the panel that matches the clicked object and hands that object to it.
 * PlayMap and ExitMap move between editing and testing, switching hazard buttons off and back on.
 * LeaveEditing destroys the map and returns to the map lists.
 */
using UnityEngine;
using System.Collections;

public class MapEditor : MonoBehaviour {
    public bool isEditing;
    public MapObject CurrentMap;
    public GameObject CurrentSelect;
    public EMOpenCloseMotion WarnPanel;
    public EMOpenCloseMotion SurePanel;
    public GameObject EditorMapPrefab;
    public PivotRod Rod;
    public EMOpenCloseMotion Top;
    public EMOpenCloseMotion Bot;
    public EMOpenCloseMotion BotPlay;
    public EMOpenCloseMotion EditPanel;
    public EMOpenCloseMotion SelectPanel;
    public EMOpenCloseMotion PEditor;
    public EMOpenCloseMotion KEditor;
    public EMOpenCloseMotion DoorEditor;
    public MyMaps MapList;
    public Transform SelectParticle;
    public MyMaps MyScr;
    public GlobalMapList GlScr;

    public void Select(GameObject obj)
    {
        // Clicking the current selection again does nothing; with null this also skips the close
        // path when nothing is selected.
        if(obj == CurrentSelect)
        {
            return;
        }
        if(obj == null)
        {
            KEditor.Close();
            PEditor.Close();
            DoorEditor.Close();
            CurrentSelect = null;
            return;
        }
        // Start points and goals fail this test and go on to the parent checks, so they open no
        // point editor.
        if(obj.GetComponent<PivotPoint>() != null && obj.tag != "StartPoint" && !obj.GetComponent<PivotPoint>().IsGoal)
        {
            PEditor.Open();
            KEditor.Close();
            DoorEditor.Close();
            PEditor.GetComponent<PointEditor>().Select(obj);
        }
        else if(obj.transform.parent.GetComponent<KillObject>() != null)
        {
            KEditor.Open();
            PEditor.Close();
            DoorEditor.Close();
            KEditor.GetComponent<KillEditor>().Select(obj.transform.parent.gameObject);
        }
        else if(obj.transform.parent.GetComponent<Door>() != null)
        {
            PEditor.Close();
            KEditor.Close();
            DoorEditor.Open();
            DoorEditor.GetComponent<DEditor>().Select(obj.transform.parent.gameObject);
        }
        else
        {
            PEditor.Close();
            KEditor.Close();
            DoorEditor.Close();
        }
        CurrentSelect = obj;
    }

    void Update()
    {
        if(CurrentSelect != null)
        {
            // The marker follows the selection in x and y at a fixed z of 3.
            SelectParticle.transform.position = new Vector3(CurrentSelect.transform.position.x, CurrentSelect.transform.position.y, 3);
        }
        else
        {
            SelectParticle.transform.position = new Vector3(0, -20, 0);
        }
    }

    public void PlayMap()
    {
        if(CurrentMap == null)
        {
            return;
        }
        CurrentMap.ReAdd();
        Top.Close();
        Bot.Close();
        KEditor.Close();
        PEditor.Close();
        DoorEditor.Close();
        // BotPlay is put into its closed state first, so Open runs from closed whatever state it
        // was left in.
        BotPlay.SetStateToClose();
        BotPlay.Open();
        CurrentMap.Recal();
        DisableKillButtons();
        CurrentMap.ResetLevelNoShake();
        isEditing = false;
    }

    public void DisableKillButtons()
    {
        KillObject[] kills = FindObjectsOfType<KillObject>();
        foreach(KillObject kill in kills)
        {
            if(kill.GetComponentInChildren<PivotButton>() != null)
            {
                kill.GetComponentInChildren<PivotButton>().enabled = false;
            }
            if(kill.GetComponentInChildren<ComponentEditor>() != null)
            {
                kill.GetComponentInChildren<ComponentEditor>().enabled = false;
            }
            // Colliders on hazards tagged "editorkill" stay on during play, while
            // EnableKillButtons switches every one back on.
            if(kill.GetComponentInChildren<UnityEngine.CircleCollider2D>() != null && kill.tag != "editorkill")
            {
                kill.GetComponentInChildren<UnityEngine.CircleCollider2D>().enabled = false;
            }
        }
    }

    public void EnableKillButtons()
    {
        KillObject[] kills = FindObjectsOfType<KillObject>();
        foreach(KillObject kill in kills)
        {
            if(kill.GetComponentInChildren<PivotButton>() != null)
            {
                kill.GetComponentInChildren<PivotButton>().enabled = true;
            }
            if(kill.GetComponentInChildren<ComponentEditor>() != null)
            {
                kill.GetComponentInChildren<ComponentEditor>().enabled = true;
            }
            if(kill.GetComponentInChildren<UnityEngine.CircleCollider2D>() != null)
            {
                kill.GetComponentInChildren<UnityEngine.CircleCollider2D>().enabled = true;
            }
        }
    }

    public void LeaveEditing()
    {
        // This flips isEditing rather than setting it, so the result depends on the current mode.
        ToggleMode();
        if(CurrentMap != null)
        {
            DestroyMap();
        }
        // Set open then closed so the edit panel closes from a known state; the selection panel
        // does the reverse.
        EditPanel.SetStateToOpen();
        EditPanel.Close();
        MapList.Refresh();
        SelectPanel.SetStateToClose();
        SelectPanel.Open();
        MyScr.Refresh();
        GlScr.ClearList();
    }

    public void TryClear()
    {
        if(CurrentMap != null)
        {
            SurePanel.Open();
        }
        else
        {
            LeaveEditing();
        }
    }

    public void ExitMap()
    {
        // The map's components reset after a 0.25 s delay, while the editing panels reopen at
        // once.
        StartCoroutine("ResetMap");
        Rod.End();
        Top.SetStateToClose();
        Top.Open();
        Bot.SetStateToClose();
        Bot.Open();
        BotPlay.Close();
        EnableKillButtons();
        isEditing = true;
    }

    IEnumerator ResetMap()
    {
        yield return new WaitForSeconds(0.25f);
        CurrentMap.ResComp();
        StopCoroutine("ResetMap");
    }

    /// <summary>
    /// With a map already open, the warning appears instead, and CreateNewMap is not called from
    /// here.
    /// </summary>
    public void CreateNewMapButton()
    {
        if(CurrentMap != null)
        {
            WarnPanel.Open();
        }
        else
        {
            CreateNewMap();
        }
    }

    public void DestroyMap()
    {
        if(CurrentMap != null)
			{
            Destroy(CurrentMap.gameObject);
			}
    }

    public void CreateNewMap()
    {
        GameObject tempMap = Instantiate(EditorMapPrefab);
        CurrentMap = tempMap.GetComponent<MapObject>();
        // Back to type 0: the new map's door stands.
        DoorEditor.GetComponent<DEditor>().Reset();
    }

    public void ToggleMode()
    {
        isEditing = !isEditing;
    }
}
