/*
 * Fades a slider's visuals through its Animator: pointer down fires FadeIn and pointer up fires
 * FadeOut.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class SliderFade : MonoBehaviour
{
	private Animator animator;

	// Use this for initialization
	private void Start ()
	{
		// RequireComponent guarantees the Animator exists.
		animator = GetComponent<Animator>();
	}
	
	public void OnPointDown()
	{
		animator.SetTrigger("FadeIn");
	}
	
	public void OnPointUp()
	{
		animator.SetTrigger("FadeOut");
	}
}
