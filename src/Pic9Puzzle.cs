/*
 * Runs the sliding-tile board for the sprites that the menu stored in GameStateManager. Start lays
 * the tiles out in their solved grid with the last cell empty, records that layout in
 * partCheckArr, draws a shadow cell under every grid position and scrambles the board with random
 * legal moves. The four SetMove methods slide the neighbouring tile into the gap, update partArr
 * and idSpace, and animate the move with DOTween. Each finished animation calls CallCheckWin,
 * which compares partArr with the solved layout. Win checks and move counting are switched off
 * while Shuffle or Restart scramble the board.
 */
using UnityEngine;
using DG.Tweening;

public class Pic9Puzzle : MonoBehaviour {

	// desain
	public Sprite[] sprites;
	private Sprite currentSprite;
	[Range(2, 5)]
	public int dimension;
	public float widthPxImage;
	public GameObject previewSprite;
	public Sprite shadowGrid;
	[HideInInspector]
	public int movePuzzle;

	// variable
	private GameObject[] partArr;
	private GameObject[] partCheckArr;
	private bool isCheckWin;
	/// <summary>
	/// Grid index of the empty cell, counted as row * dimension + column, with row 0 at the bottom.
	/// </summary>
	private int idSpace;

	// Use this for initialization
	void Start () {
		transform.DeleteChild();

		movePuzzle = 0;
		sprites = GameStateManager.CurrentSpriteArr;
		currentSprite = GameStateManager.CurrentSprite;
		dimension = GameStateManager.Dimension;
		// Divides by 100 to turn the tile's pixel width into world units, matching Sprite.Create's
		// default of 100 pixels per unit.
		widthPxImage = GameStateManager.WidhtImage / 100;

		int i = 0;
		// The empty cell starts at the last index, which is the top-right cell.
		idSpace = dimension * dimension-1;
		partArr = new GameObject[dimension * dimension];
		partCheckArr = new GameObject[dimension * dimension];
		
		previewSprite.GetComponent<SpriteRenderer>().sprite = currentSprite;
		
		previewSprite.SetActive(false);
		Debug.Log("Width ps: " + widthPxImage);
		
		// The last sprite is skipped, so its cell becomes the gap.
		foreach (Sprite newSprite in sprites)
		{
			if (i == dimension*dimension-1) {
				break;
			}
			GameObject gameObj = new GameObject("image-" + i);
			SpriteRenderer renderComponent = gameObj.AddComponent<SpriteRenderer>();
			renderComponent.sprite = newSprite;
			gameObj.transform.parent = transform;

			// Centres the grid on this object. With dimension 3 and width 1.5, tile 4 sits at x =
			// 1*1.5 - 2.25 = -0.75.
			gameObj.transform.SetLocalPositionX(i%dimension*widthPxImage - widthPxImage*dimension/2);
			gameObj.transform.SetLocalPositionY(i/dimension*widthPxImage - widthPxImage*dimension/2);
				
			partArr[i] = gameObj;
			// partCheckArr keeps the solved layout with a null last cell, so a win also needs the
			// gap back in the top-right cell.
			partCheckArr[i] = gameObj;

			++i;
		}
		
		i = 0;
		
		Sprite[] shadowSprites = new Sprite[sprites.Length + 1];
		
		for (int j = 0; j < shadowSprites.Length+1; j++)
		{
			shadowSprites[j] = shadowGrid;
			
			if (i == dimension*dimension) {
				break;
			}
			GameObject gameObj = new GameObject("shadow-" + i);
			SpriteRenderer renderComponent = gameObj.AddComponent<SpriteRenderer>();
			renderComponent.sprite = shadowGrid;
			gameObj.transform.parent = transform;
			gameObj.transform.localScale = new Vector3(widthPxImage,widthPxImage,widthPxImage);
			gameObj.transform.SetLocalPositionX(i%dimension*widthPxImage - widthPxImage*dimension/2);
			gameObj.transform.SetLocalPositionY(i/dimension*widthPxImage - widthPxImage*dimension/2);
			gameObj.transform.SetLocalPositionZ(1f);
			
			++i;
		}

		// Scrambling with legal moves only keeps the board solvable. isCheckWin is still false
		// here, so none of these moves are counted.
		int lengthRandom = 500;

		RandomImage(lengthRandom);
		
		isCheckWin = true;
	}

