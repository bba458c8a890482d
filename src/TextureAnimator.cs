/*
 * Animates a sprite sheet through TextureTransformer's ChangeSprite on an xCount by yCount grid.
 * Each Update picks a frame from the time elapsed since timeShift multiplied by fps. It cycles
 * CurrentRow when PlayingRows is set, or the whole sheet when PlayingAllRows is set.
 */
using UnityEngine;

public class TextureAnimator : TextureTransformer {
	public float fps = 10;
	
	[HideInInspector]public int StartIndex = 0;
	
	public Vector2[] IndexToPlay = new Vector2[0];	

	public enum PlayMode
	{
		DontPlay,
		PlayingRow,
		PlayingAllRow,
		PlayingIndexSelected,
	}
	
	protected float timeShift;
	
	public int CurrentRow;
	
	public PlayMode _PlayMode = PlayMode.DontPlay;

	
	private int _LoopCount = int.MaxValue;
	
	public bool PlayingRows = false;
	public bool PlayingAllRows = false;

	private int _CurrentLoop;
	
	protected virtual void Update()
	{
		switch(_PlayMode){
		case PlayMode.DontPlay: break;
		case PlayMode.PlayingRow: break;
		case PlayMode.PlayingAllRow: break;
		case PlayMode.PlayingIndexSelected: break;
		}
		
		if(PlayingRows){
			AnimateRow(StartIndex, timeShift);
		}
		if(PlayingAllRows){
			AnimateAllRows(StartIndex, timeShift);
		}
	}
	
	//-- Animate Mode: Row
	protected void AnimateRow(int startIndex, float timeShift){
		// For example, fps 10 and 0.35 s elapsed give frame 3; with startIndex 2 and xCount 4,
		// (2+3)%4 gives column 1.
		int frameIndex = (int)((Time.time - timeShift) * fps);
		frameIndex = (startIndex + frameIndex) % xCount;
		
		ChangeSprite(frameIndex, CurrentRow, xCount, yCount);
	}

	//-- Animate Mode: AnimateAllRows
	protected void AnimateAllRows(int startIndex, float timeShift){
		int frameIndex = (int)((Time.time - timeShift) * fps);
		frameIndex = (startIndex + frameIndex) % (xCount * yCount);
		
		// Row-major: frame 5 with xCount 4 gives column 1, row 1.
		int xIndex = frameIndex % xCount;
		int yIndex = frameIndex / xCount;
		
		ChangeSprite(xIndex, yIndex, xCount, yCount);
	}
	
	//-- Animate Mode: X0ToX1
	protected void AnimateRow(int x0, float timeShift , int loopCount){
		
		
		// Stops changing sprites once _CurrentLoop exceeds _LoopCount, which starts at
		// int.MaxValue.
		if(_CurrentLoop > _LoopCount)
			return;
		
		int frameIndex = (int)((Time.time - timeShift) * fps);
		frameIndex = (x0 + frameIndex) % xCount;
		
		// _CurrentLoop goes up on every call that lands on column 0.
		if(frameIndex == 0)
			++_CurrentLoop;

		ChangeSprite(frameIndex, CurrentRow, xCount, yCount);
	}

	
}
