  /*
   * Runs the title screen: each Update call advances whichever of three screens is active (the
   * main menu, a "learn" panel or a credits panel). The main menu moves a cursor over four fixed
   * rows, plays sounds and either switches panels or records Start/Quit for callers to read
   * through GetSelectedOption. The cursor's move and select timers throttle input, and a message
   * scroller flashes and then scrolls along the bottom. Init must run first to look up the scene
   * objects by name, then Reset before the first Update.
   */
  using UnityEngine;
using Assets.Logic.GameObjects;
using Assets.Logic.Utility;
using Assets.Logic.InSceneSingletons;
using Assets.Logic.Enums;
using InControl;

namespace Assets.Logic.Managers
{
	public class TitleManager
	{
		private static TitleManager singleInstance;

		/// <summary>
		/// Created lazily on first read, so every caller shares one instance and its menu state.
		/// </summary>
		public static TitleManager SingleInstance
		{
			get{
				if(singleInstance == null){singleInstance = new TitleManager();}
				return singleInstance;
			}
		}

		private WorldQueryManager		oWQM;
		private Configuration			oConfig;
		private AudioPlayer				oAudioPlayer;

		private MenuCursorObject		oCursor;
		private GameObject				goLearn;
		private GameObject				goCredits;
		private GameObject				goScroller;
		private Transform				scrollerTransform;

		private TitleStateType			eTitleState;
		private MenuItemType			optionSelected;

		private Vector2					v2ScrollTextPos;

		private float					scrollTextFlashTimer;
		private int						scrollTextFlashCount;

		/// <summary>
		/// Cursor y per row, indexed by the MenuItemType integer value, so the enum order up to
		/// Quit must match these four entries.
		/// </summary>
		private int[] menuItemPositions = {5,-7,-19,-31};

		public TitleManager()
		{
		}


		public MenuItemType GetSelectedOption(){
			return optionSelected;
		}

		/// <summary>
		/// Caches the shared managers and finds the cursor, panels and scroller by name; later
		/// methods use these fields without null checks.
		/// </summary>
		public void Init()
		{
			oWQM 							= WorldQueryManager.SingleInstance;
			oConfig							= Configuration.SingleInstance;
			oAudioPlayer					= AudioPlayer.singleInstance;
			oCursor 						= oWQM.GetTitleCursorObject("menucursor");
			goLearn							= oWQM.GetGameObject("learn");
			goCredits						= oWQM.GetGameObject("credits");
			goScroller						= oWQM.GetGameObject("MessageScroller");
			scrollerTransform				= goScroller.GetComponent<Transform>();

			v2ScrollTextPos.x = 0;
			v2ScrollTextPos.y = -49;

			if(oCursor == null)
				Debug.Log ("oCursor is null!!");
		}


		/// <summary>
		/// The 1.0 s select lockout stops a button still held from the previous scene from picking
		/// an item as soon as the menu appears.
		/// </summary>
		public void Reset(){
			optionSelected = MenuItemType.None;

			oCursor.eCurItem = MenuItemType.Start;
			oCursor.v2Position.x = -42;
			oCursor.v2Position.y = menuItemPositions[(int)oCursor.eCurItem];
			UpdateCursorPositionByPixels();

			oCursor.moveTimer = 0;
			oCursor.selectTimer = 1.0f;

			v2ScrollTextPos.x = 0;
			v2ScrollTextPos.y = -49;

			SetNewTitleState(TitleStateType.MainScreen);
		}


		/// <summary>
		/// Hands one frame to the handler of the current screen.
		/// </summary>
		public int Update(){
			int nextLevel = -1;

			switch(eTitleState){
				case TitleStateType.MainScreen:
					StateMain();
					break;
				case TitleStateType.LearnScreen:
					StateLearn();
					break;
				case TitleStateType.CreditsScreen:
					StateCredits();
					break;
			}

			return nextLevel;
		}


		/// <summary>
		/// Order per frame: move the cursor first, then act on a select press for the row it now
		/// sits on, then animate the scroller.
		/// </summary>
		private void StateMain(){
			HandleCursorMovement();
			HandleItemSelection();
			HandleScrollText();
		}


