using UnityEngine;

/// <summary>
/// Plays the elevator closing animation when an object tagged Player enters this trigger.
/// </summary>
public class DiantiGuan : MonoBehaviour
{
    private Animator Dianti;
    // Start is called before the first frame update
    void Start()
    {
        Dianti=GameObject.FindGameObjectWithTag("Level2_Dianti").GetComponent<Animator>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.tag=="Player")
            Dianti.Play("SO_Wall_Elevator_Guan");
    }
}
