using UnityEngine;

public class OutOfBounds : MonoBehaviour 
{
	public GameObject FailMenu;
	/// <summary>
	/// The field is static, so it stays set from the first assigned menu across scene loads.
	/// </summary>
	public static GameObject SuperDuperFailMenu;	//This is so we can only have 1 fail menu 
													//instead of having to enable the fail		
													//menu for every object. Just enable the
													//specific prefab we want to use.
    void Start()
    {
        if (!SuperDuperFailMenu && FailMenu)
        {
            SuperDuperFailMenu = FailMenu;
        }
    }

    void OnCollisionEnter(Collision col)
	{        
        if (col.gameObject.tag == "Player")
        {
            SuperDuperFailMenu.SetActiveRecursively(true);
            InstructorSounds.Instance().PlayOutOfBounds(); 
            // A time scale of zero pauses physics and the game until something resets it.
            Time.timeScale = 0;
        }
	}
}