		private void HandleScrollText(){
			// Counts 1 to 6 flash the text; the tick that reaches 7 leaves it visible, and
			// scrolling begins on the next frame, about 3.5 s after a reset.
			if(scrollTextFlashCount < 7)
				HandleScrollTextFlash();
			else
				HandleScrollTextScrolling();
		}


		private void HandleScrollTextFlash(){
			scrollTextFlashTimer += 1.0f * UnityEngine.Time.deltaTime;
			if(scrollTextFlashTimer < 0.5f)
				return;

			scrollTextFlashTimer = 0;
			++scrollTextFlashCount;

			// Odd counts show the scroller and even counts hide it, so it blinks at 0.5 s per
			// phase.
			if((scrollTextFlashCount%2) == 0)
				goScroller.SetActive(false);
			else
				goScroller.SetActive(true);
		}


		private void HandleScrollTextScrolling(){
			// Moves 2 units per frame, not scaled by deltaTime, so the scroll speed follows the
			// frame rate.
			v2ScrollTextPos.x -= 2.0f;

			float oldX = v2ScrollTextPos.x;
			// Only the drawn position is truncated to whole units; the stored x keeps its value.
			v2ScrollTextPos.x = (int)v2ScrollTextPos.x;
			scrollerTransform.position = v2ScrollTextPos;
			v2ScrollTextPos.x = oldX;

			// After about 2433 frames (4866 / 2) the text returns to x 0 and the flash sequence
			// starts again.
			if(v2ScrollTextPos.x > -4866.0f)
				return;

			v2ScrollTextPos.x = 0;
			scrollerTransform.position = v2ScrollTextPos;

			scrollTextFlashTimer = 0;
			scrollTextFlashCount = 0;
		}


		/// <summary>
		/// Any select press returns to the menu, but only after the 0.4 s lockout from the press
		/// that opened this panel has run out.
		/// </summary>
		private void StateLearn(){
			if(RequestItemSelection() == false)
				return;
				
			oAudioPlayer.PlayHighPrioritySound(SoundType.Title_OptionSelect, 0, 1);
			SetNewTitleState(TitleStateType.MainScreen);
		}


		private void StateCredits(){
			if(RequestItemSelection() == false)
				return;
				
			oAudioPlayer.PlayHighPrioritySound(SoundType.Title_OptionSelect, 0, 1);
			SetNewTitleState(TitleStateType.MainScreen);
		}


		private void HandleCursorMovement(){
			if(oCursor.moveTimer > 0){
				oCursor.moveTimer -= 1.0f * Time.deltaTime;
			}
			else
			if(RequestMoveUp() == true){
				oAudioPlayer.PlayHighPrioritySound(SoundType.Title_CursorMove, 0, 1);

				// Moving up from the first row wraps to Quit, and moving down from Quit wraps to
				// row 0.
				int prev = (int)oCursor.eCurItem - 1;
				if(prev < 0)
					prev = (int)MenuItemType.Quit;
				oCursor.v2Position.y = menuItemPositions[prev];
				oCursor.eCurItem = (MenuItemType)prev;

				UpdateCursorPositionByPixels();

				// The config delay is in hundredths of a second, so a value of 20 allows one step
				// every 0.2 s while a direction is held.
				oCursor.moveTimer = oConfig.MenuCursorMoveDelay/100.0f;
			}
			else
			if(RequestMoveDown() == true){
				oAudioPlayer.PlayHighPrioritySound(SoundType.Title_CursorMove, 0, 1);

				int next = (int)oCursor.eCurItem + 1;
				if(next > (int)MenuItemType.Quit)
					next = 0;
				oCursor.v2Position.y = menuItemPositions[next];
				oCursor.eCurItem = (MenuItemType)next;

				UpdateCursorPositionByPixels();

				oCursor.moveTimer = oConfig.MenuCursorMoveDelay/100.0f;
			}
		}


