/*
 * Object pools for effect prefabs. Destroy, damage and miscellaneous effects are keyed by their
 * index in EffectManager's arrays, and arrow effects share one list. Awake creates an empty list
 * for each prefab index; Start, which runs after Awake, pre-instantiates one object per index and
 * ten arrows. Pop methods return the first inactive object in a list and create and register a new
 * one when all are active. Push deactivates an object, parents it under the pool and adds it to
 * the list. An object counts as free again as soon as it is deactivated, because availability is
 * judged only by activeInHierarchy.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectPool : MonoBehaviour
{
    /// <summary>
    /// The key is the prefab's index in effectManager.effectDestroy, and each list keeps every
    /// instance made for that prefab, active or not.
    /// </summary>
    private Dictionary<int, List<EffectBase>> effectDestroy_Case;
    private Dictionary<int, List<EffectBase>> effectDamage_Case;
    public EffectManager effectManager;

    public ArrowEffect arrowEffect;
    private List<ArrowEffect> arrowEffects_Case;

    public Dictionary<int, List<ObjActiveOff>> effectETC_Case;

    private void Awake()
    {
        effectDamage_Case = new Dictionary<int, List<EffectBase>>();
        effectDestroy_Case = new Dictionary<int, List<EffectBase>>();
        effectETC_Case = new Dictionary<int, List<ObjActiveOff>>();
        arrowEffects_Case = new List<ArrowEffect>();

        // The lists must exist before Start fills them; popping an index beyond a prefab array
        // throws KeyNotFoundException, because no list was made for it.
        for (int i=0; i < effectManager.effectDamage.Length; i++)
        {
            effectDamage_Case[i] = new List<EffectBase>();
        }
        for (int i = 0; i < effectManager.effectDestroy.Length; i++)
        {
            effectDestroy_Case[i] = new List<EffectBase>();
        }
        for (int i = 0; i < effectManager.effectETC.Length; i++)
        {
            effectETC_Case[i] = new List<ObjActiveOff>();
        }
    }

    private void Start()
    {
        // The dictionary counts equal the prefab array lengths, because Awake used keys 0 to
        // Length-1.
        for(int i=0; i <effectDestroy_Case.Count; i++)
        {
            EffectDestroy_Create(i);
        }

        for(int i=0; i < effectDamage_Case.Count; i++)
        {
            EffectDamage_Create(i);
        }

        for(int i=0; i < effectManager.effectETC.Length; i++)
        {
            EffectETC_Create(i);
        }

        // Ten arrows are made up front; Pop_ArrowEffect grows the list past that on demand.
        for(int i=0; i < 10; i++)
        {
            GetArrowEffect_Create();
        }
    }

    public void EffectDestroy_Create(int num)
    {
        Push_EffectDestroy(num, Instantiate(effectManager.effectDestroy[num]));
    }

    public void EffectDamage_Create(int num)
    {
        Push_EffectDamage(num, Instantiate(effectManager.effectDamage[num]));
    }

    EffectBase GetEffectDestroy_Create(int num)
    {
        EffectBase _obj = Instantiate(effectManager.effectDestroy[num]);
        Push_EffectDestroy(num, _obj);

        return _obj;
    }

    EffectBase GetEffectDamage_Create(int num)
    {
        EffectBase _obj = Instantiate(effectManager.effectDamage[num]);
        Push_EffectDamage(num, _obj);

        return _obj;
    }

    public void Push_EffectDamage(int num, EffectBase _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(transform);
        effectDamage_Case[num].Add(_obj);
    }

    public void Push_EffectDestroy(int num, EffectBase _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(transform);
        effectDestroy_Case[num].Add(_obj);
    }

    /// <summary>
    /// The returned object is still inactive and stays in the list, so callers must activate it
    /// before the next Pop, or the same instance is handed out again.
    /// </summary>
    public EffectBase Pop_EffectDamage(int num)
    {
        EffectBase _obj = null;

        for (int i = 0; i < effectDamage_Case[num].Count; i++)
        {
            if (!effectDamage_Case[num][i].gameObject.activeInHierarchy)
            {
                _obj = effectDamage_Case[num][i];
                return _obj;
            }
        }

        // Reached only when every instance is active, because the loop returns early otherwise;
        // e.g. with three instances all active, a fourth is instantiated, registered and returned.
        if (_obj == null)
        {
            _obj = GetEffectDamage_Create(num);
        }

        return _obj;
    }

    public EffectBase Pop_EffectDestroy(int num)
    {
        EffectBase _obj = null;

        for (int i = 0; i < effectDestroy_Case[num].Count; i++)
        {
            if (!effectDestroy_Case[num][i].gameObject.activeInHierarchy)
            {
                _obj = effectDestroy_Case[num][i];
                return _obj;
            }
        }

        if (_obj == null)
        {
            _obj = GetEffectDestroy_Create(num);
        }

        return _obj;
    }

    public void EffectETC_Create(int num)
    {
        Push_EffectETC(num, Instantiate(effectManager.effectETC[num]));
    }

    ObjActiveOff GetEffectETC_Create(int num)
    {
        ObjActiveOff _obj = Instantiate(effectManager.effectETC[num]);
        Push_EffectETC(num, _obj);

        return _obj;
    }

    public void Push_EffectETC(int num, ObjActiveOff _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(transform);
        effectETC_Case[num].Add(_obj);
    }

    public ObjActiveOff Pop_EffectETC(int num)
    {
        ObjActiveOff _obj = null;

        for (int i = 0; i < effectETC_Case[num].Count; i++)
        {
            if (!effectETC_Case[num][i].gameObject.activeInHierarchy)
            {
                _obj = effectETC_Case[num][i];
                return _obj;
            }
        }

        if (_obj == null)
        {
            _obj = GetEffectETC_Create(num);
        }

        return _obj;
    }


    ArrowEffect GetArrowEffect_Create()
    {
        ArrowEffect _obj = Instantiate(arrowEffect);
        Push_ArrowEffect(_obj);

        return _obj;
    }

    public void Push_ArrowEffect(ArrowEffect _obj)
    {
        _obj.gameObject.SetActive(false);
        _obj.transform.SetParent(transform);
        arrowEffects_Case.Add(_obj);
    }

    public ArrowEffect Pop_ArrowEffect()
    {
        ArrowEffect _obj = null;

        for (int i = 0; i < arrowEffects_Case.Count; i++)
        {
            if (!arrowEffects_Case[i].gameObject.activeInHierarchy)
            {
                _obj = arrowEffects_Case[i];
                return _obj;
            }
        }

        if (_obj == null)
        {
            _obj = GetArrowEffect_Create();
        }

        return _obj;
    }
}
