/*
 * Tints this object's sprite and switches its animation to one of four controllers chosen by
 * index.
 */
using UnityEngine;

public class PlayerMark : MonoBehaviour
{
    public RuntimeAnimatorController a1, a2, a3, a4;

    private Animator anim;

    private void Awake()
    {
        // Cached in Awake, so calling SetMark before Awake has run leaves anim unset.
        anim = GetComponent<Animator>();
    }

    public void SetMark(int id, Color color)
    {
        GetComponent<SpriteRenderer>().color = color;

        switch (id)
        {
            case 0:
                anim.runtimeAnimatorController = a1;
                break;
            case 1:
                anim.runtimeAnimatorController = a2;
                break;
            case 2:
                anim.runtimeAnimatorController = a3;
                break;
            case 3:
                anim.runtimeAnimatorController = a4;
                break;
            // Ids outside 0 to 3 still apply the color but keep the current controller.
            default:
                break;
        }
    }
}