	void RandomImage (int lengthRandom)
	{
		for (int i = 0; i < lengthRandom; i++) {
			// A direction with no tile to move, at an edge, does nothing, so fewer than
			// lengthRandom moves actually happen.
			int random = Random.Range(0, 4);
			switch (random)
			{
				case 0:
					SetMoveDown();
					break;
				case 1:
					SetMoveLeft();
					break;
				case 2:
					SetMoveUp();
					break;
				case 3:
					SetMoveRight();
					break;
				default:
					break;
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	}

	internal void SetMoveDown ()
	{
		
		// Moves the tile above the gap down into it; for example, with dimension 3 and the gap at
		// 8, 8 + 3 = 11 is not below 9, so nothing moves.
		if (idSpace+dimension < dimension*dimension) {
			
			idSpace += dimension;
			
			GameObject gameObj = partArr[idSpace];

			// Completing every running tween first snaps tiles to their targets, so positions read
			// for the next move stay on the grid during rapid or scrambled moves.
			DOTween.Complete();
			gameObj.transform.DOMoveY(gameObj.transform.GetPositionY()-widthPxImage, 0.5f, false).SetEase(Ease.InCirc).OnComplete(CallCheckWin);

			partArr[idSpace-dimension] = gameObj;
			partArr[idSpace] = null;
			
			if (isCheckWin) {
				movePuzzle++;
			}

		}
	}

	internal void SetMoveUp ()
	{
		// Moves the tile below the gap up; this needs the gap to be off the bottom row.
		if (idSpace-dimension >= 0) {
			
			DOTween.Complete();
			
			idSpace -= dimension;
			
			GameObject gameObj = partArr[idSpace];
			
			gameObj.transform.DOMoveY(gameObj.transform.GetPositionY()+widthPxImage, 0.5f, false).SetEase(Ease.InCirc).OnComplete(CallCheckWin);
			
			partArr[idSpace+dimension] = gameObj;
			partArr[idSpace] = null;
			
			if (isCheckWin) {
				movePuzzle++;				
			}
		}
	}
	
	internal void SetMoveRight ()
	{
		// Moves the tile left of the gap to the right; this needs the gap not to be in column 0.
		if (idSpace%dimension-1 >= 0) {

			DOTween.Complete();
			
			idSpace--;
			
			GameObject gameObj = partArr[idSpace];
			
			gameObj.transform.DOMoveX(gameObj.transform.GetPositionX()+widthPxImage, 0.5f, false).SetEase(Ease.InCirc).OnComplete(CallCheckWin);
			
			partArr[idSpace+1] = gameObj;
			partArr[idSpace] = null;
			
			if (isCheckWin) {
				movePuzzle++;				
			}
		}
	}
	
	internal void SetMoveLeft ()
	{
		// Moves the tile right of the gap to the left; this needs the gap not to be in the last
		// column.
		if (idSpace%dimension+1 < dimension) {

			DOTween.Complete();

			idSpace++;
			
			GameObject gameObj = partArr[idSpace];
			
			gameObj.transform.DOMoveX(gameObj.transform.GetPositionX()-widthPxImage, 0.5f, false).SetEase(Ease.InCirc).OnComplete(CallCheckWin);
			
			partArr[idSpace-1] = gameObj;
			partArr[idSpace] = null;
			
			if (isCheckWin) {
				movePuzzle++;				
			}
		}
	}

	internal void Shuffle ()
	{
		// Turning checks off during the scramble keeps the move counter unchanged, and stops the
		// tweens finished by DOTween.Complete from reporting a win.
		isCheckWin = false;
		int lengthRandom = 30;
		RandomImage(lengthRandom);
		isCheckWin = true;
	}
	internal void Restart ()
	{
		isCheckWin = false;
		int lengthRandom = 50;
		RandomImage(lengthRandom);
		isCheckWin = true;

		// Unlike Shuffle, Restart also clears the move counter.
		movePuzzle = 0;
	}

	void CallCheckWin ()
	{
		if (isCheckWin) {
			bool isWin = true;

			// Cells are compared by object reference against the solved snapshot, including the
			// null gap cell.
			for (int i = 0; i < dimension*dimension; i++) {
				if (partArr[i] == partCheckArr[i]) {
					print("file number " + i);
				}else
				{
					isWin = false;
				}
			}

			if (isWin) {
				Game9Puzzle.instance.CallWin();
			}
		}
		
	}

	/// <summary>
	/// Toggles the full-picture preview on and off.
	/// </summary>
	internal void View ()
	{
		if (previewSprite.activeSelf) {
			previewSprite.SetActive(false);
		}else
		{
			previewSprite.SetActive(true);
		}
	}
}
