using UnityEngine;

/// <summary>
/// Empty component; nothing shown references it.
/// </summary>
public class KaFei : MonoBehaviour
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
