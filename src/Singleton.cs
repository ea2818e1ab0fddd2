/*
 * Gives global access to one instance per type. Singleton<T> builds a plain T in its static
 * constructor. SingletonObj<T> finds a T in the scene on first use, adding one to a new GameObject
 * if none exists.
 */
using UnityEngine;

/// <summary>
/// class Singleton<T>를 상속하여 사용하시면 됩니다.
/// </summary>
public class Singleton<T> where T : class, new()
{
    public static T instence { get; private set; }

    static Singleton()
    {
        if (instence == null)
            instence = new T();
    }

    /// <summary>
    /// Replaces the shared instance with a new T, discarding its old state.
    /// </summary>
    public virtual void Clear()
    {
        instence = null;
        instence = new T();
    }
}

public class SingletonObj<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instanceObj;

    public static T instence
    {
        get
        {
            if (instanceObj == null)
            {
                instanceObj = FindObjectOfType<T>();//씬에서 인스턴스 검색

                //만약 instance가 없다면 게임오브젝트를 하나 만들어서 instance를 추가해줌.
                if (instanceObj == null)
                {
                    GameObject singleObj = new GameObject();
                    instanceObj = singleObj.AddComponent<T>();
                    singleObj.name = typeof(T).ToString() + "SingleObj";
                }
            }
            return instanceObj;
        }
    }
}
