/*
 * Builds each puzzle room through TestRoom, setting fields as a prefab would, then drives it with
 * screen taps and drags and advances time with GameFixture.Play so that tweens and delays finish
 * before anything is asserted. Most tests count the puzzle's onTrueAction with Count, make a wrong
 * move that must leave the count at 0, then finish the puzzle and expect exactly 1. The El, Tap
 * and Swipe helpers are shared by every test. Each room is taken down when its using block ends,
 * which runs TestRoom.Dispose.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using static TestRoom;

/// <summary>
/// Levels 23 to 43: each room's puzzle built as its prefab wires it, played with the player's
/// taps, drags and swipes until its solved event fires, after a wrong move that must not fire it.
/// </summary>
[Collection("game")]
public class PuzzlesSecondTests
{
	/// <summary>An Element of the room (an Image and an AudioSource first, if asked), with its adapter.</summary>
	static T El<T>(string name, Transform parent, float x = 0f, float y = 0f, float size = 80f, bool image = true, bool audio = false) where T : Element
	{
		// Built through RoomElement as a square of the given size; the AudioSource is added only
		// afterwards and handed to the adapter's audio field, for elements that play a sound when
		// pressed.
		T element = RoomElement<T>(name, parent, x, y, size, size, image);
		if (audio)
			Build.Adapt(element.gameObject).audio = element.gameObject.AddComponent<AudioSource>();
		return element;
	}

	/// <summary>
	/// Taps the targets in the order given, so Tap(a, b) is two separate presses, each made through
	/// PuzzlesFirstTests.Tap.
	/// </summary>
	static void Tap(params Component[] targets)
	{
		foreach (Component c in targets)
			PuzzlesFirstTests.Tap(c);
	}

	static void Swipe(Component c, float dx, float dy)
	{
		// The drag starts at the object's own screen point and ends dx, dy pixels away; the half
		// second of play after it lets the swipe's handlers and tweens finish before the test
		// asserts.
		Vector2 p = EngineHost.ScreenPoint(c.gameObject);
		EngineHost.Drag(p, p + new Vector2(dx, dy));
		GameFixture.Play(0.5f);
	}

	[Fact]
	public void Level23DialsTurnedToTheirTrueStepsSolve()
	{
		Puzzle023 puzzle = null;
		var dials = new Item023[2];
		using (new TestRoom(t =>
		{
			for (int i = 0; i < 2; i++)
			{
				dials[i] = El<Item023>("Dial" + i, t, i * 200 - 100);
				dials[i].maxRotations = 4;
				dials[i].trueRotation = i + 1;
				dials[i].indicator = (RectTransform)Build.Node("Indicator", dials[i].transform).transform;
			}
			puzzle = El<Puzzle023>("Puzzle", t, image: false);
			puzzle.items = dials;
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			// Dial one's true step is 2 and dial zero's is 1, out of four: two taps on dial one
			// alone leave dial zero wrong, so nothing fires, and one tap on dial zero then
			// completes both.
			Tap(dials[1], dials[1]);
			Assert.Equal(0, solved());
			Tap(dials[0]);
			Assert.Equal(1, solved());
			// Read to one decimal; the test expects one tap out of four steps to leave the dial at
			// 270 degrees.
			Assert.Equal(270f, dials[0].rotation, 1);
		}
	}

	[Fact]
	public void Level24JoystickNestsTheControlBoxThreeDeepAndResetRestores()
	{
		Puzzle024 puzzle = null;
		var cells = new Cell024[3];
		var boxes = new Item024[3];
		MenuButton right = null, reset = null;
		using (new TestRoom(t =>
		{
			for (int i = 0; i < 3; i++)
			{
				cells[i] = El<Cell024>("Cell" + i, t, i * 100 - 100, image: false);
				boxes[i] = El<Item024>("Box" + i, t, i * 100 - 100, image: false);
				boxes[i].cell = cells[i];
				cells[i].item = boxes[i];
				boxes[i].size = i + 1;
				boxes[i].direction = 3;
				boxes[i].isSolution = true;
			}
			for (int i = 0; i < 3; i++)
				cells[i].nearCells = new[] { null, i < 2 ? cells[i + 1] : null, null, i > 0 ? cells[i - 1] : null };
			JoystickController024 joystick = El<JoystickController024>("Joystick", t, 0, -200, image: false);
			joystick.handle = (RectTransform)Build.Node("Handle", joystick.transform).transform;
			puzzle = El<Puzzle024>("Puzzle", t, image: false);
			puzzle.joystickController = joystick;
			puzzle.cells = cells;
			puzzle.items = boxes;
			// Box zero, the smallest at size 1, is the one the Right button moves.
			puzzle.controlItem = boxes[0];
			right = Build.Button("Right", t, 100, -300, null);
			right.onClick.AddPersistentListener<int>(puzzle.Move, 1);
			reset = Build.Button("Reset", t, -100, -300, puzzle.Reset);
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			// One step right puts box zero inside box one; Reset must undo that, clearing the
			// container, returning box zero to cell zero and its position, and firing nothing.
			Tap(right);
			Assert.Same(boxes[1], boxes[0].container);
			Tap(reset);
			Assert.Null(boxes[0].container);
			Assert.Same(boxes[0], cells[0].item);
			Assert.Equal(cells[0].pos, boxes[0].pos);
			Assert.Equal(0, solved());
			// Two steps right nest box zero in box one and box one in box two, sizes 1 in 2 in 3,
			// which must fire the solved event once.
			Tap(right, right);
			Assert.Same(boxes[2], boxes[1].container);
			Assert.Equal(1, solved());
		}
	}

	[Fact]
	public void Level26MemoryPairsAllRevealedSolveAndAMismatchHidesTheBoard()
	{
		Puzzle026 puzzle = null;
		var cards = new Cell026[4];
		using (new TestRoom(t =>
		{
			Touchable group = El<Touchable>("Cards", t, size: 500f, image: false);
			for (int i = 0; i < 4; i++)
			{
				cards[i] = El<Cell026>("Card" + i, group.transform, i * 100 - 150);
				// Ids 0, 0, 1, 1: cards zero and one form a pair, as do cards two and three.
				cards[i].id = i / 2;
				cards[i].item = El<Element>("Face", cards[i].transform);
				// The face takes no raycasts, so taps land on the card itself.
				cards[i].item.image.raycastTarget = false;
			}
			puzzle = El<Puzzle026>("Puzzle", t, image: false);
			puzzle.cells = cards;
			puzzle.cellsTouchable = group;
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			// ShowCells is called twice with 2.5 seconds after each, and both times the faces must
			// be hidden again, at alpha 0.
			puzzle.ShowCells();
			GameFixture.Play(2.5f);
			Assert.Equal(0f, cards[0].item.image.color.a);
			puzzle.ShowCells();
			GameFixture.Play(2.5f);
			Assert.Equal(0f, cards[0].item.image.color.a);
			// Cards zero and two hold ids 0 and 1, a mismatch; after two seconds every card must
			// be hidden.
			Tap(cards[0], cards[2]);
			GameFixture.Play(2f);
			Assert.All(cards, c => Assert.False(c.isShowed));
			// Tapping all four in order turns up the two pairs one after the other.
			Tap(cards);
			Assert.Equal(1, solved());
		}
	}

	[Fact]
	public void Level27FinishPieceReachingTheTriggerSolves()
	{
		Puzzle027 puzzle = null;
		var pieces = new Item027[2];
		GameObject finish = null;
		using (new TestRoom(t =>
		{
			for (int i = 0; i < 2; i++)
			{
				GameObject go = Build.Node("Piece" + i, t, i * 200 - 100, 0, 80, 80);
				Build.Image(go);
				go.AddComponent<Collider2D>();
				DragRigidbody2D drag = go.AddComponent<DragRigidbody2D>();
				pieces[i] = Build.Element<Item027>(go);
				pieces[i].dragRigidbody2D = drag;
				// The Rigidbody2D is fetched from the object after DragRigidbody2D has been added
				// to it.
				pieces[i].rigidbody2D = go.GetComponent<Rigidbody2D>();
			}
			finish = Build.Node("Finish", t, 0, 300, 100, 100);
			finish.AddComponent<Collider2D>();
			ColliderListener listener = finish.AddComponent<ColliderListener>();
			// The listener's target is piece zero, so only that piece's collider entering the
			// trigger should reach OnFinishAction.
			listener.target = pieces[0].gameObject;
			puzzle = El<Puzzle027>("Puzzle", t, image: false);
			puzzle.items = pieces;
			puzzle.finishItem = pieces[0];
			puzzle.finishTrigger = (RectTransform)finish.transform;
			listener.onAction.AddPersistentListener(puzzle.OnFinishAction);
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			Assert.True(pieces[0].rigidbody2D.isKinematic);
			// The trigger message is sent directly; piece one entering must fire nothing.
			EngineHost.SendPhysicsMessage(finish, "OnTriggerEnter2D", pieces[1].GetComponent<Collider2D>());
			Assert.Equal(0, solved());
			EngineHost.SendPhysicsMessage(finish, "OnTriggerEnter2D", pieces[0].GetComponent<Collider2D>());
			GameFixture.Play(0.5f);
			Assert.Equal(1, solved());
			// After half a second the finish piece must sit exactly on the trigger's position.
			Assert.Equal(finish.transform.position, pieces[0].transform.position);
		}
	}

	[Fact]
	public void Level28SwipedPathOverEveryCellSolvesAndStepsBack()
	{
		Puzzle028 puzzle = null;
		var cells = new Cell028[3];
		SwipeTargetsListener swipe = null;
		using (new TestRoom(t =>
		{
			for (int i = 0; i < 3; i++)
			{
				cells[i] = El<Cell028>("Cell" + i, t, i * 100 - 100);
				cells[i].point = El<Element>("Point", cells[i].transform, image: false);
			}
			for (int i = 0; i < 3; i++)
				cells[i].nearCells = new[] { null, i < 2 ? cells[i + 1] : null, null, i > 0 ? cells[i - 1] : null };
			swipe = El<SwipeTargetsListener>("Swipe", t, size: 300f);
			swipe.angles = new float[] { 0, 90, 180, 270 };
			swipe.events = new UnityEvent[4];
			puzzle = El<Puzzle028>("Puzzle", t, image: false);
			for (int d = 0; d < 4; d++)
			{
				swipe.events[d] = new UnityEvent();
				swipe.events[d].AddPersistentListener<int>(puzzle.Move, d);
			}
			puzzle.cells = cells;
			puzzle.startCell = cells[0];
			puzzle.swipeListener = swipe;
			puzzle.activeCellCover = (RectTransform)Build.Node("Cover", t).transform;
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			GameFixture.Play(0.1f);
			// A right swipe lights cell one, an up swipe has no neighbour to go to, and a left
			// swipe back onto cell zero must switch cell one off again, stepping the path back.
			Swipe(swipe, 60, 0);
			Assert.True(cells[1].isOn);
			Swipe(swipe, 0, 60);
			Swipe(swipe, -60, 0);
			Assert.False(cells[1].isOn);
			Assert.Equal(0, solved());
			// From cell zero, two right swipes cover cells one and two, so every cell is lit and
			// the event fires once.
			Swipe(swipe, 60, 0);
			Swipe(swipe, 60, 0);
			Assert.Equal(1, solved());
		}
	}

	[Fact]
	public void Level29LinksLitInOneStrokeSolveAndAStrokeEndingShortResets()
	{
		Puzzle029 puzzle = null;
		var nodes = new Cell029[3];
		var links = new Item029[2];
		using (new TestRoom(t =>
		{
			Touchable group = El<Touchable>("Nodes", t, size: 500f, image: false);
			for (int i = 0; i < 3; i++)
			{
				nodes[i] = El<Cell029>("Node" + i, group.transform, i * 150 - 150);
				nodes[i].imageObject = nodes[i];
			}
			for (int i = 0; i < 2; i++)
				links[i] = El<Item029>("Link" + i, t, i * 150 - 75, 200);
			nodes[0].nearCells = new[] { nodes[1] };
			nodes[0].nearItems = new[] { links[0] };
			nodes[1].nearCells = new[] { nodes[0], nodes[2] };
			nodes[1].nearItems = links;
			nodes[2].nearCells = new[] { nodes[1] };
			nodes[2].nearItems = new[] { links[1] };
			puzzle = El<Puzzle029>("Puzzle", t, image: false);
			puzzle.cellsTouchable = group;
			puzzle.clickSound = puzzle.gameObject.AddComponent<AudioSource>();
			puzzle.cells = nodes;
			puzzle.items = links;
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			// The stroke 1 then 0 covers only link zero; after a second the test expects that link
			// dark again and nothing fired.
			Tap(nodes[1], nodes[0]);
			GameFixture.Play(1f);
			Assert.False(links[0].isOn);
			Assert.Equal(0, solved());
			// The stroke 0, 1, 2 covers both links in one go.
			Tap(nodes);
			Assert.Equal(1, solved());
		}
	}

	[Fact]
	public void Level31EqualPairsTappedInARowSolveAndAWrongTapClearsAll()
	{
		Puzzle031 puzzle = null;
		var cells = new Cell031[6];
		using (new TestRoom(t =>
		{
			for (int i = 0; i < 6; i++)
			{
				cells[i] = El<Cell031>("Cell" + i, t, i * 100 - 250);
				// Ids 0, 0, 1, 1, 2, 2: each neighbouring pair of cells is equal.
				cells[i].id = i / 2;
			}
			puzzle = El<Puzzle031>("Puzzle", t, image: false);
			puzzle.cells = cells;
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			// Cells 0 and 1 match, then cells 2 and 4 hold ids 1 and 2; that wrong tap must switch
			// off every cell, including the pair already found.
			Tap(cells[0], cells[1], cells[2], cells[4]);
			Assert.All(cells, c => Assert.False(c.isOn));
			Assert.Equal(0, solved());
			// Tapping in order matches all three pairs.
			Tap(cells);
			Assert.Equal(1, solved());
		}
	}

	[Fact]
	public void Level32SlidersSwipedWithTheirBoundSliderToTrueStepsSolve()
	{
		Puzzle032 puzzle = null;
		var sliders = new Cell032[2];
		using (new TestRoom(t =>
		{
			for (int i = 0; i < 2; i++)
			{
				sliders[i] = El<Cell032>("Slider" + i, t, i * 200 - 100, 0, 150f);
				sliders[i].item = El<Item032>("Knob", sliders[i].transform, image: false);
				sliders[i].stepCount = 5;
				sliders[i].range = 100;
				// The true steps are 4 for slider zero and 0 for slider one, out of 5 steps over a
				// range of 100.
				sliders[i].trueStep = 4 - 2 * i;
				// Each slider is bound to the other with direction -1, so moving one moves the
				// other the opposite way.
				sliders[i].bindCellDirection = -1;
			}
			sliders[0].bindCell = sliders[1];
			sliders[1].bindCell = sliders[0];
			puzzle = El<Puzzle032>("Puzzle", t, image: false);
			puzzle.cells = sliders;
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			// A left swipe on slider zero moves away from its true step and fires nothing; two
			// right swipes then bring both sliders to their true steps through the binding.
			Swipe(sliders[0], -60, 0);
			Assert.Equal(0, solved());
			Swipe(sliders[0], 60, 0);
			Swipe(sliders[0], 60, 0);
			Assert.Equal(1, solved());
			// The knobs end at mirrored offsets, +20 and -20, read to two decimals.
			Assert.Equal(20f, sliders[0].item.transform.localPosition.x, 2);
			Assert.Equal(-20f, sliders[1].item.transform.localPosition.x, 2);
		}
	}

	[Fact]
	public void Level33UnlockedPiecesKnockedOffThenTheButtonSolves()
	{
		Puzzle033 puzzle = null;
		Item033 piece = null;
		Lock033 padlock = null;
		Button033 button = null;
		using (new TestRoom(t =>
		{
			piece = El<Item033>("Piece", t);
			piece.moveDelta = 100;
			// The piece starts untouchable and is held by the padlock, so the first swipe must
			// leave posX at 0.
			piece.touchable = false;
			padlock = El<Lock033>("Lock", t, 0, 100);
			padlock.image = padlock.GetComponent<Image>();
			padlock.lockedItem = piece;
			puzzle = El<Puzzle033>("Puzzle", t, image: false);
			puzzle.items = new[] { piece };
			button = El<Button033>("Button", t, 0, -300, audio: true);
			button.image = button.GetComponent<Image>();
			button.puzzle = puzzle;
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			Swipe(piece, 150, 0);
			Assert.Equal(0f, piece.posX);
			Tap(button);
			// Pressing the button while the piece is still in place must fail: its image alpha is
			// expected at 0 and no event fires.
			Assert.Equal(0f, button.image.color.a);
			padlock.Unlock();
			// After Unlock the same swipe knocks the piece off, but the event waits for the button
			// and fires once it is pressed, with its alpha back at 1.
			Swipe(piece, 150, 0);
			Assert.Equal(0, solved());
			Tap(button);
			Assert.Equal(1, solved());
			Assert.Equal(1f, button.image.color.a);
		}
	}

	[Fact]
	public void Level35TilesSlidToTheirTrueCellsSolveAndBlockInput()
	{
		Puzzle035 puzzle = null;
		var cells = new Cell035[3];
		Touchable group = null;
		using (new TestRoom(t =>
		{
			group = El<Touchable>("Cells", t, size: 500f, image: false);
			var tiles = new Item035[2];
			for (int i = 0; i < 3; i++)
				cells[i] = El<Cell035>("Cell" + i, group.transform, i * 100 - 100);
			for (int i = 0; i < 2; i++)
			{
				tiles[i] = El<Item035>("Tile" + i, group.transform, image: false);
				// The tiles start in cells zero and one and belong one cell further right, in
				// cells one and two; cell two starts empty.
				cells[i].startItem = tiles[i];
				cells[i + 1].trueItem = tiles[i];
			}
			cells[0].nearCells = new[] { cells[1] };
			cells[1].nearCells = new[] { cells[0], cells[2] };
			cells[2].nearCells = new[] { cells[1] };
			puzzle = El<Puzzle035>("Puzzle", t, image: false);
			puzzle.cellsGroup = group;
			puzzle.cells = cells;
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			// Tapping cell one slides its tile into the empty cell two, and tapping cell two
			// slides it back, so the board returns to its start and stays touchable.
			Tap(cells[1], cells[2]);
			Assert.Equal(0, solved());
			Assert.True(group.touchable);
			// Cell one's tile moves to cell two, then cell zero's tile moves to cell one; with
			// both tiles home the event fires and the group stops taking input.
			Tap(cells[1], cells[0]);
			Assert.Equal(1, solved());
			Assert.False(group.touchable);
			Assert.Equal(cells[2].pos, cells[2].item.pos);
		}
	}

	[Fact]
	public void Level36ButtonsTurnShaftsUntilEachCellHoldsItsItem()
	{
		Puzzle036 puzzle = null;
		var cells = new Cell036[3];
		var items = new Item036[3];
		var buttons = new Button036[2];
		using (new TestRoom(t =>
		{
			for (int i = 0; i < 3; i++)
			{
				cells[i] = El<Cell036>("Cell" + i, t, i * 100 - 100, image: false);
				cells[i].id = i;
				items[i] = El<Item036>("Item" + i, t, i * 100 - 100, image: false);
				// The item ids are 1, 0, 2 while the cell ids are 0, 1, 2, so only cells zero and
				// one hold the wrong items.
				items[i].id = i < 2 ? 1 - i : i;
				cells[i].item = items[i];
			}
			puzzle = El<Puzzle036>("Puzzle", t, image: false);
			puzzle.cells = cells;
			puzzle.shafts = new Shaft036[2];
			for (int s = 0; s < 2; s++)
			{
				puzzle.shafts[s] = El<Shaft036>("Shaft" + s, t, image: false);
				puzzle.shafts[s].shift = 1;
				// Shaft s turns cells s and s+1 by a shift of 1; with two cells, a second turn
				// restores them.
				puzzle.shafts[s].cells = new[] { cells[s], cells[s + 1] };
				buttons[s] = El<Button036>("Button" + s, t, s * 200 - 100, -300, audio: true);
				buttons[s].column = Build.Image(Build.Node("Column", buttons[s].transform), false);
				buttons[s].shaftIndex = s;
				buttons[s].puzzle = puzzle;
			}
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			// Button one turns cells one and two, putting item two in cell one; a second press
			// turns them back, leaving the board unsolved as it began.
			Tap(buttons[1]);
			Assert.Same(items[2], cells[1].item);
			Tap(buttons[1]);
			Assert.Equal(0, solved());
			// Button zero turns cells zero and one, giving every cell the item with its id.
			Tap(buttons[0]);
			Assert.Equal(1, solved());
			Assert.Equal(cells[0].pos, items[1].pos);
		}
	}

	[Fact]
	public void Level38CodeEnteredOnTheKeypadSucceeds()
	{
		PasswordListener listener = null;
		var keys = new Button038[3];
		Indicator038 indicator = null;
		using (new TestRoom(t =>
		{
			listener = El<PasswordListener>("Password", t, image: false);
			listener.password = "12";
			indicator = El<Indicator038>("Burst", t, 0, 300);
			indicator.image.raycastTarget = false;
			for (int i = 0; i < 3; i++)
			{
				keys[i] = El<Button038>("Key" + (i + 1), t, i * 100 - 100);
				keys[i].value = (i + 1).ToString();
				keys[i].passwordListener = listener;
				keys[i].indicator = indicator;
			}
		}))
		{
			int success = 0, error = 0;
			listener.onSuccess.AddPersistentListener(e => success++);
			listener.onError.AddPersistentListener(e => error++);
			// Keys pressed 2 then 1 enter "21" against the password "12": one error and no
			// success, and afterwards key zero's image alpha must be 0 and the burst at unit
			// scale.
			Tap(keys[1], keys[0]);
			Assert.Equal(1, error);
			Assert.Equal(0, success);
			Assert.Equal(0f, keys[0].image.color.a);
			Assert.Equal(Vector3.one, indicator.transform.localScale);
			// Keys 1 then 2 enter the password, for a single success.
			Tap(keys[0], keys[1]);
			Assert.Equal(1, success);
		}
	}

	[Fact]
	public void Level39ShaftsTurnedBackFromTheStoredStartSolveAndLockTheButtons()
	{
		Puzzle039 puzzle = null;
		var cells = new Cell039[3];
		var items = new Item039[3];
		var buttons = new Button039[2];
		using (new TestRoom(t =>
		{
			puzzle = El<Puzzle039>("Puzzle", t, image: false);
			for (int i = 0; i < 3; i++)
			{
				cells[i] = El<Cell039>("Cell" + i, t, i * 100 - 100, image: false);
				items[i] = El<Item039>("Item" + i, t, i * 100 - 100, image: false);
				items[i].id = i;
				cells[i].item = items[i];
			}
			puzzle.cells = cells;
			puzzle.shafts = new Shaft039[2];
			puzzle.buttonsTouchable = El<Touchable>("Buttons", t, 0, -300, 500f, false);
			for (int s = 0; s < 2; s++)
			{
				puzzle.shafts[s] = El<Shaft039>("Shaft" + s, t, s * 100 - 50, image: false);
				puzzle.shafts[s].rotationsStepsCount = 4;
				puzzle.shafts[s].cells = new[] { cells[s], cells[s + 1] };
				buttons[s] = El<Button039>("Button" + s, puzzle.buttonsTouchable.transform, s * 200 - 100, audio: true);
				buttons[s].shaftId = s + 1;
				buttons[s].puzzle = puzzle;
				buttons[s].buttonImage = buttons[s].GetComponent<Image>();
			}
			puzzle.shaft1baseItem = El<Item039>("Base1", t, image: false);
			puzzle.shaft2baseItem = El<Item039>("Base2", t, image: false);
			StartConditionPuzzle039 start = El<StartConditionPuzzle039>("Start", t, image: false);
			start.puzzle = puzzle;
			// The stored start sets the first shaft to 270 degrees at rotation step 1 and lists
			// item one first among the cell items, so once play begins cell zero holds item one.
			start.curRotations = new[] { new Vector3(0, 0, 270), Vector3.zero };
			start.curRotationsPos = new[] { 1, 0 };
			start.itemsPositions0 = new[] { new Vector2(50, 0), new Vector2(-50, 0) };
			start.itemsPositions1 = new[] { new Vector2(-50, 0), new Vector2(50, 0) };
			start.cellsItems = new[] { items[1], items[0], items[2] };
			start.cellsItemsRotations = new Vector3[3];
			puzzle.startCondition = start;
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			GameFixture.Play(0.1f);
			Assert.Same(items[1], cells[0].item);
			// One press of button zero (shaft id 1) returns item zero to cell zero, yet no event
			// may fire; two more presses are needed.
			Tap(buttons[0]);
			Assert.Same(items[0], cells[0].item);
			Assert.Equal(0, solved());
			Tap(buttons[0], buttons[0]);
			Assert.Equal(1, solved());
			// Once the puzzle is solved, a press on button one must leave the second shaft at
			// rotation step 0.
			Tap(buttons[1]);
			Assert.Equal(0, puzzle.shafts[1].curRotationPos);
		}
	}

	[Fact]
	public void Level40LampPairsLitWithTheDialThenCheckSolves()
	{
		Puzzle040 puzzle = null;
		Pointer040 dial = null;
		PointerButton040 press = null;
		CheckButton040 check = null;
		using (new TestRoom(t =>
		{
			puzzle = El<Puzzle040>("Puzzle", t, image: false);
			dial = El<Pointer040>("Dial", t, 0, 100, 200f);
			dial.rotateStepsCount = 4;
			puzzle.items = new Item040[4];
			for (int i = 0; i < 4; i++)
			{
				puzzle.items[i] = El<Item040>("Lamp" + i, t, i * 100 - 150, 350);
				// The lamp ids are 1, 1, 2, 2, two pairs; one true pair is enough to solve.
				puzzle.items[i].id = i / 2 + 1;
				puzzle.items[i].onSprite = Build.Sprite("LampOn");
			}
			press = El<PointerButton040>("Press", t, -100, -300, audio: true);
			press.image = press.GetComponent<Image>();
			press.puzzle = puzzle;
			check = El<CheckButton040>("Check", t, 100, -300, audio: true);
			check.puzzle = puzzle;
			puzzle.password = El<Password040>("Password040", t, image: false);
			puzzle.password.truePairsCount = 1;
			puzzle.pointer = dial;
			puzzle.pairCountText = Build.Label("Pairs", t);
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			// Two calls with true on id 2 must leave curPairsCount at 0; the two calls with false
			// follow before any lamp is pressed.
			puzzle.password.Action(2, true);
			puzzle.password.Action(2, true);
			Assert.Equal(0, puzzle.password.curPairsCount);
			puzzle.password.Action(2, false);
			puzzle.password.Action(2, false);
			// Pressing at the dial's start step lights lamp zero, but check finds no complete
			// pair.
			Tap(press, check);
			Assert.True(puzzle.items[0].isOn);
			Assert.Equal(0, solved());
			Vector2 centre = EngineHost.ScreenPoint(dial.gameObject);
			// Dragging from above the dial's centre to its right turns it a quarter, one of its
			// four steps, to step 1.
			EngineHost.Drag(centre + new Vector2(0, 80), centre + new Vector2(80, 0));
			GameFixture.Play(0.5f);
			Assert.Equal(1, dial.curStepIndex);
			// This press must make the pair-count label read "1", which meets truePairsCount, so
			// the check then solves.
			Tap(press);
			Assert.Equal("1", puzzle.pairCountText.text);
			Tap(check);
			Assert.Equal(1, solved());
		}
	}

	[Fact]
	public void Level41TilesSlidUntilEveryIndicatorShowsItsColourSolve()
	{
		Puzzle041 puzzle = null;
		var cells = new Cell041[3];
		var lamps = new Indicator041[2];
		using (new TestRoom(t =>
		{
			for (int i = 0; i < 3; i++)
				cells[i] = El<Cell041>("Cell" + i, t, i * 100 - 100);
			for (int i = 0; i < 2; i++)
			{
				Item041 tile = El<Item041>("Tile" + i, t, i * 200 - 100, image: false);
				// Tile zero, colour 1, starts in cell zero and tile one, colour 2, in cell two;
				// cell one starts empty.
				tile.colorId = i + 1;
				cells[i * 2].item = tile;
				lamps[i] = El<Indicator041>("Lamp" + i, t, i * 100 - 50, 300);
				// Each lamp watches two neighbouring cells: lamp zero cells 0 and 1, lamp one
				// cells 1 and 2, with true colours 1 and 5.
				lamps[i].cell1 = cells[i];
				lamps[i].cell2 = cells[i + 1];
				lamps[i].trueColor = i * 4 + 1;
				lamps[i].colors = new Sprite[10];
				for (int c = 0; c < 10; c++)
					lamps[i].colors[c] = Build.Sprite("Colour" + c);
			}
			cells[0].nearCells = new[] { cells[1] };
			cells[1].nearCells = new[] { cells[0], cells[2] };
			cells[2].nearCells = new[] { cells[1] };
			puzzle = El<Puzzle041>("Puzzle", t, image: false);
			puzzle.cells = cells;
			puzzle.indicators = lamps;
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			// Cell two's tile slides into cell one and back out to the start layout; then cell
			// zero's tile moves into cell one.
			Tap(cells[2], cells[1]);
			Assert.Equal(0, solved());
			Tap(cells[0]);
			Assert.Equal(1, solved());
			// After solving, lamp one must show the sprite at index 4 of its ten colours.
			Assert.Same(lamps[1].colors[4], lamps[1].image.sprite);
			// With every cell emptied, Refresh must leave lamp zero away from its true colour.
			foreach (Cell041 cell in cells)
				cell.item = null;
			lamps[0].Refresh();
			Assert.False(lamps[0].IsTrue());
		}
	}

	[Fact]
	public void Level42ObjectDroppedAboveTheTargetFallsAndActs()
	{
		Item042 item = null;
		using (new TestRoom(t =>
		{
			item = El<Item042>("Ball", t, 0, -300, audio: true);
			item.targetDropPosXMin = -50;
			item.targetDropPosXMax = 50;
			// The drop counts only if the ball is released between x -50 and 50 at y 100;
			// otherwise it falls to the floor at -300.
			item.targetDropPosY = 100;
			item.floorPosY = -300;
			item.dropDuration = 0.3f;
			item.finishTweenValues = new Vector3(0, 300, 90);
			item.finishTweenDuration = 0.3f;
		}))
		{
			Func<int> acted = Count(item.OnActionEvent);
			// A swipe up and to the right ends outside the x range, so the ball drops back to y
			// -300 and nothing acts.
			Swipe(item, 200, 500);
			Assert.Equal(-300f, item.posY);
			Assert.Equal(0, acted());
			// The opposite swipe brings it back over the target; after the drop and the finish
			// tween the ball is expected at (0, 300) with the event fired once.
			Swipe(item, -200, 500);
			GameFixture.Play(0.5f);
			Assert.Equal(1, acted());
			Assert.Equal(new Vector2(0, 300), item.pos);
		}
	}

	[Fact]
	public void Level43BarsGrownToTheirTrueStepsSolve()
	{
		Puzzle043 puzzle = null;
		var bars = new Item043[2];
		var buttons = new Button043[2];
		using (new TestRoom(t =>
		{
			for (int i = 0; i < 2; i++)
			{
				bars[i] = El<Item043>("Bar" + i, t, i * 200 - 100, 100, image: false);
				bars[i].stepsCount = 3;
				bars[i].posDelta = 50;
				// Three steps of 50 each; bar zero's true step is 2 and bar one's is 1.
				bars[i].trueStep = 2 - i;
				buttons[i] = El<Button043>("Button" + i, t, i * 200 - 100, -300);
				buttons[i].item = bars[i];
				buttons[i].image = buttons[i].GetComponent<Image>();
			}
			puzzle = El<Puzzle043>("Puzzle", t, image: false);
			puzzle.items = bars;
		}))
		{
			Func<int> solved = Count(puzzle.onTrueAction);
			// Two presses each put both bars at step 2, right for bar zero but not for bar one;
			// 180 is the 80-unit start height plus two steps of 50.
			Tap(buttons[1], buttons[1], buttons[0], buttons[0]);
			Assert.Equal(0, solved());
			Assert.Equal(180f, bars[0].rect.sizeDelta.y);
			// One more press on button one brings bar one to its true step.
			Tap(buttons[1]);
			Assert.Equal(1, solved());
		}
	}
}
