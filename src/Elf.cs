/*
 * Plays a timed sequence. Time accumulates every frame; past Time1 it sets elf1 and shows the
 * child named elf, past Time2 it sets elf2 and hides the child, past Time3 it sets elf3 and shows
 * the child, and past Time4 it destroys the object.
 */
using UnityEngine;
 
public class Elf : MonoBehaviour
{
    Animator animator;
    GameObject elf;
    public float Time1;
    public float Time2;
    public float Time3;
    public float Time4;
    private float time;

 
    void Start()
    {
        animator = GetComponent<Animator>();
        elf= transform.Find("elf").gameObject;
    }

    void Update()
    {
        time += Time.deltaTime;
        // The nesting only forms a sequence when Time1 < Time2 < Time3 < Time4. For example, with
        // 1, 2, 3 and 4, at 2.5 s only the elf2 branch runs, every frame. The bools are never
        // cleared.
        if (time > Time1)
        {
            if (time > Time2)
            {
                if (time > Time3)
                {
                    if (time > Time4)
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        animator.SetBool("elf3", true);
                        elf.SetActive(true);
                    }
                }
                else
                {
                    animator.SetBool("elf2", true);
                    elf.SetActive(false);

                }
            }
            else
            {
                elf.SetActive(true);
                animator.SetBool("elf1", true);              
            }
        }
    }
}
