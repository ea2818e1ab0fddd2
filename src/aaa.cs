using UnityEngine;

/// <summary>
/// Empty component; both Unity callbacks are left blank.
/// </summary>
public class aaa : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
