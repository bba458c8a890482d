/*
 * Switches a stage list entry between an Open child and a Close child. Opening starts descendant
 * animations and particles; closing stops the animations and pauses the particles.
 */
using UnityEngine;

public class HB_StageListItem : MonoBehaviour 
{
	[SerializeField]
	GameObject Open;
	[SerializeField]
	GameObject Close;

	/// <summary>
	/// Editor menu helper that binds the two fields to descendants named exactly Open and Close; if
	/// several share a name, the last one visited wins.
	/// </summary>
	[ContextMenu("TryToSetField")]
	private void TryToSetField() 
	{
		transform.DepthFirstSearch( (gObj, depth, index) => {

			if (gObj.name == "Open") { Open = gObj; }
			if (gObj.name == "Close") { Close = gObj; }

			if (gObj.animation != null) {;}
			if (gObj.particleSystem != null) {;}
		});
	}

	public void SwitchToOpenMode()
	{
		SetOnOff(true);
	}

	public void SwitchToCloseMode()
	{
		SetOnOff(false);
	}

	private void SetOnOff(bool onOff)
	{
		// Both fields must be assigned before this runs, or SetActive throws.
		Open.SetActive(onOff);
		Close.SetActive(!onOff);

		if (false == onOff) {
			transform.StopDescendantAnimation();
			transform.PauseDescendantParticle();
		}

		if (onOff) {
			transform.PlayDescendantAnimation();
			transform.PlayDescendantParticle();
		}
	}
}
