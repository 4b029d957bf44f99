/*
 * Unity component whose Start and Update bodies are empty.
 */
using UnityEngine;

public class Prop_Beizi : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
