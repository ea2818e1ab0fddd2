/*
 * Keeps two lists of pooled objects, rescue units and NPCs, pre-filled in Start with 10 and 5
 * inactive instances parented under this transform. The Pop methods hand out the first inactive
 * instance without activating it. When every instance is active, one more is instantiated and
 * returned.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RescuePool : MonoBehaviour
{
    private List<RescuePlayer> rescue_case;
    public RescuePlayer obj_Rescue;

    private List<RescueNPC> npc_case;
    public RescueNPC obj_Npc;

    private RescueManager rescueManager;

    private void Awake()
    {
        rescue_case = new List<RescuePlayer>();

        npc_case = new List<RescueNPC>();

        rescueManager = transform.parent.GetComponent<RescueManager>();
    }

    private void Start()
    {
        Rescue_Create(10);
        NPC_Create(5);
    }

    #region player
    public void Rescue_Create(int num)
    {
        for (int i = 0; i < num; i++)
        {
            Push_Rescue(Instantiate(obj_Rescue));
        }
    }

    /// <summary>
    /// Deactivating and reparenting here is what marks an object as free for Pop_Rescue.
    /// </summary>
    public void Push_Rescue(RescuePlayer _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(transform);
        rescue_case.Add(_obj);
    }

    public RescuePlayer Pop_Rescue()
    {
        RescuePlayer _obj = null;
        for (int i = 0; i < rescue_case.Count; i++)
        {
            if (!rescue_case[i].gameObject.activeInHierarchy)
            {
                _obj = rescue_case[i];
                return _obj;
            }
        }
        if (_obj == null)
        {
            // The new instance is appended inactive, so the last list element is the one just
            // created.
            Rescue_Create(1);
        }
        _obj = rescue_case[rescue_case.Count - 1];
        return _obj;
    }
    #endregion

    #region NPC
    public void NPC_Create(int num)
    {
        for (int i = 0; i < num; i++)
        {
            Push_NPC(Instantiate(obj_Npc));
        }
    }

    public void Push_NPC(RescueNPC _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(transform);
        npc_case.Add(_obj);
    }

    public RescueNPC Pop_NPC()
    {
        RescueNPC _obj = null;
        for (int i = 0; i < npc_case.Count; i++)
        {
            if (!npc_case[i].gameObject.activeInHierarchy)
            {
                _obj = npc_case[i];
                return _obj;
            }
        }
        if (_obj == null)
        {
            // As with rescue units, the freshly created NPC ends up last in the list and is the
            // one returned.
            NPC_Create(1);
        }
        _obj = npc_case[npc_case.Count - 1];
        return _obj;
    }
    #endregion
}
