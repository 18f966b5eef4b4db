/*
 * Computes where each game view sits on screen for a layout in units of 26 pixels on a 1920x1080
 * reference. The visible width is split into equal views separated by padding and centred around x
 * = 0. Each viewport is then mapped into the letterboxed rect that keeps the 800:450 aspect ratio.
 */
using UnityEngine;

public class GamePositionHelper{
	public const int UNIT_SIZE = 26;
	public const float GAME_ASPECT_RATIO = 800f/450f;
    public const int PIXEL_WIDTH = 1920;
    public const int PIXEL_HEIGHT = 1080;
    public const float SCREEN_WIDTH = 73.84615f; // PIXEL_WIDTH/UNIT_SIZE;
    public const float SCREEN_HEIGHT = 41.53846f; // PIXEL_HEIGHT/UNIT_SIZE;
    public const int MIN_GAME_VIEW_WIDTH = 16;
    public const float GAME_VIEW_PADDING = 1f;

	public static Rect ASPECT_RATIO_RECT;
	public static bool _INITIALIZED = false;
	
	public static float VISIBLE_SCREEN_RATIO = 1f;
	/// <summary>
	/// With VISIBLE_SCREEN_RATIO at 1, this border is 0 and SCREEN_WIDTH_VISIBLE is about 73.846.
	/// </summary>
	public static float INVISIBLE_HEIGHT_BORDER = (1f - VISIBLE_SCREEN_RATIO) * PIXEL_HEIGHT;
	public static float SCREEN_WIDTH_VISIBLE = PIXEL_WIDTH * VISIBLE_SCREEN_RATIO / UNIT_SIZE;
	/// <summary>
	/// About (73.846 - 67) * 0.5 = 3.423 per side, which leaves 67 units for the views and padding.
	/// </summary>
	public static float VIEW_SIDE_MARGIN = (SCREEN_WIDTH - SCREEN_WIDTH_VISIBLE)*0.5f + (SCREEN_WIDTH_VISIBLE - 67f) * 0.5f;
	
	/// <summary>
	/// Fits the target ratio inside the current screen. For example, at 1920x1200 (ratio 1.6 &lt;
	/// 1.778) the width stays 1920 and the height becomes 1080, giving a rect with y 0.05 and
	/// height 0.9.
	/// </summary>
	private static void _Initialize(){
		float currentRatio = (float)Screen.width/Screen.height;
		float targetRatio = GAME_ASPECT_RATIO;
		
		float targetHeight = 0;
		float targetWidth = 0;
		if (currentRatio > targetRatio) {
			targetHeight = Screen.height;
			targetWidth = targetHeight * targetRatio;
		} else {
			targetWidth = Screen.width;
			targetHeight = targetWidth / targetRatio;
		}
		float viewPortHeight = targetHeight/Screen.height;
		float viewPortWidth = targetWidth/Screen.width;
		ASPECT_RATIO_RECT = new Rect((1f - viewPortWidth)/2f, (1f -viewPortHeight)/2f, viewPortWidth, viewPortHeight);
	}
	
	
	
	/**
	 * get the game position and view-port
	 */
	public static GamePositionStruct GetGamePosition(int gameIndex, int gameCount){
		if(!_INITIALIZED){
			_Initialize();
		}
		// figure out the viewport size in position units
		float viewWidth = (SCREEN_WIDTH_VISIBLE - VIEW_SIDE_MARGIN * 2f - (gameCount - 1) * GAME_VIEW_PADDING)/(float)gameCount;
		// position in position units
		float horizontalPosLeft = VIEW_SIDE_MARGIN + (float)gameIndex*viewWidth + ((float)gameIndex * GAME_VIEW_PADDING);
		float horizontalPosRight = horizontalPosLeft + viewWidth;
		float targetHorizontalPosRaw = VIEW_SIDE_MARGIN;
		float targetHorizontalPosEndRaw = VIEW_SIDE_MARGIN + (float)(gameCount - 1) * viewWidth + ((float)(gameCount - 1) * GAME_VIEW_PADDING);
		// Half the span between the first and last view starts, negated: -(37.423 - 3.423) / 2 =
		// -17, so the views centre on 0.
		float targetHorizontalPos = -1 * (targetHorizontalPosEndRaw - targetHorizontalPosRaw)/2f;
		// view-port
		var viewPort = new Rect(
			horizontalPosLeft / SCREEN_WIDTH_VISIBLE, 
			0, 
			viewWidth / SCREEN_WIDTH_VISIBLE, 
			1
		);
		// With 2 games, index 0 is placed at -17 and index 1 at 37.423 - 17 - 3.423 = 17.
		var gamePosition = new Vector3(horizontalPosLeft + targetHorizontalPos - VIEW_SIDE_MARGIN, 0);
	
		var gameViewStruct = new GamePositionStruct(viewPort, gamePosition, viewWidth);
		return ModifyGamePositionForRatio(gameViewStruct);
	}
	
	/**
	 * if screen is not true widescreen, adjust game view position via ratio
	 */
	public static GamePositionStruct ModifyGamePositionForRatio(GamePositionStruct gamePosition){
		if(!_INITIALIZED){
			_Initialize();
		}
		var viewPort = gamePosition.viewPort;
		var viewPortPosition = new Vector2(ASPECT_RATIO_RECT.xMin + (viewPort.position.x * ASPECT_RATIO_RECT.width), ASPECT_RATIO_RECT.yMin + (viewPort.position.y * ASPECT_RATIO_RECT.height));
		var viewportSize = new Vector2((viewPort.width * ASPECT_RATIO_RECT.width), (viewPort.height * ASPECT_RATIO_RECT.height));
		
		gamePosition.viewPort = new Rect(viewPortPosition, viewportSize);
		
		return gamePosition;
	}
}
