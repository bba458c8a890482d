using UnityEngine;

/// <summary>
/// Boss life bar: setBar takes the remaining fraction, 0 to 1, and scales the bar's width to it.
/// </summary>
public class LifeBar : MonoBehaviour
{
	Vector3 _FullScale;
	
	void Awake()
	{
		_FullScale = transform.localScale;
	}
	
	public void setBar(float percentage)
	{
		transform.localScale = new Vector3(_FullScale.x * percentage, _FullScale.y, _FullScale.z);
	}
}
