/*
 * Plays the splat animation by firing the animator's splat trigger.
 */
using UnityEngine;

public class SplatterController : MonoBehaviour
{

    public void RunSplat()
    {
        gameObject.GetComponent<Animator>().SetTrigger("splat");
    }
}
