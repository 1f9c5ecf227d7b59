/*
 * Adds an Animator at run time and gives it its own copy of the giftbox controller loaded from
 * Resources, which starts the gift box animation.
 */
using UnityEngine;

public class GiftAnimationController : MonoBehaviour {

	void Start () {
		
	}
    public void StartGiftAnimation()
    {
        Animator animator = this.gameObject.AddComponent<Animator>();
         
        // The path is relative to a Resources folder; Instantiate gives this object a separate
        // controller copy rather than the shared asset.
        animator.runtimeAnimatorController = Instantiate(Resources.Load("Animations/giftbox", typeof(RuntimeAnimatorController))) as RuntimeAnimatorController;
        
    }

}
