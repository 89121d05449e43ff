/*
 * Sets an Animator bool to true or false, or fires a trigger, by parameter name on the Animator
 * found on this object in Start; each call does nothing if none was found.
 */
using UnityEngine;

public class AnimatorStateChanger : MonoBehaviour 
{
	//used for enabling/disabling overcome behaviour through the animator
	private Animator m_animator;

	void Start () 
	{
		m_animator = GetComponent<Animator>();
		if (m_animator == null)
		{
			Debug.LogError(name + " animator state changer has not animator");
		}
	}

	public void SetBool (string param)
	{
		// Calls made before Start has run also return here, since the field is assigned only in
		// Start.
		if (m_animator == null)
			return;

		m_animator.SetBool(param, true);
	}

	public void UsetBool (string param)
	{
		if (m_animator == null)
			return;

		m_animator.SetBool(param, false);
	}

	public void SetTrigger (string trigger)
	{
		if (m_animator == null)
			return;

		m_animator.SetTrigger(trigger);
	}
}
