using UnityEngine;

/// <summary>
/// Marker component for patrol waypoints; the supervisor finds its points by this type.
/// </summary>
public class path : MonoBehaviour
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