		private void HandleItemSelection(){
			if(RequestItemSelection() == false)
				return;

			oAudioPlayer.PlayHighPrioritySound(SoundType.Title_OptionSelect, 0, 1);

			// Start and Quit only record the choice and stop the music; Learn and Credits switch
			// panels in place.
			switch(oCursor.eCurItem){
				case MenuItemType.Start:
					optionSelected = MenuItemType.Start;
					oAudioPlayer.StopMusic();
					break;

				case MenuItemType.Learn:
					SetNewTitleState(TitleStateType.LearnScreen);
					break;

				case MenuItemType.Credits:
					SetNewTitleState(TitleStateType.CreditsScreen);
					break;

				case MenuItemType.Quit:
					optionSelected = MenuItemType.Quit;
					oAudioPlayer.StopMusic();
					break;
			}
		}


		private bool RequestMoveUp(){
			if(Input.GetKey(KeyCode.W))
				return true;

			if(Input.GetKey(KeyCode.UpArrow))
				return true;

			if(InputManager.ActiveDevice.DPadUp)
				return true;

			if(InputManager.ActiveDevice.DPadY.Value > 0)
				return true;

			if(InputManager.ActiveDevice.LeftStickUp)
				return true;

			return false;
		}


		private bool RequestMoveDown(){
			if(Input.GetKey(KeyCode.S))
				return true;

			if(Input.GetKey(KeyCode.DownArrow))
				return true;

			if(InputManager.ActiveDevice.DPadDown)
				return true;
			
			if(InputManager.ActiveDevice.DPadY.Value < 0)
				return true;

			if(InputManager.ActiveDevice.LeftStickDown)
				return true;

			return false;
		}


		private bool RequestItemSelection(){
			bool result = false;

			// While the lockout runs, each call spends a frame's time and reports no press.
			if(oCursor.selectTimer > 0){
				oCursor.selectTimer -= 1.0f * Time.deltaTime;
				return false;
			}

			// Keys use GetKeyDown, a single-frame edge, while the device buttons report whether
			// they are held.
			if(Input.GetKeyDown(KeyCode.X))
				result = true;

			if(Input.GetKeyDown(KeyCode.Space))
				result = true;

			if(Input.GetKeyDown(KeyCode.Return))
				result = true;

			if(InputManager.ActiveDevice.Action1)
				result = true;

			if(InputManager.ActiveDevice.Action3)
				result = true;

			// A fresh 0.4 s lockout keeps a held gamepad button from selecting again on the next
			// screen.
			if(result == true)
				oCursor.selectTimer = 0.4f;

			return result;
		}


		/// <summary>
		/// Snaps the transform to whole units while v2Position keeps the logical coordinates.
		/// </summary>
		private void UpdateCursorPositionByPixels(){
			Vector2 pixelPerfect = oCursor.v2Position;
			pixelPerfect.x = (int)pixelPerfect.x;
			pixelPerfect.y = (int)pixelPerfect.y;
			oCursor.transform.position = pixelPerfect;
		}


		private void SetNewTitleState(TitleStateType eNewState){


			switch(eNewState){
				// Back on the menu the scroller restarts at x 0 with a zero flash count, so the
				// flash sequence replays each time.
				case TitleStateType.MainScreen:
					goLearn.SetActive(false);
					goCredits.SetActive(false);

					v2ScrollTextPos.x = 0;
					v2ScrollTextPos.y = -49;
					scrollerTransform.position = v2ScrollTextPos;

					scrollTextFlashTimer = 0;
					scrollTextFlashCount = 0;

					goScroller.SetActive(true);
					break;

				case TitleStateType.LearnScreen:
					goCredits.SetActive(false);
					goLearn.SetActive(true);
					goScroller.SetActive(false);
					break;

				case TitleStateType.CreditsScreen:
					goLearn.SetActive(false);
					goCredits.SetActive(true);
					goScroller.SetActive(false);
					break;
			}

			eTitleState = eNewState;
		}
	}
}





/// <summary>
/// Plain data for the menu cursor, filled by WorldQueryManager.GetTitleCursorObject.
/// </summary>
public class MenuCursorObject
{
	public Transform		transform;
	public SpriteRenderer	renderer;
	public Vector2			v2Position;

	public Assets.Logic.Enums.MenuItemType eCurItem;

	public float			moveTimer;
	public float			selectTimer;
}
