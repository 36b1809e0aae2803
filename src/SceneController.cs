/*
 * Runs one gameplay scene in which the player recolors episode sprites, drags and restacks placed
 * objects, or solves a silhouette puzzle, depending on the current SceneMode. Menu buttons call
 * SelectScene and SelectEpisode, which load an episode prefab from Resources; Update then sends
 * mouse presses, drags and releases through TargetDraw2, MoveZ, MoveObject and ProcessDeselection.
 * Every interface mode change runs through the InterfaceModeSwitch coroutine. It clears
 * gameEnabled and sets switchingMode while panels animate, so taps and the Escape key are ignored
 * until it ends. The panel-open flags kept here are shared with ProcessBackPress, which reads them
 * to decide which screen Back returns to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Most UI is wired through inspector fields, but many methods also reach widgets by fixed Canvas
/// paths and child indexes. Renaming or reordering those hierarchy nodes breaks lookups at runtime.
/// </summary>
public class SceneController : MonoBehaviour
{
	/// <summary>
	/// Decides how a tap is handled: Draw recolors the tapped sprite, Move and Construct drag and
	/// restack objects, and Puzzle drags a copy onto its dimmed target.
	/// </summary>
	public enum SceneMode
	{
		Draw,
		Move,
		Construct,
		Puzzle,
		Menu
	}
	
	/// <summary>
	/// LoadObjects clears or creates this list together with the two lists below, so the three
	/// always start empty at the same time.
	/// </summary>
	[HideInInspector]
	public List<string> constructObjectNames;
	[HideInInspector]
	public List<Vector2> constructObjectScales;
	/// <summary>
	/// Holds the off-screen object instances made by LoadObjects; GoToEpisodes destroys each one
	/// when leaving the episode.
	/// </summary>
	[HideInInspector]
	public List<GameObject> constructObjectPointers;

	public List<Sprite> episodeSprites;
	public List<Image> episodeIcons;

	/// <summary>
	/// Loaded from Resources at SceneObjectsConfig/SceneObjects&lt;n&gt;, where n is
	/// GameController.instance.sceneSelected. SelectScene reloads it on every scene choice.
	/// </summary>
	SceneObjects sceneObjects;

	/// <summary>
	/// Set from colorPaletteConfig by RefreshColorsCoroutine. TargetDraw2 compares currentColor
	/// with this palette entry to decide whether the first tap should open the colors panel.
	/// </summary>
	int defaultColorIndex;

	/// <summary>
	/// Object currently being dragged. It is set on press or spawn and cleared on release by
	/// ProcessDeselection.
	/// </summary>
	public GameObject selectedGameObject;
	public SceneMode mode = SceneMode.Draw;
	/// <summary>
	/// Root of the last tapped object. TargetDraw2 uses it to notice that the selection changed and
	/// drop the build-mode target.
	/// </summary>
	public GameObject lastObject;

	[HideInInspector]
	public GameObject[] objectZBuffer;
	public GameObject objectListPanel;
	public GameObject iconPrefab;
	public UndoController undoController;

	/// <summary>
	/// Hold the world point of the press in non-Draw modes and are reset to zero on release.
	/// </summary>
	float differenceY = 0f;
	float differenceX = 0f;

	Vector3 lastPosition;

	/// <summary>
	/// True from a non-puzzle ConstuctSpawn until the mouse is released. It blocks a second spawn
	/// and makes ProcessDeselection check whether the new object was dropped back over the objects
	/// panel.
	/// </summary>
	public bool isSpawn = false;
	public Color currentColor = Color.red;

	public ColorPalette colorPaletteConfig;
	[HideInInspector]
	public List<Color> palette;
	public GameObject puzzleTarget;
	/// <summary>
	/// Victory fires once hits reach pieces. Unload, load and Victory set hits to -1 with pieces 0,
	/// so -1 &gt;= 0 is false until SetPuzzle counts pieces and resets hits to 0. Example: three
	/// pieces need three hits, and the third drop gives 3 &gt;= 3.
	/// </summary>
	public int puzzleHits = 0;
	public int puzzlePieces = 0;
	/// <summary>
	/// Largest world-space distance between a dropped piece and its target that still counts as a
	/// hit. Start raises it for 4:3 and 3:2 screens (1.6) and for 5:3 and 8:5 screens (1.0).
	/// </summary>
	public float puzzleTargetOffset = 0.6f;
	GameObject loadedEpisode, puzzleEntry;

	float spawnTime;
	public int maxNumberOfObjectsPerScene = 110;

	public SceneData[] scenes;

	public Sprite[] bgSprites;

	public GameObject selectScenePanel;
	public GameObject selectEpisodePanel;
	public Animator buildButtonsAnimator;
	public GameObject colorsPanel;
	public bool colorsPanelOpen = false;
	public bool objectsPanelOpen = false;

	/// <summary>
	/// Reset to true by SelectScene and SelectEpisode. Only the first tap on a drawable surface
	/// after that may auto-open the colors panel.
	/// </summary>
	bool firstClick = true;

	public bool episodePanelOpen = false;
	public bool scenePanelOpen = true;
	public bool dialogOpen = false;

	public bool shopPanelOpen = false;

	/// <summary>
	/// Gates ProcessGameInteraction. Only InterfaceModeSwitch sets it true, at the end of a switch
	/// whose target is not Menu.
	/// </summary>
	bool gameEnabled = false;

	public bool buttonGroupOpen = false;
	public GameObject drawSparkles;

	public GameObject objectInterfacePrefab;
	public GameObject objectsPanel;
	public GameObject drawButtonGroup;
	public GameObject constructButtonGroup;
	public GameObject objectsInterfaceHolderPrefab;
	public GameObject buttonMinus;
	public GameObject buttonPlus;
	public GameObject puzzleButtonGroup;
	public GameObject shopPanel;
	public GameObject constructDrawButtonGroup;

	/// <summary>
	/// Set by GoToMainMenu so Escape is ignored while the main-menu transition plays and the scene
	/// is reloaded.
	/// </summary>
	bool escaping = false;
	bool switchingMode = false;
	/// <summary>
	/// Handle of the running InterfaceModeSwitch, kept so InitLoad can stop it when an episode
	/// starts loading.
	/// </summary>
	IEnumerator modeSwitch;

	public GameObject buttonsHolder;
	public GameObject panelsButton;
	public GameObject[] sceneButtons;
	public GameObject[] episodeButtons;
	public GameObject sceneNativeAdHolder;
	public GameObject episodeNativeAdHolder;
	/// <summary>
	/// Its world y minus 0.5 is the ceiling for an object's TopLimit marker in MoveObject and the
	/// scale buttons. ShiftEpisode enables it and GoToEpisodes disables it.
	/// </summary>
	public GameObject interactionBlocker;
	
	void Start()
	{
		// The canvas starts far from the camera (distance 20) while the transition plays.
		// MoveCanvas brings it to 4.4 half a second after SetUpScenes runs.
		GameObject.Find("Canvas").GetComponent<Canvas>().planeDistance = 20;
		GameObject.Find("Canvas").transform.Find("TransitionHolder").GetComponent<Animator>().Play("EndTransition");

		LoadPalette();

		// Construct games start in Move mode because the switch statements and
		// SwitchToConstructMode work with Move as the placing mode.
		if (GameController.gameMode == (int)GameController.gameModes.Construct)
		{
			SetModeMove();
		}
		else if(GameController.gameMode == (int)GameController.gameModes.Puzzle)
		{
			mode = SceneMode.Puzzle;
			Debug.Log("IM PUZZLE ON START!");
		}
	
		// Both calls are delayed so that they run after the opening transition. They use
		// string-based Invoke, so renaming either method silently stops the call.
		Invoke("SetUpScenes",3.0f);
		Invoke("MoveCanvas",3.5f);

		scenePanelOpen = true;

		// GetAspectRatio reduces the resolution to small integers. For example, 1024x768 gives
		// (4,3), so the puzzle snap distance becomes 1.6.
		Vector2 a = GetAspectRatio(Screen.width, Screen.height);
		if (a.x == 4 && a.y == 3)
		{
			puzzleTargetOffset = 1.6f;
		}
		if (a.x == 5 && a.y == 3)
		{
			puzzleTargetOffset = 1.0f;
		}
		if (a.x == 8 && a.y == 5)
		{
			puzzleTargetOffset = 1.0f;
		}
		if (a.x == 3 && a.y == 2)
		{
			puzzleTargetOffset = 1.6f;
		}


		// Very wide screens such as 2160x1080 reduce to (2,1). The ratio 2 is at least 2, so the
		// main-menu buttons shrink to 88%.
		if(a.x/a.y >= 2)
		{
			foreach(Transform child in GameObject.Find("Canvas/Menus/MainMenu/ButtonsHolder/AnimationHolder").transform)
			{
				child.localScale = new Vector3(0.88f,0.88f,1);
			}
		}
	}

	public void MoveCanvas()
	{
		GameObject.Find ("Canvas").GetComponent<Canvas> ().planeDistance = 4.4f;
	}

	void Update()
	{
		if (gameEnabled)
		{
			ProcessGameInteraction();
		}

		// Back is read on key release, and it is ignored while the main-menu transition runs or a
		// mode switch animates.
		if ( Input.GetKeyUp(KeyCode.Escape) && !escaping && !switchingMode)
		{
			ProcessBackPress();
		}

	}
	/// <summary>
	/// At most one branch runs per frame because of the else-if chain: press, then hold, then
	/// release. On a press in the frame it goes down, GetMouseButton is never also handled.
	/// </summary>
	void ProcessGameInteraction()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if (mode == SceneMode.Draw)
			{
				// Only Draw mode filters out presses over UI. Other modes raycast even when the
				// pointer is on a panel, so the raycast itself decides what was hit.
				if(!EventSystem.current.IsPointerOverGameObject())
				{
					TargetDraw2();
					MoveZ();
				}
			}
			else
			{
				// The pointer's world point is saved in differenceX and differenceY after the
				// raycasts have run.
				Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

				TargetDraw2();
				MoveZ();

				differenceX = pos.x;
				differenceY = pos.y;
			}
		}
		else 
		if(Input.GetMouseButton(0))
		{
			// Tragaj tekuci objekat
			if (selectedGameObject != null)
			{
				if (mode == SceneMode.Move || mode == SceneMode.Construct || mode == SceneMode.Puzzle)
				{
					// Dragging uses MoveObject in every mode except Draw and Menu. In Draw, a held
					// press only paints on the initial tap.
					MoveObject();
				}

				if (mode != SceneMode.Draw)
				{
					if (mode != SceneMode.Menu)
					{
						// GetWorldCorners fills the corners bottom-left, top-left, top-right,
						// bottom-right. v[2].x is therefore the panel's right edge and v[1].y its
						// top edge. Dragging past either edge closes the panel once, because
						// objectsPanelOpen is false on the following frames.
						if (objectsPanelOpen && selectedGameObject != null)
						{
							Vector3[] v = new Vector3[4];
							((RectTransform)(GameObject.Find("Canvas/Menus/MainMenu/GamePlayPanelsHolder/ObjectsPanel")).transform).GetWorldCorners(v);
							
							if (selectedGameObject.transform.position.x > v[2].x)
							{
								ObjectsPanelToggle(null);
								return;
							}
							if (selectedGameObject.transform.position.y > v[1].y)
							{
								ObjectsPanelToggle(null);
								return;
							}
						}
					}
				}
			}
		}
		else 
		if (Input.GetMouseButtonUp(0))
		{
			
			// Release is where drops are judged: a spawn is kept or discarded, and a puzzle piece
			// snaps or is destroyed.
			ProcessDeselection();
			
		}

	}

	void ProcessDeselection()
	{
		differenceX = 0;
		differenceY = 0;
		if (mode != SceneMode.Puzzle)
		{
			// Only a freshly spawned object is checked against the panel. Dropping it back inside
			// the panel's area (with a one-unit margin on the right) cancels the spawn by
			// destroying it.
			if (isSpawn )
			{


			Vector3[] v = new Vector3[4];
			((RectTransform)(GameObject.Find("Canvas/Menus/MainMenu/GamePlayPanelsHolder/ObjectsPanel")).transform).GetWorldCorners(v);
			Debug.Log(selectedGameObject.name);
			if (selectedGameObject != null)
			{
				if (selectedGameObject.transform.position.x <= v[2].x + 1 && selectedGameObject.transform.position.y <= v[1].y)
				{
					Destroy(selectedGameObject);
					selectedGameObject = null;
				}
				else
				{
					// The spawn froze its animator speed at 0 while it was dragged. A kept object
					// restarts from Idle at normal speed.
					if (selectedGameObject.GetComponentInChildren<Animator>(true) != null)
					{
						selectedGameObject.GetComponentInChildren<Animator>(true).Play("Idle");
						selectedGameObject.GetComponentInChildren<Animator>(true).speed = 1;
					}

					// The undo step is recorded only after the object is kept, so a cancelled
					// spawn leaves no step.
					Step s = new Step();
					s.target = selectedGameObject;
					s.type = 0;
					undoController.AddStep(s);
				}
			}
			}

			List<GameObject> l = new List<GameObject>();
			l = l.OrderBy(o => o.transform.localPosition.z).ToList();
			
			for(int i = 0; i < l.Count; i++)
			{
				l[i].transform.localPosition = new Vector3(l[i].transform.localPosition.x,l[i].transform.localPosition.y,-4 + (i));
			}
			l.Clear();

			// Both flags are cleared on every non-puzzle release, so the next press starts a new
			// selection.
			isSpawn = false;
			selectedGameObject = null;
		}
		else if (mode == SceneMode.Puzzle)
		{
			if (selectedGameObject != null && puzzleTarget != null)
			{
				// Example with an offset of 0.6: a piece released 0.5 units from its target snaps
				// onto it, counts a hit and removes its panel entry. A piece released 0.7 away is
				// destroyed and the entry stays, so the player can try again.
				if (Vector2.Distance(selectedGameObject.transform.position, puzzleTarget.transform.position) <= puzzleTargetOffset)
				{
					selectedGameObject.transform.position = puzzleTarget.transform.position;
					puzzleHits++;
					Destroy(puzzleEntry);
				}
				else
				{
					Destroy(selectedGameObject);
				}
			}
			// The target is cleared even on a miss, so the next spawn from the panel must supply
			// it again.
			selectedGameObject = null;
			puzzleTarget = null;

			// CHECK COMPLETed
			if (puzzleHits >= puzzlePieces)
			{
				// The gameEnabled check keeps a release during a mode switch or load from starting
				// Victory.
				if (gameEnabled)
					Victory();
			}
		}
	}

	/// <summary>
	/// Returns the scene to Draw mode. puzzleHits is set to -1, which is below the 0 pieces, so the
	/// completion check cannot fire again before a new SetPuzzle.
	/// </summary>
	void Victory()
	{
		if (mode == SceneMode.Puzzle)
		{
			mode = SceneMode.Draw;
			Debug.Log("Puzzle solved!");
			puzzleButtonGroup.SetActive(false);
			
			constructButtonGroup.SetActive(false);
			drawButtonGroup.SetActive(true);

			puzzleHits = -1;
			puzzlePieces = 0;

			StartCoroutine(modeSwitch = InterfaceModeSwitch(SceneMode.Puzzle, SceneMode.Draw));
		}

	}

	void MoveObject()
	{
		// The pointer's world point becomes the object's new x and y. z is kept, so the stacking
		// order chosen with MoveZ survives dragging.
		Vector3 v3 = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		// The object must have a second child with its own first child. If that node contains
		// TopLimit, the object's top is kept under the blocker.
		if(selectedGameObject.transform.GetChild(1).GetChild(0).Find("TopLimit") != null)
		{
			// The marker's height is scaled by the root and child scales. Example: TopLimit y 2,
			// root scale y 0.5, child scale y 1 gives an offset of 1. With the blocker at y 5, the
			// top may reach 4.5, so a pointer at y 4 is pulled down to 3.5.
			float topLimitOffset = (selectedGameObject.transform.GetChild(1).GetChild(0).Find("TopLimit").localPosition.y) * selectedGameObject.transform.localScale.y * selectedGameObject.transform.GetChild(1).localScale.y;

			if (v3.y + topLimitOffset > interactionBlocker.transform.position.y - 0.5f)
			{
				v3 = new Vector3(v3.x, (interactionBlocker.transform.position.y - 0.5f) - topLimitOffset, v3.z);
			}
		}
		

		selectedGameObject.transform.position = new Vector3(v3.x, v3.y, selectedGameObject.transform.position.z);

	}

	public void UpdateList(GameObject target, bool setActive)
	{
		Debug.Log("UpdateList");
		Transform contentHolder = objectListPanel.transform.GetChild(1).GetChild(0);
		for (int i = 0; i < contentHolder.childCount; i++)
		{
		}
	}

	void TargetDraw2()
	{
		Debug.Log("TargetDraw!");
		// A 2D raycast with a zero direction returns a collider lying under the point itself,
		// which acts as a point pick.
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);

		
		if (hit.collider != null)
		{
			// Taps on other tags, or on nothing, change neither colors nor selection.
			if(hit.collider.tag == "Drawable" || hit.collider.tag =="Background" || hit.collider.tag == "Sky")
			{
				Debug.Log("Jel prvi klik? " + firstClick);
				// On the first tap after choosing a scene or episode, the colors panel opens only
				// if the player has not yet changed color from the default. Its toggle arrow is
				// turned to match the open state.
				if (firstClick)
				{
					Debug.Log("A koje su boje? " + currentColor + " " + palette[defaultColorIndex]);

					if (currentColor == palette[defaultColorIndex])
					{
						colorsPanelOpen = true;
						colorsPanel.GetComponent<Animator>().Play("ColorsPanelOpen");
						panelsButton.transform.GetChild(0).localRotation = Quaternion.identity;
						panelsButton.transform.GetChild(0).Rotate(new Vector3(0, 0, 90));
					}
					
					firstClick = false;	
				}

				if (mode == SceneMode.Draw)
				{
					// Sky sprites and sprites that already have the current color are left alone,
					// so repeated taps add no undo steps, animations or sparkles.
					if (hit.transform.gameObject.GetComponent<SpriteRenderer>().color != currentColor && hit.collider.tag != "Sky")
					{
						// Sprites marked with ColorizeDefault keep their color, but they still
						// play the click animation and sparkles below.
						if (hit.transform.GetComponent<ColorizeDefault>() == null)
						{
							// The old color is stored before the sprite is repainted, so the undo
							// step of type 2 holds both the previous and the new color.
							Step s = new Step();
							s.type = 2;
							s.target = hit.transform.gameObject;
							s.color = hit.transform.gameObject.GetComponent<SpriteRenderer>().color;
							s.previewColor = currentColor;
							undoController.AddStep(s);
							hit.transform.gameObject.GetComponent<SpriteRenderer>().color = currentColor;

							// ComplexDrawable receives the same color so that its own linked parts
							// are painted too.
							if (hit.transform.gameObject.GetComponent<ComplexDrawable>() != null)
							{
								hit.transform.gameObject.GetComponent<ComplexDrawable>().PaintObjects(currentColor);
							}

						}

						Animator anim = hit.transform.GetComponentInParent<Animator>();
						// OnClick is looked up on animator layer 1. Animators without that state
						// are skipped rather than logging a missing-state warning.
						if (anim != null && anim.HasState(1, Animator.StringToHash("OnClick")))
						{
							hit.transform.GetComponentInParent<Animator>().Play("OnClick", 1);
						}


						// Sparkles are placed at z -7, in front of the episode sprites, and are
						// tinted with the color just applied.
						drawSparkles.transform.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, -7);
						drawSparkles.GetComponent<ParticleSystem>().startColor = currentColor;
						drawSparkles.GetComponent<ParticleSystem>().Play(true);
					}
				}

				// Once a new tap comes after a selection ended, the build-mode target is dropped.
				// It is set again below only if an object was tapped.
				if (selectedGameObject != lastObject && lastObject != null)
				{
					lastObject = null;
					buildModeSelectedObject = null;
				}

				// Background and Sky taps never select anything, so they leave selectedGameObject
				// as it was.
				if (hit.collider.tag != "Background" && hit.collider.tag != "Sky")
				{
					selectedGameObject = FindObjectRoot(hit.transform);

					lastObject = selectedGameObject;
					buildModeSelectedObject = selectedGameObject;

				}
				if (mode == SceneMode.Move || mode == SceneMode.Construct)
				{
					if (selectedGameObject != null)
					{
						// While selected in a placing mode, the object's animation holder is
						// frozen at speed 0 and the scale, flip and stack buttons are shown.
						GameObject anim = FindObjectHolderAnimationHolder(hit.transform);
						if (anim.GetComponent<Animator>() != null)
						{
							anim.GetComponent<Animator>().speed = 0;
						}
						ShowCtrlButtons();

					}
					else
					{
						HideCtrlButtons();
					}

				}

			}
			else
			{
				Debug.Log("Hit collider was null!");
			}
		}
	}
		

	void MoveZ()
	{
		// A second raycast at the same point handles the stacking buttons that are attached to
		// each object.
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
		
		
		if (hit.collider != null)
		{
			if(hit.collider.tag == "ObjectButtonMinus" || hit.collider.tag == "ObjectButtonPlus")
			{
				GameObject currentObject = FindObjectRoot(hit.transform);
				lastObject = currentObject;
				
				if (mode == SceneMode.Move || mode == SceneMode.Construct || mode == SceneMode.Puzzle)
				{
					if (hit.collider.gameObject.GetComponent<Animator>() != null)
					{
						hit.collider.gameObject.GetComponent<Animator>().Play("ButtonPress");
					}
					
					// Minus lowers the object's local z by one, but not below -4.
					if (hit.collider.tag == "ObjectButtonMinus")
					{
						if (currentObject.transform.localPosition.z > -4)
						{
							currentObject.transform.localPosition = new Vector3(currentObject.transform.localPosition.x, currentObject.transform.localPosition.y, currentObject.transform.localPosition.z - 1);
						}
					}
					// MOVE LOWER
					if (hit.collider.tag == "ObjectButtonPlus")
					{
						// minimumZ stays -4 here. Plus therefore raises z by one only when z is at
						// least 2 away from -4. Example: z -4 gives a distance of 0 and nothing
						// moves, while z -2 gives 2 and z becomes -1.
						float minimumZ = -4;
						float testB = -4;

						float currentZ = currentObject.transform.localPosition.z;

						if (testB < minimumZ && testB != -4)
						{
							minimumZ = testB;
						}
						if (Mathf.Abs(minimumZ - currentZ) >= 2)
						{
							currentObject.transform.localPosition = new Vector3(currentObject.transform.localPosition.x, currentObject.transform.localPosition.y, currentObject.transform.localPosition.z + 1);
						}
						


					}
				}
			}
		}
	}

	void ShowCtrlButtons()
	{
		Debug.Log("Show buttons");
		// The current state is checked so that a repeated show does not restart the slide-in
		// animation.
		if (!buildButtonsAnimator.GetCurrentAnimatorStateInfo(0).IsName("BuildButtonsShow"))
		{
			buildButtonsAnimator.Play ("BuildButtonsShow");
		}
	}

	void HideCtrlButtons()
	{
		Debug.Log("Hide buttons");
		// Hiding plays only from the shown state, so calling it when the buttons are already
		// hidden does nothing.
		if (buildButtonsAnimator.GetCurrentAnimatorStateInfo(0).IsName("BuildButtonsShow"))
		{
			buildButtonsAnimator.Play ("BuildButtonsHide");
		}
	}
	// INTERFACE BTNS

	public void ObjCtrl_ScaleUp()
	{
		// Grows by 0.1 per press while |x| is below 2. Mathf.Sign keeps a flipped object flipped:
		// x -1.0 becomes -1.1. Both children receive child 0's new scale.
		if (buildModeSelectedObject != null)
		{
			Vector3 currentScale = buildModeSelectedObject.transform.GetChild(0).localScale;
			if (Mathf.Abs(currentScale.x) < 2)
			{
				buildModeSelectedObject.transform.GetChild(0).localScale = new Vector3(currentScale.x + (Mathf.Sign(currentScale.x) * 0.1f), currentScale.y + 0.1f, currentScale.z);
				buildModeSelectedObject.transform.GetChild(1).localScale = new Vector3(currentScale.x + (Mathf.Sign(currentScale.x) * 0.1f), currentScale.y + 0.1f, currentScale.z);
			}

			Vector3 currentPos = buildModeSelectedObject.transform.position;

			// After growing, the top may poke above the blocker, so the object is pushed down with
			// the same TopLimit rule as MoveObject.
			if(buildModeSelectedObject.transform.GetChild(1).GetChild(0).Find("TopLimit") != null)
			{
				float topLimitOffset = (buildModeSelectedObject.transform.GetChild(1).GetChild(0).Find("TopLimit").localPosition.y) * buildModeSelectedObject.transform.localScale.y * buildModeSelectedObject.transform.GetChild(1).localScale.y;
				
				if (currentPos.y + topLimitOffset > interactionBlocker.transform.position.y - 0.5f)
				{
					currentPos = new Vector3(currentPos.x, (interactionBlocker.transform.position.y - 0.5f) - topLimitOffset, currentPos.z);
				}
				buildModeSelectedObject.transform.position = currentPos;
				
			}

		}
	}
	public void ObjCtrl_ScaleDown()
	{
		if (buildModeSelectedObject != null)
		{
			Vector3 currentScale = buildModeSelectedObject.transform.GetChild(0).localScale;
			// Shrinks by 0.1 per press only while |x| is above 0.5. The sign of x is kept so a
			// flipped object stays flipped.
			if (Mathf.Abs(currentScale.x) > 0.5f)
			{
				buildModeSelectedObject.transform.GetChild(0).localScale = new Vector3(currentScale.x - (Mathf.Sign(currentScale.x) * 0.1f), currentScale.y - 0.1f, currentScale.z);
				buildModeSelectedObject.transform.GetChild(1).localScale = new Vector3(currentScale.x - (Mathf.Sign(currentScale.x) * 0.1f), currentScale.y - 0.1f, currentScale.z);
			}

			Vector3 currentPos = buildModeSelectedObject.transform.position;
			
			// Shrinking is followed by the same top clamp as growing, so the ceiling rule holds
			// after every scale change.
			if(buildModeSelectedObject.transform.GetChild(1).GetChild(0).Find("TopLimit") != null)
			{
				float topLimitOffset = (buildModeSelectedObject.transform.GetChild(1).GetChild(0).Find("TopLimit").localPosition.y) * buildModeSelectedObject.transform.localScale.y * buildModeSelectedObject.transform.GetChild(1).localScale.y;
				
				if (currentPos.y + topLimitOffset > interactionBlocker.transform.position.y - 0.5f)
				{
					currentPos = new Vector3(currentPos.x, (interactionBlocker.transform.position.y - 0.5f) - topLimitOffset, currentPos.z);
				}
				buildModeSelectedObject.transform.position = currentPos;
				
			}
		}
	}

	/// <summary>
	/// Only child 0 is mirrored, so scaling afterwards keeps the negative x and the flip.
	/// </summary>
	public void ObjCtrl_Flip()
	{
		if (buildModeSelectedObject != null)
		{
			Vector3 currentScale = buildModeSelectedObject.transform.GetChild(0).localScale;
			buildModeSelectedObject.transform.GetChild(0).localScale = new Vector3(-currentScale.x, currentScale.y, currentScale.z);
		}
	}

	/// <summary>
	/// Same rule as the Minus button in MoveZ: one step lower in z, down to -4 at most.
	/// </summary>
	public void ObjCtrl_BringToFront()
	{
		if (buildModeSelectedObject != null && buildModeSelectedObject.transform.localPosition.z > -4)
		{
			buildModeSelectedObject.transform.localPosition = new Vector3(buildModeSelectedObject.transform.localPosition.x, buildModeSelectedObject.transform.localPosition.y, buildModeSelectedObject.transform.localPosition.z - 1);
		}
	}
	/// <summary>
	/// Same result as the Plus button in MoveZ: z rises by one only when it is at least 2 away from
	/// -4.
	/// </summary>
	public void ObjCtrl_MoveToBack()
	{
		if (buildModeSelectedObject != null)
		{
		
			float minimumZ = -4;
			float testB = -4;
			
			float currentZ = buildModeSelectedObject.transform.localPosition.z;
			
			if (testB < minimumZ && testB != -4)
			{
				minimumZ = testB;
			}
			if (Mathf.Abs(minimumZ - currentZ) >= 2)
			{
				buildModeSelectedObject.transform.localPosition = new Vector3(buildModeSelectedObject.transform.localPosition.x, buildModeSelectedObject.transform.localPosition.y, buildModeSelectedObject.transform.localPosition.z + 1);
			}

		}
	}
	
	public void SetModeDraw()
	{
		mode = SceneMode.Draw;
		

		// Every entry into Draw rebuilds the palette icons and resets the current color to the
		// default.
		RefreshDrawingColors();
		
	}
	
	void RefreshDrawingColors()
	{
		
		// The coroutine is stopped by name first, so a second call restarts the rebuild instead of
		// running two rebuilds that both add icons.
		StopCoroutine("RefreshColorsCoroutine");
		StartCoroutine("RefreshColorsCoroutine");
		
	}
	
	IEnumerator RefreshColorsCoroutine()
	{
		
		GameObject panelDraw = GameObject.Find("Canvas/Menus/MainMenu/GamePlayPanelsHolder/ColorsPanel/MaskHolder/ScrollHolder");
		// The holder is activated and a frame is yielded so that the following child operations
		// run on an active hierarchy.
		panelDraw.SetActive(true);
		
		yield return null;
		
		if(panelDraw.transform.childCount != 0)
		{
			foreach(Transform t in panelDraw.transform)
			{
				// Destroy takes effect only at the end of the frame, so the coroutine yields once
				// before adding icons. That keeps old and new icons from mixing in one layout
				// pass.
				Destroy(t.gameObject);
			}
		}
		yield return null;
		
		for(int i = 0; i < palette.Count; i++)
		{
			GameObject icon = (GameObject)(Instantiate(iconPrefab));
			icon.transform.SetParent(panelDraw.transform);
			
			// Each channel is truncated to a byte. For example, 0.5 × 255 = 127.5 becomes 127, and
			// alpha is forced to 255.
			Color32 checkCOL = new Color32((byte)(palette[i].r * 255), (byte)(palette[i].g * 255), (byte)(palette [i].b * 255), 255);
			
			icon.GetComponent<ButtonColor>().color.GetComponent<Image>().color = checkCOL;
			// The loop index is copied into a local so that each button's listener keeps its own
			// palette index.
			int colorIndex = i;
			icon.GetComponent<Button>().onClick.AddListener(() => SetColor(colorIndex));
		}
		
		
		yield return null;
		// Sizing waits a frame so the new icons are parented before DynamicContentSize lays them
		// out.
		panelDraw.GetComponent<DynamicContentSize>().SetSizeAndChildern();
		
		yield return null;
		yield return null;

		defaultColorIndex = colorPaletteConfig.defaultColorIndex;

		// Resets the brush to the palette's default entry. This is the color TargetDraw2 compares
		// against on the first tap.
		currentColor = palette[defaultColorIndex];

		if(colorsPanel.transform.GetChild(1).GetChild(0).GetChild(defaultColorIndex).gameObject != null)
		{
			ScrollRect s =  colorsPanel.transform.GetChild(1).GetComponent<ScrollRect>();
			RectTransform rt = colorsPanel.transform.GetChild(1).GetChild(0).gameObject.GetComponent<RectTransform>();

			// The default icon is pushed to x 20, the same offset SelectFirstColor applies to icon
			// 0.
			rt.GetChild(defaultColorIndex).gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(20,colorsPanel.transform.GetChild(1).GetChild(0).GetChild(defaultColorIndex).gameObject.GetComponent<RectTransform>().anchoredPosition.y);
            // This is the offset from the scroll content's origin to the default icon, in the
            // scroll rect's local space. If the content sits above that offset, it is moved to x
            // -60 at that y so the default icon scrolls into view.
            Vector2 viewportLocalPosition = s.transform.InverseTransformPoint(rt.position) - s.transform.InverseTransformPoint(rt.GetChild(defaultColorIndex).position );
			
			if(viewportLocalPosition.y > rt.anchoredPosition.y)
			{
				rt.anchoredPosition =  new Vector2(-60,viewportLocalPosition.y);
			}
		}

		Debug.Log("Osvezene boje");
	}

	public void SelectFirstColor()
	{
		// Applies the same x offset of 20 to the first icon, matching RefreshColorsCoroutine.
		if(colorsPanel.transform.GetChild(1).GetChild(0).GetChild(0).gameObject != null)
		{
			colorsPanel.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(20,colorsPanel.transform.GetChild(1).GetChild(0).GetChild(0).gameObject.GetComponent<RectTransform>().anchoredPosition.y);
		}
	}

	public void SetModeMove()
	{
		// Changes only the mode. No panels or buttons are updated here.
		mode = SceneMode.Move;
	}

	void DelayChangeMode()
	{
		// Runs the same Move-to-Draw switch as SwitchToDrawMode, but without the episode-panel
		// check.
		StartCoroutine(modeSwitch = InterfaceModeSwitch(SceneMode.Move, SceneMode.Draw));
	
	}

	public void SwitchToDrawMode()
	{
		// Ignored while the episode panel is open so that no switch animation plays over the
		// episode menu.
		if(episodePanelOpen)
			return;



		StartCoroutine(modeSwitch = InterfaceModeSwitch(SceneMode.Move, SceneMode.Draw));
	}

	public void SwitchToConstructMode()
	{
		if(episodePanelOpen)
			return;


		// Move is the placing mode used here, so leaving Draw goes to Move.
		StartCoroutine(modeSwitch = InterfaceModeSwitch(SceneMode.Draw, SceneMode.Move));
	}
	
	IEnumerator InterfaceModeSwitch(SceneMode from, SceneMode to)
	{
		Debug.Log("InterfaceModeSwitch " + from + " " + to);

		// Both flags hold for the whole coroutine. Taps stay off and Escape is ignored until the
		// final wait ends.
		switchingMode = true;
		gameEnabled = false;

		// Three end-of-frame waits let the current frame finish before the close animations start.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		// The from-mode's button group plays its close animation. Leaving Move or Construct also
		// hides the object controls and forgets the build-mode target, so the scale buttons cannot
		// act on a stale object.
		switch(from)
		{
		case SceneMode.Draw:
			
			if (GameController.gameMode == (int)GameController.gameModes.Construct)
			{
				constructDrawButtonGroup.GetComponent<Animator>().Play("Close");
			}
			else
			{
				drawButtonGroup.GetComponent<Animator>().Play("Close");
			}
			
			break;
		case SceneMode.Move:
			constructButtonGroup.GetComponent<Animator>().Play("Close");
			HideCtrlButtons();
			lastObject = null;
			buildModeSelectedObject = null;
			break;
		case SceneMode.Construct:
			constructButtonGroup.GetComponent<Animator>().Play("Close");
			HideCtrlButtons();
			lastObject = null;
			buildModeSelectedObject = null;
			break;
			
		case SceneMode.Puzzle:
			puzzleButtonGroup.GetComponent<Animator>().Play("Close");
			break;
		default:
			// Any mode without its own case, in practice Menu, hides both panels at once instead
			// of animating them.
			objectsPanel.SetActive(false);
			colorsPanel.SetActive(false);
			objectsPanelOpen = false;	
			colorsPanelOpen = false;	
			break;
		}
		
		
		yield return new WaitForEndOfFrame();
		
		
		// Open panels animate closed before the layout changes, and their flags follow.
		if(objectsPanel.activeInHierarchy)
		{
			objectsPanel.GetComponent<Animator>().Play("ObjectPanelClosed");
			objectsPanelOpen = false;
		}
		
		if(colorsPanel.activeInHierarchy)
		{
			colorsPanel.GetComponent<Animator>().Play("ColorsPanelClosed");
			colorsPanelOpen = false;
		}


		// The panels and menu buttons are found by child index under buttonsHolder. They are
		// disabled during the switch so they cannot start another toggle mid-animation.
		GameObject panelsButton = buttonsHolder.transform.GetChild(0).GetChild(5).gameObject;

		if (panelsButton != null)
		{
			panelsButton.GetComponent<Button>().interactable = false;
			
			panelsButton.transform.GetChild(0).transform.localRotation = Quaternion.identity;
			panelsButton.transform.GetChild(0).transform.Rotate(new Vector3(0, 0, 90));
		}
		else
		{
			Debug.Log("CANT FIND PANELS BUTTON");
		}
		
		GameObject menuButton = buttonsHolder.transform.GetChild(0).GetChild(4).gameObject;

		if (menuButton != null)
		{
			menuButton.GetComponent<Button>().interactable = false;
			
			menuButton.transform.GetChild(1).transform.localRotation = Quaternion.identity;
			menuButton.transform.GetChild(1).transform.Rotate(new Vector3(0, 0, 180));
		}
		else
		{
			Debug.Log("CANT FIND MENU BUTTON");
		}




		// 1.1 seconds covers the close animations before the buttons are enabled again and the
		// menu button state is reset.
		yield return new WaitForSeconds(1.1f);

		if (menuButton != null)
		{
			menuButton.GetComponent<Button>().interactable = true;
			menuButton.GetComponent<MenuButtonController>().state = (int)MenuButtonController.buttonState.MENU;
		}
		else
		{
			Debug.Log("CANT FIND MENU BUTTON");
		}


		if (panelsButton != null)
		{
			panelsButton.GetComponent<Button>().interactable = true;
		}
		else
		{
			Debug.Log("CANT FIND PANELS BUTTON");
		}

		
		
		
		// Everything is switched on, then the case below switches off what the target mode does
		// not use.
		buttonsHolder.SetActive(true);
		objectsPanel.SetActive(true);
		colorsPanel.SetActive(true);		
		puzzleButtonGroup.SetActive(true);
		
		yield return new WaitForEndOfFrame();
		
		switch(to)
		{
		case SceneMode.Draw:
			constructButtonGroup.SetActive(false);
			objectsPanel.SetActive(false);
			colorsPanel.SetActive(true);
	
			puzzleButtonGroup.SetActive(false);
			
			if (GameController.gameMode == (int)GameController.gameModes.Construct)
			{
				constructDrawButtonGroup.SetActive(true);
				constructDrawButtonGroup.GetComponent<Animator>().Play("Closed");	
				
			}
			else
			{
				drawButtonGroup.SetActive(true);
				drawButtonGroup.GetComponent<Animator>().Play("Closed");	
				
			}
			
			
			// SetModeDraw sets the mode and restarts the palette rebuild. colorsPanelOpen is
			// cleared because the panel is opened again after this switch.
			SetModeDraw();
			colorsPanelOpen = false;
			
			
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			SelectFirstColor();
			
			break;
		case SceneMode.Move:
			// Only the Move case sets mode itself. Draw sets it through SetModeDraw, and the
			// Construct and Puzzle cases rely on the caller having set mode before the switch
			// started.
			mode = SceneMode.Move;
			constructButtonGroup.SetActive(true);
			constructButtonGroup.GetComponent<Animator>().Play("Closed");
			
		
			puzzleButtonGroup.SetActive(false);
			drawButtonGroup.SetActive(false);
			objectsPanel.SetActive(true);
			colorsPanel.SetActive(false);
			
			break;
		case SceneMode.Construct:
			constructButtonGroup.GetComponent<Animator>().Play("Closed");
			constructButtonGroup.SetActive(true);
			
			puzzleButtonGroup.SetActive(false);
			drawButtonGroup.SetActive(false);
			objectsPanel.SetActive(true);
			colorsPanel.SetActive(false);
			break;
			
			
		case SceneMode.Puzzle:

			//SHOW OBJECTS, HIDE COLORS
			objectsPanel.SetActive(true);
			colorsPanel.SetActive(false);
			puzzleButtonGroup.GetComponent<Animator>().Play("Closed");	
			break;
		default:
			objectsPanel.SetActive(false);
			colorsPanel.SetActive(false);
			break;
		}
		
		yield return new WaitForEndOfFrame();
		
		// Whichever panel the target mode left active slides open, and its open flag is set to
		// match.
		if(objectsPanel.activeInHierarchy)
		{

			objectsPanel.GetComponent<Animator>().Play("ObjectPanelOpen");
			objectsPanelOpen = true;
			objectsPanel.transform.GetChild(1).GetChild(0).gameObject.GetComponent<DynamicContentSize>().SetSizeAndChildern();
		}
		
		if(colorsPanel.activeInHierarchy)
		{
			colorsPanel.GetComponent<Animator>().Play("ColorsPanelOpen");
			colorsPanelOpen = true;
			SelectFirstColor();
		}
		
		// A switch to Menu hides the buttons and leaves input off. Any other target turns gameplay
		// input back on.
		if(to == SceneMode.Menu)
		{
			buttonsHolder.SetActive(false);
			gameEnabled = false;
		}
		else
		{
			gameEnabled = true;
		}
		// The final wait keeps switchingMode set until the opening animations finish, which holds
		// off Back and level loading.
		yield return new WaitForSeconds(1.1f);

		switchingMode = false;
	}

	public void SetColor(int index)
	{
		// Color picks are ignored outside Draw, so a click left over from a closing palette cannot
		// change the brush in other modes.
		if (mode == SceneMode.Draw)
		{
			currentColor = palette[index];
		}
	}

	IEnumerator WaitToCompact()
	{
		yield return new WaitForEndOfFrame();
	}

	public void ConstuctSpawn(GameObject target)
	{
		
		// In Puzzle mode, a piece still held is removed before a new copy is spawned, so at most
		// one loose piece exists.
		if (mode == SceneMode.Puzzle)
		{
			// DESTROY OLD ONE!
			if (selectedGameObject != null)
			{
				selectedGameObject.SetActive(false);
				Destroy(selectedGameObject);
				selectedGameObject = null;
			}


		    SpawnPuzzlePiece(target);
			spawnTime = Time.timeSinceLevelLoad;
		    
		}
		else
		{
			// Only one non-puzzle spawn may be in progress. It ends when ProcessDeselection clears
			// isSpawn on release.
			if (isSpawn)
				return;
			
			isSpawn = true;

			GameObject t = (GameObject)(Instantiate(target, Vector3.zero, Quaternion.identity));
			// The object appears under the pointer at z -6.6 and is dragged by the same held
			// press.
			Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
			lastPosition = new Vector3(v.x, v.y, -6.6f);
			
			t.SetActive(true);

			
			if (t.transform.GetChild(0).gameObject.GetComponent<Animator>() != null)
			{
				// The animation stays frozen while dragging. ProcessDeselection restarts it from
				// Idle when the object is kept.
				t.transform.GetChild(0).gameObject.GetComponent<Animator>().speed = 0;
			} 

			t.transform.position = new Vector3(v.x, v.y, -6.6f);
			// distanceZ is -7 - (-6.6) = -0.4, so child 1 is offset -0.4 along z from the root.
			float distanceZ = -7 - t.transform.position.z;
			t.transform.GetChild(1).localPosition = new Vector3(0, 0, -Mathf.Abs(distanceZ));
			
			
			t.transform.GetChild(1).GetChild(0).localPosition = new Vector3(0,0,0);
			t.transform.GetChild(0).GetChild(0).localPosition = new Vector3(0,0,0);
			
			// LoadObjects muted and disabled the audio on the template objects, so each placed
			// copy turns its sound back on.
			if (t.GetComponent<AudioSource>() != null)
			{
				t.GetComponent<AudioSource>().mute = false;
				t.GetComponent<AudioSource>().enabled = true;
			}
	
			List<GameObject>  l = new List<GameObject>();
			l = l.OrderBy(o => o.transform.localPosition.z).ToList();
			
			for(int i = 0; i < l.Count; i++)
			{
				l[i].transform.localPosition = new Vector3(l[i].transform.localPosition.x,l[i].transform.localPosition.y,-4 + (i));
			}
			
			l.Clear();
			
			// The new object becomes both the drag target and the target of the scale, flip and
			// stack buttons, which slide in at once.
			selectedGameObject = t;
			buildModeSelectedObject = t;
			ShowCtrlButtons();
		}
	}
	/// <summary>
	/// Target of the ObjCtrl buttons. Unlike selectedGameObject it survives mouse release. It is
	/// cleared by mode switches or by the next tap after a selection ends.
	/// </summary>
	GameObject buildModeSelectedObject;

	public void SpawnPuzzlePiece(GameObject target)
	{
		GameObject t = (GameObject)(Instantiate(target, Vector3.zero, Quaternion.identity));
		Vector3 v = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		lastPosition = new Vector3(v.x, v.y, -6f);

		// The copy shares the original piece's parent and scale, so its world size matches the
		// dimmed silhouette it must cover.
		t.transform.SetParent(target.transform.parent);
		t.transform.localScale = target.transform.localScale;
		t.transform.position = new Vector3(v.x, v.y, -6f);
		// At z -6, distanceZ is 0, so child 1 sits at the root's local origin.
		float distanceZ = -6 - t.transform.position.z;
		t.transform.GetChild(1).localPosition = new Vector3(0, 0, -Mathf.Abs(distanceZ));
		
		if (t.transform.GetChild(0).GetComponent<Animator>() != null)
		{
			t.transform.GetChild(0).GetComponent<Animator>().speed = 0;
		}
		
		// Outside Draw mode CleanSprites paints every sprite white, undoing on this copy the black
		// dimming SetPuzzle applied to the original.
		CleanSprites(t);
		
		selectedGameObject = t;
		// The original piece is the snap target that ProcessDeselection measures the drop distance
		// against.
		puzzleTarget = target;
		spawnTime = Time.timeSinceLevelLoad;
		
		// TutorialPointer children are hidden on the copy only, so the original keeps any pointer
		// it shows.
		for(int i = 0; i < t.transform.GetChild(0).GetChild(0).childCount; i++)
		{
			if(t.transform.GetChild(0).GetChild(0).GetChild(i).name == "TutorialPointer")
			{
				t.transform.GetChild(0).GetChild(0).GetChild(i).gameObject.SetActive(false);
			}
		}
		
	}

	/// <summary>
	/// Climbs until the current node's parent is a top-level object, or the node is itself
	/// top-level. Example: for Episode/Hat/Body/Sprite, starting at Sprite returns Hat.
	/// </summary>
	public static GameObject FindObjectRoot(Transform selectedPart)
	{

		if (selectedPart.parent == null || selectedPart.parent.parent == null)
			return selectedPart.gameObject;
		return FindObjectRoot(selectedPart.parent);
	}

	public static GameObject FindObjectHolderAnimationHolder(Transform selectedPart)
	{
		
		// Assumes the root found has a first child with its own first child; that node is the
		// animation holder.
		return FindObjectRoot(selectedPart).transform.GetChild(0).transform.GetChild(0).gameObject;
	}

	public void Clean()
	{
		switch(mode)
		{
			case SceneMode.Draw:
				CleanDraw();
				break;
			case SceneMode.Move:	
				List<GameObject> g = new List<GameObject>();
				if (g.Count > 0)
				{
				    for (int i = 0; i < g.Count; i++)
				    {
						Destroy(g[i]);
				    }
				}
					
				break;
			case SceneMode.Construct:
				break;
		}

		// Undo history is cleared in every mode, after the mode-specific cleanup.
		undoController.ClearSteps();
	}


	void CleanDraw()
	{
		// Resets all colors of the loaded episode back to white in Draw mode.
		CleanSprites(loadedEpisode);
	}
	
	public void CleanSprites(GameObject target)
	{
		if (target.GetComponent<SpriteRenderer>() != null)
		{
			// In Draw mode Sky sprites keep their color. In any other mode every sprite, Sky
			// included, is set to white.
			if (mode == SceneMode.Draw)
			{
				if(target.tag != "Sky")
					target.GetComponent<SpriteRenderer>().color = Color.white;
			}
			else
			{
				target.GetComponent<SpriteRenderer>().color = Color.white;
			}

		}
		// Recurses through all descendants, so nested sprites are reset too.
		for (int i = 0; i < target.transform.childCount; i++)
		{
			CleanSprites(target.transform.GetChild(i).gameObject);
		}
		
		
	}
	
	void DimmSprites(GameObject target)
	{
		if (target.GetComponent<SpriteRenderer>() != null)
		{
			// The stacking buttons keep their colors; every other sprite becomes black to form a
			// silhouette.
			if(target.tag != "ObjectButtonPlus" && target.tag != "ObjectButtonMinus")
			{
				target.GetComponent<SpriteRenderer>().color = new Color(0,0,0);
			}
		}
		for (int i = 0; i < target.transform.childCount; i++)
		{
			DimmSprites(target.transform.GetChild(i).gameObject);
		}
		
		
	}
	
	IEnumerator WaitToSetUpPuzzle()
	{
		// Waits past the end of the frame plus 0.2 seconds, so SetPuzzle runs after LoadEpisode
		// has instantiated the episode.
		yield return new WaitForEndOfFrame();
		yield return new WaitForSeconds(0.2f);
		SetPuzzle();
	}

	public void SetPuzzle()
	{
		foreach (Transform piece in loadedEpisode.transform)
		{
			// Only top-level children of the episode other than Background and Sky become puzzle
			// pieces.
			if (piece.tag == "Background" || piece.tag == "Sky")
				continue;
			GameObject h = (GameObject)Instantiate(objectInterfacePrefab);
			h.transform.SetParent(objectsPanel.transform.GetChild(1).GetChild(0));
			EventTrigger.Entry spawn = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
			// Pressing an entry remembers that entry so a successful drop can destroy it, then
			// spawns a copy of this piece.
			spawn.callback.AddListener(data => { puzzleEntry = h; ConstuctSpawn(piece.gameObject); });
			h.AddComponent<EventTrigger>().triggers.Add(spawn);
			// The original stays in place as a black silhouette, which is the target the copy must
			// be dropped on.
			DimmSprites(piece.gameObject);
			puzzlePieces++;
		}
		objectsPanel.transform.GetChild(1).GetChild(0).GetComponent<DynamicContentSize>().SetSizeAndChildern();

		mode = SceneMode.Puzzle;
		// Hits start from 0 only after all pieces are counted, which arms the completion check.
		puzzleHits = 0;	
		StartCoroutine(modeSwitch = InterfaceModeSwitch(SceneMode.Draw, SceneMode.Puzzle));
	}

	void LoadPalette()
	{
		
		// The palette is rebuilt from the config each time. An empty color list makes palette[0]
		// throw.
		palette = new List<Color>();
		foreach (Color c in colorPaletteConfig.colors) {
			palette.Add(c);		
		}

		Debug.Log("PALETTE LOADED ( " + palette.Count + " colors)");
		currentColor = palette[0];
	}

	void LoadObjects()
	{
		// Lists that already exist are emptied, and missing ones are created. Either way the three
		// lists end up empty together.
		if(constructObjectNames != null)
		{
			if (constructObjectNames.Count > 0)
			{
				constructObjectNames.Clear();
			}
			constructObjectScales.Clear();
			constructObjectPointers.Clear();
		}
		else
		{
			constructObjectNames = new List<string>();
			constructObjectScales = new List<Vector2>();
			constructObjectPointers = new List<GameObject>();
		}


		if(sceneObjects == null)
		{
			sceneObjects = (SceneObjects)(Resources.Load("SceneObjectsConfig/SceneObjects" + GameController.instance.sceneSelected));
		}

		for(int i = 0; i < sceneObjects.objects.Count; i++)
		{

			// Instances are created at (1000,1000), far off-screen, and act as hidden templates.
			GameObject t = (GameObject)(Instantiate(sceneObjects.objects[i].obj, new Vector3(1000,1000,0), Quaternion.identity));
		
			t.transform.localScale = sceneObjects.objects[i].localScale;

		    // AddComponent returns a fresh AudioSource, muted and disabled. ConstuctSpawn turns it
		    // back on for each placed copy.
		    t.AddComponent<AudioSource>().mute = true;
			t.GetComponent<AudioSource>().mute = true;
			t.GetComponent<AudioSource>().enabled = false;

			constructObjectPointers.Add(t);

			GameObject a = t.transform.GetChild(1).GetChild(0).gameObject;

			if(t.GetComponent<Animator>() != null)
			{
				t.GetComponent<Animator>().speed = 0;
			}

			a.transform.localPosition = new Vector3(0,0,0);
			
			t.transform.GetChild(0).GetChild(0).localPosition = new Vector3(0,0,0);
			
			Vector2 aspectRatio = GetAspectRatio(Screen.width, Screen.height);
			
			
			// On these aspect ratios the scale is normalized so |x| equals a fixed target, keeping
			// the x:y proportion and sign, with z set to 1. Example: (-1.6, 1.2) on 4:3 gives size
			// 2 and becomes (-0.8, 0.6, 1).
			if(aspectRatio.x == 4 && aspectRatio.y == 3)
			{
				float size = Mathf.Abs(t.transform.localScale.x / 0.8f );
				t.transform.localScale = new Vector3(t.transform.localScale.x / size,t.transform.localScale.y / size,1);
			}
			
			if(aspectRatio.x == 5 && aspectRatio.y == 3)
			{
				float size = Mathf.Abs(t.transform.localScale.x / 0.93f );
				t.transform.localScale = new Vector3(t.transform.localScale.x / size,t.transform.localScale.y / size,1);
			}


			if(aspectRatio.x == 8 && aspectRatio.y == 5)
			{
				float size = Mathf.Abs(t.transform.localScale.x / 0.9f);
				t.transform.localScale = new Vector3(t.transform.localScale.x / size,t.transform.localScale.y / size,1);
			}


			if(aspectRatio.x == 3 && aspectRatio.y == 2)
			{
				float size = Mathf.Abs(t.transform.localScale.x / 0.85f);
				t.transform.localScale = new Vector3(t.transform.localScale.x / size,t.transform.localScale.y / size,1);
			}

			// One panel entry is added per object, in the same order as constructObjectPointers.
			GameObject h = (GameObject)Instantiate(objectInterfacePrefab);
			h.transform.SetParent(objectsPanel.transform.GetChild(1).GetChild(0));
			h.SetActive(true);
		}
		
			// Resizing runs only while the panel is active. InterfaceModeSwitch resizes it again
			// when the panel opens.
			if(objectsPanel.activeInHierarchy)
			objectsPanel.transform.GetChild(1).GetChild(0).gameObject.GetComponent<DynamicContentSize>().SetSizeAndChildern();

	}
	
	void ShowTransition()
	{
		// The scene panel is shown under the transition, so it is visible when the transition
		// clears.
		selectScenePanel.SetActive(true);
		Transform tr = GameObject.Find("Canvas").transform.Find("TransitionHolder");
		tr.GetComponent<Animator>().speed = 1;
		tr.GetComponent<Animator>().Play("StartTransition");
	}

	void CloseTransition()
	{
		Transform tr = GameObject.Find("Canvas").transform.Find("TransitionHolder");
		tr.GetComponent<Animator>().Play("CloseTransition");
	}


	void UnloadEpisode()
	{
		// Counters go back to hits -1 and pieces 0 so that no Victory can fire after the episode
		// is gone.
		puzzlePieces = 0; 
		puzzleHits = -1;
		Destroy(loadedEpisode);

		undoController.ExitClean();
	}
	
	public Vector2 GetAspectRatio(int x, int y)
	{
		// Multiplies the width-to-height ratio by 1, 2, 3 and so on until the product, rounded to
		// two decimals, equals its nearest integer. Example: 1920x1080 gives 1.777…, which first
		// becomes whole at ×9 (16.00), so the result is (16,9). 1280x800 gives (8,5).
		float resolutionA = (float)x/(float)y;
		int cont = 0;
		do
		{
			cont++;
		}
		while(System.Math.Round((resolutionA * cont),2) != Mathf.RoundToInt(resolutionA * cont));
		
		return new Vector2((float)System.Math.Round((resolutionA * cont),2), cont);
	}

	IEnumerator ShiftEpisode(GameObject target)
	{
		// After 2.2 seconds the episode moves from its loading depth z 10 to the origin, and the
		// interaction blocker comes on.
		yield return new WaitForSeconds(2.2f);

		target.transform.position = Vector3.zero;

		GetAspectRatio(Screen.width, Screen.height);
		
		interactionBlocker.SetActive(true);
		
	}

	IEnumerator LoadEpisode(string episodeName)
	{
		// Input stays off during loading. The next InterfaceModeSwitch turns it back on.
		gameEnabled = false;



		if (GameController.gameMode == (int)GameController.gameModes.Puzzle)
		{
			mode = SceneMode.Puzzle;
			puzzleHits = -1;
			puzzlePieces = 0;
		}

		scenePanelOpen = false;
		
		Debug.Log("ce loaduje: " + ("episodes/" + episodeName));
		// Resource names follow episodes/Scene<s>Episode<e>, built by InitLoad. Example: scene 3,
		// episode 2 loads episodes/Scene3Episode2.
		GameObject t = (GameObject)(Resources.Load("episodes/" + episodeName, typeof(Object)));
		
		GameObject tmp = (GameObject)(Instantiate(t, new Vector3(0,0,10), Quaternion.identity));
		loadedEpisode = tmp;
		
		StartCoroutine("ShiftEpisode", tmp);
		
		// Every animator in the episode is disabled until the transition finishes, then enabled
		// again at the end.
		foreach (Animator c in tmp.GetComponentsInChildren<Animator>(true) )
		{
			c.enabled = false;
		}
		
		if (GameController.gameMode != (int)GameController.gameModes.Construct)
		{
			if (GameController.gameMode == (int)GameController.gameModes.Puzzle)
			{
				puzzleHits = -1;
				// The puzzle is set up after a short delay in WaitToSetUpPuzzle, which also starts
				// the switch into Puzzle.
				StartCoroutine("WaitToSetUpPuzzle");
			}
		}
		
		// Timeline from the call: at 2.0 s the episode panel closes, at 2.2 s ShiftEpisode moves
		// the episode into view, and at 3.5 s the animators resume.
		yield return new WaitForSeconds(2.0f);
		
		selectEpisodePanel.SetActive(false);
		episodePanelOpen = false;
		
		if (GameController.gameMode == (int)GameController.gameModes.Construct)
		{
			selectScenePanel.SetActive(false);
		}
		yield return new WaitForSeconds(1.5f);
		
		foreach (Animator c in tmp.GetComponentsInChildren<Animator>(true) )
		{
			c.enabled = true;
		}
		
	}
	
	public void SelectScene(int index)
	{
		firstClick = true;

		// The default layout is restored first. Scenes 6 and 7 then override it below.
		GameObject.Find("Canvas/Menus/MainMenu/GamePlayPanelsHolder").GetComponent<RectTransform>().offsetMax = new Vector2(0,-74);
		GameObject.Find("Canvas/Menus/MainMenu").transform.Find("ButtonsHolder/AnimationHolder").GetComponent<RectTransform>().localPosition = (new Vector3(0,0,0));

		Debug.Log("BTN SCENE" + index);
		// Index 5 only opens the shop popup and returns without choosing a scene.
		if (index == 5)
		{
			GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(shopPanel);
			shopPanelOpen = true;
			return;
		}

		// Scenes 6 and 7 use a raised panel layout, a taller colors collider and, outside
		// Construct games, the second background sprite.
		if (index == 6 || index == 7)
		{

			GameObject.Find("Canvas/Menus/MainMenu/GamePlayPanelsHolder").GetComponent<RectTransform>().offsetMax = new Vector2(0,70);
			GameObject.Find("Canvas/Menus/MainMenu").transform.Find("ButtonsHolder/AnimationHolder").GetComponent<RectTransform>().localPosition = (new Vector3(0,130,0));

			colorsPanel.GetComponent<BoxCollider2D>().size = new Vector2(243,580);
			if(GameController.gameMode != (int)GameController.gameModes.Construct)
			{
				selectScenePanel.transform.GetChild(0).GetComponent<Image>().sprite = bgSprites[1];
				selectEpisodePanel.transform.GetChild(0).GetComponent<Image>().sprite = bgSprites[1];
			}
		}
		
		if (GameController.gameMode != (int)GameController.gameModes.Construct)
		{
			// EPISODE
			selectScenePanel.SetActive(false);	
		}

		GameController.instance.sceneSelected = index;
		selectEpisodePanel.SetActive(true);
		
		SetEpisodes();
		
		
		// The scene's config may carry its own palette, which replaces the current one and
		// triggers a palette rebuild.
		sceneObjects = (SceneObjects)(Resources.Load("SceneObjectsConfig/SceneObjects" + GameController.instance.sceneSelected));
		if (sceneObjects.colorPalette != null)
		{
			colorPaletteConfig = sceneObjects.colorPalette;
			LoadPalette();
			Debug.Log("Sace refresh");
			RefreshDrawingColors();
		}

		Resources.UnloadUnusedAssets();

		// Construct games skip the episode menu: each scene number maps to a fixed episode that is
		// loaded at once. For example, scene 2 loads episode 6.
		if(GameController.gameMode == (int)GameController.gameModes.Construct)
		{
			selectEpisodePanel.SetActive(false);

			switch(index)
			{
			case 1:
				GameController.instance.episodeSelected = 4;
				SelectEpisode(4);
				break;
			case 2:
				GameController.instance.episodeSelected = 6;
				SelectEpisode(6);
				break;
			case 3:
				GameController.instance.episodeSelected = 2;
				SelectEpisode(2);
				break;
			case 4:
				GameController.instance.episodeSelected = 4;
				SelectEpisode(4);
				break;
			case 5:
				GameController.instance.episodeSelected = 5;
				SelectEpisode(5);
				break;
			case 6:
				GameController.instance.episodeSelected = 1;
				SelectEpisode(1);
				break;
			case 7:
				GameController.instance.episodeSelected = 1;
				SelectEpisode(1);
				break;
			default:
				break;
			}



		}
	}
	
	public void SelectEpisode(int index)
	{
		firstClick = true;
		// The first-tap palette hint is re-armed for every new episode.
		InitLoad(index);
	}

	IEnumerator WaitToCloseEpisodePanel()
	{
		yield return new WaitForSeconds(2.0f);
		selectEpisodePanel.SetActive(false);
		
		episodePanelOpen = false;
		
		if (GameController.gameMode == (int)GameController.gameModes.Construct)
		{
			selectScenePanel.SetActive(false);
		}
	}

	void InitLoad(int index)
	{
		// A running mode switch is stopped so it cannot re-enable input or reshape panels during
		// loading.
		if (switchingMode)
			StopCoroutine(modeSwitch);				

		Transform tr = GameObject.Find("Canvas").transform.Find("TransitionHolder");
		// The transition runs at double speed during gameplay loads, compared with speed 1 in
		// ShowTransition.
		tr.GetComponent<Animator>().speed = 2;
		tr.GetComponent<Animator>().Play("GameplayStartTransition");
		
		GameController.instance.episodeSelected = index;

		StartCoroutine("LoadEpisode", "Scene" + GameController.instance.sceneSelected.ToString() + "Episode" + index);  
	}
	
	IEnumerator ProcessInAppEpisode(int index)
	{
		yield return null;
		Debug.Log("UNLOCK" + GameController.instance.sceneSelected);
		if(index != (int)GameController.gameModes.InApp2 && index == (int)GameController.gameModes.InApp1)
		{
			GameObject.Find("Canvas").GetComponent<MenuManager>().ShowPopUpMenu(shopPanel);
			shopPanelOpen = true;
		}
	}
	
	public void ProcessButtonClick(GameObject callerObject)
	{		
		switch(mode)
		{
		case SceneMode.Draw:
			// The panels button toggles the colors panel in Draw mode and the objects panel in
			// every other mode.
			ColorsPanelToggle(callerObject);
			break;
		default:
			ObjectsPanelToggle(callerObject);
			break;
		}
	}

	public void ColorsPanelToggle(GameObject callerObject)
	{
		 // The arrow icon is rotated 90° when the panel is open and -90° when closed. A null
		 // callerObject is not handled here.
		 colorsPanelOpen = !colorsPanelOpen;
		if(colorsPanelOpen)
		{
			colorsPanel.GetComponent<Animator>().Play("ColorsPanelOpen");
			callerObject.transform.GetChild(0).transform.localRotation = Quaternion.identity;
			callerObject.transform.GetChild(0).transform.Rotate(new Vector3(0,0,90));
		}
		else
		{
			colorsPanel.GetComponent<Animator>().Play("ColorsPanelClosed");
			callerObject.transform.GetChild(0).transform.localRotation = Quaternion.identity;
			callerObject.transform.GetChild(0).transform.Rotate(new Vector3(0,0,-90));
		}
		
	}
	
	public void ObjectsPanelToggle(GameObject callerObject)
	{
		// A null callerObject comes from dragging an object out of the panel. In Move and
		// Construct, the panels button's arrow is then found by path and rotated instead.
		objectsPanelOpen = !objectsPanelOpen;

		if(objectsPanelOpen)
		{
			objectsPanel.GetComponent<Animator>().Play("ObjectPanelOpen");

			if(callerObject != null)
			{
				callerObject.transform.GetChild(0).transform.localRotation = Quaternion.identity;
				callerObject.transform.GetChild(0).transform.Rotate(new Vector3(0, 0, 90));
			}


			if (mode == SceneMode.Construct || mode == SceneMode.Move)
			{
				if(callerObject == null)
				{
					GameObject panelsButton2 = GameObject.Find("Canvas/Menus/MainMenu/ButtonsHolder/AnimationHolder/PanelsButton");
					panelsButton2.transform.GetChild(0).transform.localRotation = Quaternion.identity;
					panelsButton2.transform.GetChild(0).transform.Rotate(new Vector3(0, 0, 90));

				}
			}
		}
		else
		{
			objectsPanel.GetComponent<Animator>().Play("ObjectPanelClose");

			if (callerObject != null)
			{
				callerObject.transform.GetChild(0).transform.localRotation = Quaternion.identity;
				callerObject.transform.GetChild(0).transform.Rotate(new Vector3(0, 0, -90));
			}


			if (mode == SceneMode.Construct || mode == SceneMode.Move)
			{

				if(callerObject == null)
				{
					GameObject panelsButton2 = GameObject.Find("Canvas/Menus/MainMenu/ButtonsHolder/AnimationHolder/PanelsButton");
					panelsButton2.transform.GetChild(0).transform.localRotation = Quaternion.identity;
					panelsButton2.transform.GetChild(0).transform.Rotate(new Vector3(0, 0, -90));
					
				}

			}
		}


	}
	
	public void GoToMainMenu()
	{
		// escaping blocks Back until the scene reloads. The 3.1 second delay lets the transition
		// cover the screen first.
		escaping = true;
		GameObject.Find("Canvas").GetComponent<Canvas>().planeDistance = 20;
		ShowTransition();
		GameController.canShowStartInterstitial = true;
		Invoke("LoadMenu",3.1f);
	}

	public void GoToScenes()
	{
		if(GameController.gameMode != (int)GameController.gameModes.Construct)
		{
			selectScenePanel.SetActive(true);
		}

		selectEpisodePanel.SetActive(false);
		episodePanelOpen = false;
		scenePanelOpen = true;

		// The scene buttons replay their idle animation with random staggers.
		StartCoroutine("StartRandomAnimationScenes", true);
	}

	public void GoToEpisodes()
	{
		episodePanelOpen = true;
		// All button groups snap to Closed and the episode is unloaded before the menus return.
		interactionBlocker.SetActive(false);

		if(drawButtonGroup.activeInHierarchy)
		{
			drawButtonGroup.GetComponent<Animator>().Play("Closed");
		}
		
		if(constructButtonGroup.activeInHierarchy)
		{
			constructButtonGroup.GetComponent<Animator>().Play("Closed");
		}
		
		
		if(puzzleButtonGroup.activeInHierarchy)
		{
			puzzleButtonGroup.GetComponent<Animator>().Play("Closed");
		}
		
		if(constructDrawButtonGroup.activeInHierarchy)
		{
			constructDrawButtonGroup.GetComponent<Animator>().Play("Closed");
		}

		if(objectListPanel.activeInHierarchy)
		{
			objectListPanel.GetComponent<Animator>().Play("ObjectPanelClosed");
		}
	
		if(colorsPanel.activeInHierarchy)
		{
			colorsPanel.GetComponent<Animator>().Play("Idle");
		}
		
		buttonsHolder.SetActive(false);
		UnloadEpisode();


		if (GameController.gameMode == (int)GameController.gameModes.Construct)
		{
			gameEnabled = false;
			// Destroy is deferred to the end of the frame, so childCount stays the same and every
			// entry is reached within this loop.
			for (int i = 0; i < constructObjectPointers.Count; i++)
			{
				Destroy(constructObjectPointers[i]);
			}

			for (int i = 0; i < objectsPanel.transform.GetChild(1).GetChild(0).childCount; i++)
			{
				Destroy(objectsPanel.transform.GetChild(1).GetChild(0).GetChild(i).gameObject);
			}
			
			if (objectsPanel.activeInHierarchy)
			{
				objectsPanel.transform.GetChild(1).GetChild(0).gameObject.GetComponent<DynamicContentSize>().SetSizeAndChildern();
			}

			// Construct games go straight back to scenes, because their episode is chosen
			// automatically.
			GoToScenes();
		}
		else
		{

			gameEnabled = false;
			selectEpisodePanel.SetActive(true);

			for (int i = 0; i < 6; i++)
			{
				// Each scene owns six consecutive sprites. For example, scene 2 uses
				// episodeSprites[6] through [11].
				episodeIcons[i].overrideSprite = episodeSprites[((GameController.instance.sceneSelected - 1) * 6) + i];
			}

			
			selectScenePanel.SetActive(false);
			episodePanelOpen = true;
			scenePanelOpen = false;

			
			for (int i = 0; i < constructObjectPointers.Count; i++)
			{
				Destroy(constructObjectPointers[i]);
			}
			
			for (int i = 0; i < objectsPanel.transform.GetChild(1).GetChild(0).childCount; i++)
			{
				Destroy(objectsPanel.transform.GetChild(1).GetChild(0).GetChild(i).gameObject);
			}
			
			objectsPanel.transform.GetChild(1).GetChild(0).gameObject.GetComponent<DynamicContentSize>().SetSizeAndChildern();


			if (mode == SceneMode.Puzzle)
			{
				panelsButton.GetComponent<Button>().enabled = true;
			}

			StartCoroutine("StartRandomAnimationScenes", false);
		}

	}

	void LoadMenu()
	{
		Application.LoadLevel("MainScene");
	
	}

	void ProcessBackPress()
	{
		// Back is handled in priority order. During gameplay an open popup closes first, otherwise
		// the game returns to episodes. Then a shop or dialog over a menu closes, then episodes
		// return to scenes, and last the scene menu returns to the main menu.
		if (!episodePanelOpen && !scenePanelOpen && gameEnabled)
		{
			if(GameObject.Find("Canvas").GetComponent<MenuManager>().disabledObjects[2].activeInHierarchy)
			{
			GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(GameObject.Find("Canvas").GetComponent<MenuManager>().disabledObjects[2]);
						return;
			 }
			
			
			Debug.Log("BACK - TO EPISODES");
			// preko ove promenljive blokiramo da se ponovo steme back dcok nije zavrsena animacja
			if (!switchingMode)
			{
				ButtonClickSound();
				GoToEpisodes();
			}
			return;
		}

		if (dialogOpen || shopPanelOpen)
		{
			if (episodePanelOpen || scenePanelOpen)
			{
				Debug.Log("BACK - PANEL");

				if (shopPanelOpen)
				{
					GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(shopPanel);
					shopPanelOpen = false;
				}

				if (dialogOpen)
					GameObject.Find("Canvas").GetComponent<MenuManager>().ClosePopUpMenu(GameObject.Find("Canvas").GetComponent<MenuManager>().disabledObjects[2]);

				return;
			}
		}

		if (episodePanelOpen)
		{
			Debug.Log("BACK - TO SCENES");

			
			GoToScenes();
			
			episodePanelOpen = false;
			return;
		}

		if (scenePanelOpen)
		{
			Debug.Log("BACK - TO M MENU");

			scenePanelOpen = false;
			GoToMainMenu();
			return;
		}
	}
	
	
	public void UnlockSceneInApp(string index)
	{
	}


	public void UnlockSceneInApp2(string index)
	{
	}
	
	public void UnlockSceneVideo(string index)
	{
		// Records the per-scene video unlock for scenes 1 to 4, hides the lock icon on episode 5
		// and loads that episode.
		switch (GameController.instance.sceneSelected)
		{
		case 1:
			GameController.scene1video = true;
			break;
		case 2:
			GameController.scene2video = true;
			break;
		case 3:
			GameController.scene3video = true;
			break;
		case 4:
			GameController.scene4video = true;
			break;
		}
		
		GameObject.Find("Canvas/Menus/MainMenu/SelectEpisode/EpisodeHolder5/LockIcon").GetComponent<Image>().enabled = false;

		InitLoad(5);
	}
	
	public void SetUpScenes()
	{
		// VIDEO IS LOCKED!!

		GameObject.Find("Canvas/Menus/MainMenu/SelectScene/SceneHolder5/LockIcon").GetComponent<Image>().enabled = true;

		StartCoroutine("StartRandomAnimationScenes", true);

	}


	public void SetSceneLayout(int positionLock, int positionNative, bool doLayoutSetup)
	{
		// The five scene buttons get fixed anchored positions whatever arguments are passed.
		sceneButtons[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(-342,50);
		sceneButtons[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(-8,50);
		
		sceneButtons[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(-338,-247);
		
		sceneButtons[3].GetComponent<RectTransform>().anchoredPosition = new Vector2(-11,-247);
		
		sceneButtons[4].GetComponent<RectTransform>().anchoredPosition = new Vector2(327,-247);
	}
	
	
	IEnumerator StartRandomAnimationScenes(bool sceneHolders)
	{
		if (sceneHolders)
		{
			
			// Scene holders 1 to 7 each start their idle animation after a random delay of 0.1 to
			// 0.5 seconds. Holders not found are skipped.
			for (int i = 0; i < 7; i++)
			{
				
				yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
				if(GameObject.Find("Canvas/Menus/MainMenu/SelectScene/SceneHolder" + (i+1).ToString()))
				{
					GameObject.Find("Canvas/Menus/MainMenu/SelectScene/SceneHolder" + (i+1).ToString()).GetComponent<Animator>().Play("SelectButtonIdle");
				}
			}           
			
			yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
		}
		else
		{
			// Episode holders 1 to 6 are staggered the same way, with a null check on each lookup.
			for (int i = 0; i < 6; i++)
			{
				
				yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
				if(GameObject.Find("Canvas/Menus/MainMenu/SelectEpisode/EpisodeHolder" + (i+1).ToString()) != null)
				{
					GameObject.Find("Canvas/Menus/MainMenu/SelectEpisode/EpisodeHolder" + (i+1).ToString()).GetComponent<Animator>().Play("SelectButtonIdle");
				}
			}	

			yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
		}
		
		
	}
	
	public void SetEpisodes()
	{

		for (int i = 0; i < 6; i++)
		{
			// Uses the same six-per-scene indexing as GoToEpisodes.
			episodeIcons[i].overrideSprite = episodeSprites[((GameController.instance.sceneSelected - 1) * 6) + i];
		}

		episodePanelOpen = true;
		scenePanelOpen = false;

		StartCoroutine("StartRandomAnimationScenes", false);
	}
	
	public void SetEpisodeLayout(int positionVideo, int positionLocked, int positionNative, bool doLayoutSetup)
	{
	}

	public void BackButton()
	{
		Transform tr = GameObject.Find("Canvas").transform.Find("TransitionHolder");
		tr.GetComponent<Animator>().speed = 2;
		tr.GetComponent<Animator>().Play("GameplayStartTransition");
		// GoToEpisodes is delayed by 1 second so the double-speed transition covers the screen
		// before the episode is unloaded.
		Invoke("GoToEpisodes",1f);
	}
	
	
	public void ButtonClickSound()
	{
		// The click sound is skipped when no SoundManager instance exists.
		if (SoundManager.Instance != null)
			SoundManager.Instance.Play_SoundFX(AudioName.ButtonClick);
	}
}
