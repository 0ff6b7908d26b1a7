using UnityEngine;

/// <summary>
/// Plays the pop-up forward on load and then backward when something enters the trigger.
/// </summary>
public class PopUpAnimation : MonoBehaviour {

	public GameObject thePopUp;

	// Use this for initialization
	void Start () {
        thePopUp.animation["Take 001"].speed = 0.6f;
        thePopUp.animation["Take 001"].wrapMode = WrapMode.Once;
        thePopUp.animation.Play("Take 001");
	}
	
	void OnTriggerEnter()
    {
        Debug.Log("You hit a pop up!");
        // A played-out Once clip is back at its start, so the first backward play starts at its end.
        if (!this.thePopUp.animation.isPlaying && this.thePopUp.animation["Take 001"].speed > 0)
            this.thePopUp.animation["Take 001"].time = this.thePopUp.animation["Take 001"].length;
        // A negative speed plays the same clip backward.
        this.thePopUp.animation["Take 001"].speed = -0.6f;
        this.thePopUp.animation.CrossFade("Take 001", 0.1f);
    }
}
