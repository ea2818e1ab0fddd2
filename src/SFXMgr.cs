/*
 * Plays game sounds by finding a named child of a caller-supplied transform and driving the
 * AudioSource on it. Each static method maps an SFXTYPE to a child name through its own switch and
 * falls back to "touch" for any type it does not list, so that transform needs a child for every
 * name a caller can reach. LoadSFX puts a clip from Resources on the "gamebgm", "attack" or
 * "damage" child before PlaySound plays it. The MonoBehaviour part only keeps its own object
 * across scene loads.
 */
using UnityEngine;

public class sfxmgr : MonoBehaviour
{
    public enum SFXTYPE
    {
        titlebgm,
        gamebgm,
        touch,
        levelup,
        newhero,
        exp,
        cube,
        gameover,
        heal,
        slow,
        jump,
        portal,
        step,
        bounce,
        pop,
        hit,
        attack,
        damage,
        buzz,
        rain,
        combo,
        guard,
        gamewin
    }
    
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
      
    }

    /// <summary>
    /// num is zero-based and the folder number is num + 1. gamebgm with num 0 loads "sound/bgm/1",
    /// and attack with num 2 loads "sound/unit/3/attack". Any other type leaves the file name
    /// empty, so the path is "sound/" and the target is the "touch" child.
    /// </summary>
    public static void LoadSFX(Transform sfxtransform, SFXTYPE type, int num)
    {
        string gameobjectname = "touch";
        string sfxfilename = "";
        switch (type)
        {            
            case SFXTYPE.gamebgm:
                gameobjectname = "gamebgm";
                sfxfilename = "bgm/"+(num+1).ToString();
                break;
            case SFXTYPE.attack:
                gameobjectname = "attack";
                sfxfilename = "unit/" + (num + 1).ToString()+"/attack";
                break;
            case SFXTYPE.damage:
                gameobjectname = "damage";
                sfxfilename = "unit/" + (num + 1).ToString() + "/damage";
                break;
        }
        
        string sfxname = "sound/" + sfxfilename;

    
        AudioClip clip = Resources.Load<AudioClip>(sfxname);
      
        // The loaded clip, which is null if Resources finds nothing at that path, replaces the
        // child's clip, so the next PlaySound of that type uses it.
        sfxtransform.Find(gameobjectname).gameObject.GetComponent<AudioSource>().clip = clip;

    }

    /// <summary>
    /// With overlap true, Play restarts a source that is already playing; with overlap false, a
    /// playing sound is left alone.
    /// </summary>
    public static void PlaySound(Transform sfxtransform, SFXTYPE type,bool overlap=true)
    {        
    
                string gameobjectname = "touch";
        switch (type)
        {
            case SFXTYPE.titlebgm:
                gameobjectname = "titlebgm";
                break;
            case SFXTYPE.gamebgm:
                gameobjectname = "gamebgm";
                break;
            case SFXTYPE.touch:
                gameobjectname = "touch";
                break;
            case SFXTYPE.combo:
                gameobjectname = "combo";
                break;

            case SFXTYPE.guard:
                gameobjectname = "guard";
                break;
            case SFXTYPE.rain:
                gameobjectname = "rain";
                break;
            case SFXTYPE.buzz:
                gameobjectname = "buzz";
                break;
            case SFXTYPE.newhero:
                gameobjectname = "newhero";
                break;
            case SFXTYPE.exp:
                gameobjectname = "exp";
                break;
            case SFXTYPE.cube:
                gameobjectname = "cube";
                break;
            case SFXTYPE.gameover:
                gameobjectname = "gameover";
                break;
            // gamewin is the one type whose child name differs from the enum name.
            case SFXTYPE.gamewin:
                gameobjectname = "win";
                break;
            case SFXTYPE.heal:
                gameobjectname = "heal";
                break;
            case SFXTYPE.slow:
                gameobjectname = "slow";
                break;
            case SFXTYPE.jump:
                gameobjectname = "jump";
                break;
            case SFXTYPE.portal:
                gameobjectname = "portal";
                break;
            case SFXTYPE.step:
                gameobjectname = "step";
                break;
            case SFXTYPE.levelup:
                gameobjectname = "levelup";
                break;
            case SFXTYPE.bounce:
                gameobjectname = "bounce";
                break;
            case SFXTYPE.pop:
                gameobjectname = "pop";
                break;
            case SFXTYPE.hit:
                gameobjectname = "hit";
                break;
            case SFXTYPE.attack:
                gameobjectname = "attack";
                break;
            case SFXTYPE.damage:
                gameobjectname = "damage";
                break;
        }
        // Find with a plain name searches only the direct children of sfxtransform; a missing
        // child makes it return null and the next access throws.
        Transform child = sfxtransform.Find(gameobjectname);

        if (!overlap)
            if (child.gameObject.GetComponent<AudioSource>().isPlaying)
                return;
        child.gameObject.GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// Only titlebgm, gamebgm, rain and touch have their own entries here and in PauseSound and
    /// StopSound; every other type acts on the "touch" child.
    /// </summary>
    public static void UnPauseSound(Transform sfxtransform, SFXTYPE type)
    {
        string gameobjectname = "touch";
        switch (type)
        {
            case SFXTYPE.titlebgm:
                gameobjectname = "titlebgm";
                break;
            case SFXTYPE.gamebgm:
                gameobjectname = "gamebgm";
                break;
            case SFXTYPE.rain:
                gameobjectname = "rain";
                break;
            case SFXTYPE.touch:
                gameobjectname = "touch";
                break;
        }

        // UnPause continues from the position Pause kept, whereas PlaySound starts the clip over.
        sfxtransform.Find(gameobjectname).gameObject.GetComponent<AudioSource>().UnPause();
    }
    public static void PauseSound(Transform sfxtransform, SFXTYPE type)
    {
        string gameobjectname = "touch";
        switch (type)
        {
            case SFXTYPE.titlebgm:
                gameobjectname = "titlebgm";
                break;
            case SFXTYPE.gamebgm:
                gameobjectname = "gamebgm";
                break;
            case SFXTYPE.rain:
                gameobjectname = "rain";
                break;
            case SFXTYPE.touch:
                gameobjectname = "touch";
                break;
        }
        sfxtransform.Find(gameobjectname).gameObject.GetComponent<AudioSource>().Pause();
    }

    public static void StopSound(Transform sfxtransform, SFXTYPE type)
    {
        string gameobjectname = "touch";
        switch (type)
        {
            case SFXTYPE.titlebgm:
                gameobjectname = "titlebgm";
                break;
            case SFXTYPE.gamebgm:
                gameobjectname = "gamebgm";
                break;
            case SFXTYPE.rain:
                gameobjectname = "rain";
                break;
            case SFXTYPE.touch:
                gameobjectname = "touch";
                break;
        }
        sfxtransform.Find(gameobjectname).gameObject.GetComponent<AudioSource>().Stop();
    }
}
