/*
 * Turns its GameObject off once more than offTime seconds have passed since it became active,
 * running any callback set by SetCallBack first. The callback is then cleared, so each activation
 * needs a new one. SetAni must run before SetIntegerAni or SetPlayAni.
 */
using UnityEngine;


public class ObjSetAni : MonoBehaviour
{
    public float offTime = 0;
    float delay = 0;
    Animator _animator;
    CallBack.CallBackVoid callBack = null;

    private void OnEnable()
    {
        // Re-enabling restarts the countdown, as SetMyActive also does.
        delay = 0;
    }

    private void Update()
    {
        delay += Time.deltaTime;
        if (delay > offTime)
        {
            if(callBack != null)
                callBack();
            delay = 0;
            gameObject.SetActive(false);
            callBack = null;
        }
    }

    public void SetAni(Transform obj)
    {
        _animator = obj.GetComponent<Animator>();
    }

    public void SetIntegerAni(string conditionName, int num)
    {
        _animator.SetInteger(conditionName, num);
    }

    public void SetPlayAni(string aniName)
    {
        _animator.Play(aniName);
    }

    public void SetMyActive(bool on)
    {
        gameObject.SetActive(on);
        delay = 0f;
    }

    public void SetCallBack(CallBack.CallBackVoid callbackvoid)
    {
        callBack = callbackvoid;
    }
}
