using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fixed pool of 50 damage texts; an inactive text counts as free.
/// </summary>
public class DamageTextPool : MonoBehaviour
{
    //오브젝트를 보관할 리스트
    List<Text> text_case;

    //풀링할 게임 오브젝트를 보관할 변수
    public Text obj_text;



    void Awake()
    {
        //list 생성
        text_case = new List<Text>();
    }

    void Start()
    {
        DamageText_Create();
    }

    //게임오브젝트 생성
    public void DamageText_Create()
    {
        // The pool never grows past this, so a burst over 50 visible numbers gets no text.
        for (int i = 0; i < 50; i++)
        {
            //프리팹을 이용해 텍스트 instance 생성
            Text _obj = Instantiate(obj_text);

            //list에 추가
            Push_DamageText(_obj);
        }
    }

    //텍스트를 list에 추가(보관)
    public void Push_DamageText(Text _obj)
    {
        // Hidden first so the new text reads as free.
        _obj.gameObject.SetActive(false);

        //텍스트의 부모 오브젝트를 풀로 설정
        _obj.transform.SetParent(transform);

        //text_case list에 텍스트 추가
        text_case.Add(_obj);
    }

    //텍스트를 list에서 꺼냄(새로운 텍스트를 만들지 않고)
    public Text Pop_DamageText()
    {
        //바로 꺼내는건 불가능
        //찾기 -> 검색
        for (int i = 0; i < text_case.Count; i++)
        {
            // activeInHierarchy is checked, so a text under an inactive parent also counts as
            // free.
            if (!text_case[i].gameObject.activeInHierarchy)
            {
                return text_case[i];
            }
        }

        //모든 텍스트가 사용중일 때
        return null;
    }
}
