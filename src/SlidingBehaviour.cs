/*
 * Moves its transform along x one index at a time. SetToIndex jumps straight to an index;
 * StartSlide animates one step per frame in Update and then calls a completion callback once. One
 * step is Separation * ScaleFactor * DirectionFactor, about 1.432 units with the defaults.
 */
using UnityEngine;

public class SlidingBehaviour : MonoBehaviour 
{
	// Configuration values
	public float SlidingSpeed = 1000;
	public float Separation = 1100;
	public int MaxIndex = 14;
	public float ScaleFactor = 0.001302083f;
	public int DirectionFactor = 1;

	[SerializeField]
	Vector3 _InitialPosition;
	protected int _SlidingDirection = 1;
	protected Vector3 _TargetPosition = new Vector3(0, 0, 0);
	[SerializeField]
	int _CurrentIndex;
	protected bool _NeedToSlide;
	protected CallbackHandler OnSlidingComplete;

	public int CurrentIndex {
		get {
			return _CurrentIndex;
		}
	}

	private void Awake()
	{
		// The first index
		_CurrentIndex = 0;
		_InitialPosition = transform.position;
	}

	public void SetToIndex(int index)
	{
		// Out-of-range indices are clamped, so 20 with MaxIndex 14 lands on 14 and -3 lands on 0.
		if (index < 0) {
			index = 0;
		}
		if (index > MaxIndex) {
			index = MaxIndex;
		}

		float x = _InitialPosition.x + (Separation * ScaleFactor * DirectionFactor) * index;
		float y = transform.position.y;
		float z = transform.position.z;
		transform.position = new Vector3(x, y, z);
		_CurrentIndex = index;
	}

	public void StartSlide(int sign, CallbackHandler callback)
	{
		// A request made during a slide is ignored, as is a step past either end, so the index
		// stays within 0..MaxIndex.
		if (_NeedToSlide) { return; }

		if (sign < 0 && _CurrentIndex == 0) { return; }
		if (sign > 0 && _CurrentIndex == MaxIndex) { return; }

		float x = transform.position.x + sign * Separation * ScaleFactor * DirectionFactor;
		float y = transform.position.y;
		float z = transform.position.z;

		_TargetPosition = new Vector3(x, y, z);

		// The index advances when the slide starts, so CurrentIndex already reports the
		// destination while moving.
		_CurrentIndex += sign;
		_SlidingDirection = sign;
		OnSlidingComplete = callback;

		_NeedToSlide = true;
	}
	
	protected bool CheckSlideComplete()
	{
		float curX = transform.position.x;
		float targetX = _TargetPosition.x;

		// Positive once x has moved past the target in the direction of travel; moving +1 with
		// DirectionFactor 1, current 2.0 and target 1.5 gives 0.5.
		return (_SlidingDirection * DirectionFactor * (curX - targetX) > 0);
	} 

	protected void PerformSliding()
	{
		// Defaults give 1000 * 0.001302083 ≈ 1.30 units per second, so one step takes about 1.1
		// seconds.
		float x = transform.position.x + _SlidingDirection * DirectionFactor * ScaleFactor * SlidingSpeed * Time.deltaTime;
		float y = transform.position.y;
		float z = transform.position.z;

		transform.position = new Vector3(x, y, z);
	}

	private void Update()
	{
		if (_NeedToSlide) 
		{
			if (CheckSlideComplete()) {
				if (OnSlidingComplete != null) {
					// The callback runs before the snap to the target, so it sees the overshot
					// position.
					OnSlidingComplete(this.gameObject, new CallbackArg());
				}
				transform.position = _TargetPosition;
				_NeedToSlide = false;
				OnSlidingComplete = null;
			}
			else {
				PerformSliding();
			}
		}
	}
}
