/*
 * Plays the anim_player1_bangong animation on this object's Animator once, when the component
 * starts.
 */
using UnityEngine;

public class BanGong : MonoBehaviour
{
    private Animator animator;
    void Start()
    {
        animator = this.GetComponent<Animator>();
        animator.Play("anim_player1_bangong");
    }

    void Update()
    {
        
    }
}
