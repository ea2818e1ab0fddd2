using UnityEngine;

/// <summary>
/// Base for units, holding animator, rigidbody, sprite and sound names.
/// </summary>
public class CharBase : MonoBehaviour
{
    private Animator _animator;
    private Rigidbody2D _rigidbody2D;
    private SpriteRenderer _spriteRenderer;
    protected bool die;
    public bool Die
    {
        get { return die; }
    }
    public string[] soundName;

    public void InitAwake() // 기본이 되는 정보들 초기화
    {
        // Expects the Animator and SpriteRenderer on the first child, not on this object.
        _animator = transform.GetChild(0).GetComponent<Animator>();
        _spriteRenderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
        _rigidbody2D = GetComponent<Rigidbody2D>();
        // Four slots, indexed by SoundSet values.
        soundName = new string[4];
    }
    public void InitStart()
    {

    }

    public Animator Ani()
    {
        return _animator;
    }

    public Rigidbody2D Rigd()
    {
        return _rigidbody2D;
    }

    public virtual void KillSound()
    {
    }


    public SpriteRenderer MySprite()
    {
        return _spriteRenderer;
    }

    public void SetAniController(RuntimeAnimatorController runtimeAnimatorController) // 애니메이션 변경 , 체스타입 변경시 사용
    {
        // Falls back to the Animator on the first child, where InitAwake looks, if it has not run.
        if (_animator == null)
            _animator = transform.GetChild(0).GetComponent<Animator>();
        _animator.runtimeAnimatorController = runtimeAnimatorController;
    }

    public virtual void SetDamaged(AttackBase attackBase)
    {
    }

    public void SetSoundName(int num, string _name) // 이펙트 소리 설정
    {
        soundName[num] = _name;
    }
}
