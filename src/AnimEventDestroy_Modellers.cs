using UnityEngine;

/// <summary>
/// On the fireworks: the animation's end event reports through firewirks_end, then the fireworks
/// are removed.
/// </summary>
public class AnimEventDestroy_Modellers : MonoBehaviour
{
	public delegate void AnimEventDelegate();
	public AnimEventDelegate firewirks_end;

	/// <summary>
	/// Animation event at the end of the fireworks.
	/// </summary>
	void AnimationEnd()
	{
		if (firewirks_end != null)
			firewirks_end();
		Destroy(gameObject);
	}
}
