/*
 * Builds each puzzle room by hand inside a TestRoom. Its setup callback creates the elements with
 * RoomElement, wires their fields and wraps the solved event with Count, which gives a function
 * returning how many times that event fired. The body relies on the TestRoom constructor having
 * run the callback, because it uses the variables the callback assigns. The body then drives the
 * room with taps, drags and holds through the engine host, runs frames after each so animations
 * finish, and checks the count, positions and images.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static TestRoom;

/// <summary>Levels 6 to 21: each room's puzzle played with the player's moves until it fires its
/// solved event, and a wrong move that does not.</summary>
[Collection("game")]
public class PuzzlesFirstTests
{
	/// <summary>
	/// Taps the component's object, then runs frames for the given time, 0.5 s by default, so its
	/// animation completes before the next check.
	/// </summary>
	internal static void Tap(Component c, float seconds = 0.5f)
	{
		EngineHost.Tap(c.gameObject);
		GameFixture.Play(seconds);
	}

	/// <summary>
	/// Drags from one object's screen point to another's, then runs 1 s of frames.
	/// </summary>
	static void DragTo(Component from, Component to)
	{
		EngineHost.Drag(EngineHost.ScreenPoint(from.gameObject), EngineHost.ScreenPoint(to.gameObject));
		GameFixture.Play(1f);
	}

	[Fact]
	public void Level06KeyFliesBackIntoPlace()
	{
		KeyTween006 key = null;
		Func<int> done = null;
		using (new TestRoom(r =>
		{
			// The key rests at (100, 50). The tween starts it at (-200, 50), turned 90 degrees,
			// and raises it by deltaY along the way.
			key = RoomElement<KeyTween006>("Key", r, 100f, 50f);
			key.duration = 1f;
			key.fromRotation = 90f;
			key.fromPosition = new Vector2(-200f, 50f);
			key.deltaY = 80f;
			done = Count(key.onComplete);
		}))
		{
			// The event the prefab wires to PlayTween (the key used on the lock).
			key.PlayTween();
			// Halfway through the 1 s tween the key is still left of and above its rest point, and
			// onComplete has not fired.
			GameFixture.Play(0.5f);
			Assert.Equal(0, done());
			Assert.True(key.pos.x < 100f && key.pos.y > 50f);
			// After 1.5 s in total the key has landed exactly at rest with rotation 0, and
			// onComplete has fired once.
			GameFixture.Play(1f);
			Assert.Equal(1, done());
			Assert.Equal(new Vector2(100f, 50f), key.pos);
			Assert.Equal(0f, key.rotation, 2);
		}
	}

	static Item008 Weight(Transform parent, float x, int max, int trueValue)
	{
		// Every weight moves deltaY, 20, per value step, with a 0.2 s animation.
		Item008 item = RoomElement<Item008>("Weight", parent, x, 0f);
		item.weight = 16;
		item.maxValue = max;
		item.trueValue = trueValue;
		item.deltaY = 20f;
		item.deltaDuration = 0.2f;
		return item;
	}

	[Fact]
	public void Level08WeightsSinkToTheirValues()
	{
		Item008 a = null, b = null;
		Func<int> solved = null;
		using (new TestRoom(r =>
		{
			Puzzle008 puzzle = RoomElement<Puzzle008>("Puzzle008", r, 0f, 0f, 600f, 600f, false);
			a = Weight(puzzle.transform, -100f, 1, 1);
			b = Weight(puzzle.transform, 100f, 2, 1);
			puzzle.items = new[] { a, b };
			solved = Count(puzzle.onTrueAction);
		}))
		{
			// Two taps put b at value 2, 40 below its start. a at 1 is right but b is not, so
			// nothing fires.
			Tap(b);
			Tap(b);
			Tap(a);
			Assert.Equal(0, solved());
			Assert.Equal(-40f, b.posY, 2);
			// A third tap takes b past its max of 2 and leaves it at value 1, 20 below its start,
			// which matches both true values.
			Tap(b);
			Assert.Equal(1, solved());
			Assert.Equal(1, b.value);
			Assert.Equal(-20f, b.posY, 2);
		}
	}

	[Fact]
	public void Level09SwappedPiecesReachTheirCells()
	{
		Cell009 c0 = null, c1 = null;
		Item009 a = null, b = null;
		Func<int> solved = null;
		using (new TestRoom(r =>
		{
			Puzzle009 puzzle = RoomElement<Puzzle009>("Puzzle009", r, 0f, 0f, 600f, 600f, false);
			c0 = RoomElement<Cell009>("Cell0", puzzle.transform, -100f, 0f);
			c1 = RoomElement<Cell009>("Cell1", puzzle.transform, 100f, 0f);
			a = RoomElement<Item009>("A", puzzle.transform, 0f, 0f, 80f, 80f);
			b = RoomElement<Item009>("B", puzzle.transform, 0f, 0f, 80f, 80f);
			// Each cell's item slot is its own position. b starts on c0 and a on c1, the reverse
			// of the true layout.
			c0.itemPos = c0.pos;
			c1.itemPos = c1.pos;
			c0.item = b;
			c1.item = a;
			c0.trueItem = a;
			c1.trueItem = b;
			puzzle.cells = new[] { c0, c1 };
			puzzle.items = new[] { a, b };
			solved = Count(puzzle.onTrueAction);
		}))
		{
			Assert.Equal(c0.itemPos, b.pos);
			// Dropping b on a point outside any cell sends it back to c0 without firing.
			EngineHost.Drag(EngineHost.ScreenPoint(b.gameObject), new Vector2(300f, 800f));
			GameFixture.Play(1f);
			Assert.Equal(0, solved());
			Assert.Equal(c0.itemPos, b.pos);
			// Dropping b on c1 swaps it with a, which puts both on their true cells.
			DragTo(b, c1);
			Assert.Equal(1, solved());
			Assert.Equal(c1.itemPos, b.pos);
			Assert.Equal(c0.itemPos, a.pos);
		}
	}

	[Fact]
	public void Level10DialsWrapToTheCode()
	{
		Item010 d0 = null, d1 = null;
		Func<int> solved = null;
		using (new TestRoom(r =>
		{
			Puzzle010 puzzle = RoomElement<Puzzle010>("Puzzle010", r, 0f, 0f, 600f, 600f, false);
			d0 = Dial(puzzle.transform, -100f, 1);
			d1 = Dial(puzzle.transform, 100f, 0);
			puzzle.items = new[] { d0, d1 };
			solved = Count(puzzle.onTrueAction);
		}))
		{
			// d1 wants 0 and d0 wants 1. After one tap each, both show 1, so d0 is right and d1 is
			// not.
			Tap(d1);
			Tap(d0);
			Assert.Equal(0, solved());
			// Nine more taps make ten on d1, taking it from 0 round to 0 again, which completes
			// the code.
			for (int i = 0; i < 9; i++)
				Tap(d1, 0.1f);
			Assert.Equal(1, solved());
			Assert.Equal("0", d1.text.text);
		}
	}

	static Item010 Dial(Transform parent, float x, int trueNumber)
	{
		Item010 dial = RoomElement<Item010>("Dial", parent, x, 0f);
		dial.trueNumber = trueNumber;
		// Each dial shows its number in a child label that starts at 0, and it gets an
		// AudioSource.
		dial.text = Build.Label("Digit", dial.transform, "0");
		dial.sound = dial.gameObject.AddComponent<AudioSource>();
		return dial;
	}

	static void Hold(Component c, float seconds)
	{
		// Presses and holds on the component for the given time, releases, then waits 1.5 s so the
		// 1 s spin can finish.
		Vector2 point = EngineHost.ScreenPoint(c.gameObject);
		EngineHost.PointerDown(point);
		GameFixture.Play(seconds);
		EngineHost.PointerUp(point);
		GameFixture.Play(1.5f);
	}

	[Fact]
	public void Level11ChargedSpinStopsTheArrowOnTheMark()
	{
		Puzzle011 puzzle = null;
		Arrow011 arrow = null;
		Func<int> solved = null;
		using (new TestRoom(r =>
		{
			puzzle = RoomElement<Puzzle011>("Puzzle011", r, 0f, 0f, 600f, 600f, false);
			puzzle.powerMultiplier = 0.5f;
			puzzle.actionDuration = 1f;
			puzzle.button = RoomElement<Button011>("Button", puzzle.transform, 0f, -200f);
			puzzle.button.buttonImage = Build.Node("ButtonImage", puzzle.button.transform, 0f, 0f, 100f, 100f).GetComponent<RectTransform>();
			puzzle.indicator = RoomElement<Indicator011>("Indicator", puzzle.transform, 200f, 0f, 20f, 100f, false);
			puzzle.indicator.powerImage = Build.Image(Build.Node("Power", puzzle.indicator.transform, 0f, 0f, 20f, 100f), false);
			puzzle.drum = RoomElement<Drum011>("Drum", puzzle.transform, 0f, 100f, 200f, 200f, false);
			arrow = RoomElement<Arrow011>("Arrow", puzzle.drum.transform, 0f, 0f, 20f, 100f, false);
			arrow.trueRotation = 90f;
			arrow.rotationRange = 15f;
			arrow.rotationMultiplier = 0.5f;
			puzzle.drum.arrows = new[] { arrow };
			solved = Count(puzzle.onTrueAction);
		}))
		{
			// A 2 s hold leaves the arrow at 180, outside the 15-degree range around the true 90,
			// so nothing fires and the button stays touchable.
			Hold(puzzle.button, 2f);
			Assert.Equal(0, solved());
			Assert.Equal(180f, arrow.rotation, 0);
			Assert.True(puzzle.button.touchable);
			// A 1 s hold leaves it at 90, which solves the puzzle and makes the button
			// untouchable.
			Hold(puzzle.button, 1f);
			Assert.Equal(1, solved());
			Assert.Equal(90f, arrow.rotation, 0);
			Assert.False(puzzle.button.touchable);
		}
	}

	[Fact]
	public void Level12BellsRungInTheMelodysOrder()
	{
		Puzzle012 puzzle = null;
		Bell012 b1 = null, b2 = null;
		int success = 0, error = 0;
		using (new TestRoom(r =>
		{
			puzzle = RoomElement<Puzzle012>("Puzzle012", r, 0f, 0f, 600f, 600f, false);
			puzzle.passwordListener = RoomElement<PasswordListener>("Password", puzzle.transform, 0f, 0f, 0f, 0f, false);
			// The listener compares the rung bell ids with 21, that is, bell 2 and then bell 1.
			puzzle.passwordListener.password = "21";
			puzzle.passwordListener.onSuccess.AddPersistentListener(e => success++);
			puzzle.passwordListener.onError.AddPersistentListener(e => error++);
			puzzle.rope = RoomElement<Element>("Rope", puzzle.transform, 250f, 0f, 40f, 200f);
			puzzle.bellsTouchable = RoomElement<Touchable>("Bells", puzzle.transform, 0f, 0f, 400f, 200f, false);
			b1 = Bell(puzzle.bellsTouchable.transform, -100f, "1");
			b2 = Bell(puzzle.bellsTouchable.transform, 100f, "2");
			puzzle.bells = new[] { b1, b2 };
		}))
		{
			// The rope's action, as the prefab wires it: the melody plays and taps wait for its end.
			puzzle.PlayBellsSequence();
			// This tap lands while the melody plays and must be ignored. If it counted, the later
			// tap on bell 1 would complete 21 and success would already be 1.
			Tap(b2, 0.1f);
			GameFixture.Play(1f);
			// Ringing 1 then 2 is the wrong order and raises one error.
			Tap(b1);
			Tap(b2);
			Assert.Equal(0, success);
			Assert.Equal(1, error);
			// Ringing 2 then 1 matches and raises success.
			Tap(b2);
			Tap(b1);
			Assert.Equal(1, success);
			Assert.Equal(1, error);
		}
	}

	static Bell012 Bell(Transform parent, float x, string id)
	{
		GameObject go = Build.Node("Bell" + id, parent, x, 0f, 100f, 100f);
		Build.Image(go);
		go.AddComponent<AudioSource>();
		Bell012 bell = Build.Element<Bell012>(go);
		bell.id = id;
		bell.rotation = 10f;
		// Each bell is given an image, an AudioSource and a child stick element.
		bell.stick = RoomElement<Element>("Stick", go.transform, 0f, -40f, 10f, 40f, false);
		return bell;
	}

	[Fact]
	public void Level14LightsMatchThePatternAndLock()
	{
		Puzzle014 puzzle = null;
		Cell014 c0 = null, c1 = null;
		Func<int> solved = null;
		using (new TestRoom(r =>
		{
			puzzle = RoomElement<Puzzle014>("Puzzle014", r, 0f, 0f, 600f, 600f, false);
			puzzle.cellsTouchable = RoomElement<Touchable>("Cells", puzzle.transform, 0f, 0f, 400f, 200f, false);
			c0 = RoomElement<Cell014>("Cell0", puzzle.cellsTouchable.transform, -100f, 0f);
			c1 = RoomElement<Cell014>("Cell1", puzzle.cellsTouchable.transform, 100f, 0f);
			// c0 should be lit and c1 dark, but c1 starts lit, which its full alpha shows.
			c0.trueValue = true;
			c1.value = true;
			puzzle.cells = new[] { c0, c1 };
			puzzle.tip1 = RoomElement<Element>("Tip1", puzzle.transform, 0f, 200f, 50f, 50f, false);
			puzzle.tip2 = RoomElement<Element>("Tip2", puzzle.transform, 0f, -200f, 50f, 50f, false);
			solved = Count(puzzle.onTrueAction);
		}))
		{
			Assert.Equal(1f, c1.image.color.a);
			// Two taps on c1 return it to lit. Lighting c0 still leaves c1 wrong, so nothing
			// fires.
			Tap(c1);
			Tap(c1);
			Tap(c0);
			Assert.Equal(0, solved());
			// Darkening c1 matches the pattern and fires once.
			Tap(c1);
			Assert.Equal(1, solved());
			Assert.Equal(0f, c1.image.color.a);
			// Once solved, a tap leaves c0 lit, and both tips are scaled to 0 in height.
			Tap(c0, 1.5f);
			Assert.True(c0.value);
			Assert.Equal(0f, puzzle.tip1.rect.localScale.y, 3);
			Assert.Equal(0f, puzzle.tip2.rect.localScale.y, 3);
		}
	}

	static Cell015 Pipe(Transform parent, float x, int rotation, int side, Sprite on, Sprite off)
	{
		Cell015 cell = RoomElement<Cell015>("Pipe", parent, x, 0f);
		cell.item = RoomElement<Element>("PipeItem", cell.transform, 0f, 0f, 80f, 80f);
		// Neighbours and openings are indexed by side 0 to 3. Only the given side is open, and
		// itemRotation sets the starting turn.
		cell.nearCells = new Cell015[4];
		cell.directions = new bool[4];
		cell.directions[side] = true;
		cell.itemRotation = rotation;
		cell.onSprite = on;
		cell.offSprite = off;
		return cell;
	}

	[Fact]
	public void Level15TurnedPipeLetsWaterReachTheFinish()
	{
		Cell015 start = null, finish = null;
		Sprite on = Build.Sprite("water"), off = Build.Sprite("dry");
		Func<int> solved = null;
		using (new TestRoom(r =>
		{
			Puzzle015 puzzle = RoomElement<Puzzle015>("Puzzle015", r, 0f, 0f, 600f, 600f, false);
			start = Pipe(puzzle.transform, -50f, 0, 1, on, off);
			finish = Pipe(puzzle.transform, 50f, 2, 3, on, off);
			// The start's side 1 faces the finish's side 3, which links the two cells in both
			// directions.
			start.nearCells[1] = finish;
			finish.nearCells[3] = start;
			puzzle.startCell = start;
			puzzle.cells = new[] { start, finish };
			puzzle.finishCells = new[] { finish };
			solved = Count(puzzle.onTrueAction);
		}))
		{
			// The start cell has water from the beginning, so its image shows the wet sprite.
			Assert.Same(on, start.item.image.sprite);
			// One turn takes the finish from rotation 2 to 3; it is still unaligned and dry.
			Tap(finish);
			Assert.Equal(0, solved());
			Assert.Same(off, finish.item.image.sprite);
			// A second turn wraps it to 0 and lines it up with the start, so the finish turns wet
			// and the puzzle fires.
			Tap(finish);
			Assert.Equal(1, solved());
			Assert.Same(on, finish.item.image.sprite);
			Assert.Equal(0f, finish.item.rotation, 1);
		}
	}

	[Fact]
	public void Level17TowerMovedOntoAnotherColumn()
	{
		Puzzle017 puzzle = null;
		Cell017[] c = new Cell017[3];
		Func<int> solved = null;
		using (new TestRoom(r =>
		{
			puzzle = RoomElement<Puzzle017>("Puzzle017", r, 0f, 0f, 600f, 600f, false);
			puzzle.itemsCount = 2;
			for (int i = 0; i < 3; i++)
			{
				c[i] = RoomElement<Cell017>("Column" + i, puzzle.transform, -150f + 150f * i, 0f, 100f, 200f);
				// Pieces on a column sit posDelta, 20, apart, and every column starts empty.
				c[i].posDelta = 20f;
				c[i].startItems = new Item017[0];
			}
			Item017 i1 = RoomElement<Item017>("Piece1", puzzle.transform, 0f, 0f, 90f, 20f, false);
			Item017 i2 = RoomElement<Item017>("Piece2", puzzle.transform, 0f, 0f, 60f, 20f, false);
			i1.id = 1;
			i2.id = 2;
			// Column 0 then holds piece 1 under the narrower piece 2.
			c[0].startItems = new[] { i1, i2 };
			puzzle.cells = c;
			solved = Count(puzzle.onTrueAction);
			// The completion animation is hooked to the solved event so that the final puzzle
			// position can be checked.
			puzzle.onTrueAction.AddPersistentListener(puzzle.PlayCompleteAnimation);
		}))
		{
			// Lets the columns place their start items before the first drag.
			GameFixture.Play(0.5f);
			// The first drag moves the top piece, 2, to column 1. The second would put the wider
			// piece 1 on top of it and is refused, so piece 1 stays on column 0.
			DragTo(c[0], c[1]);
			DragTo(c[0], c[1]);
			Assert.Equal(0, solved());
			Assert.Equal(2, c[1].LastItemId());
			Assert.Equal(1, c[0].LastItemId());
			// Piece 1 goes to the empty column 2 and piece 2 onto it, rebuilding the tower on a
			// new column.
			DragTo(c[0], c[2]);
			DragTo(c[1], c[2]);
			Assert.Equal(1, solved());
			Assert.Equal(2, c[2].LastItemId());
			// The completion animation moves the puzzle to posX -380.
			Assert.Equal(-380f, puzzle.posX, 1);
		}
	}

	[Fact]
	public void Level18GearsRevealedAndPlacedTurn()
	{
		Cell018 cell = null;
		SceneItem018 s1 = null, s2 = null;
		Item018 g1 = null, g2 = null;
		Func<int> solved = null;
		using (new TestRoom(r =>
		{
			Puzzle018 puzzle = RoomElement<Puzzle018>("Puzzle018", r, 0f, 0f, 600f, 600f, false);
			cell = RoomElement<Cell018>("Cell", puzzle.transform, 0f, 200f);
			// Only gear 2 fits this cell, and a fitted gear turns in direction -1.
			cell.requiredItemId = 2;
			cell.rotateDirection = -1;
			puzzle.cells = new[] { cell };
			g1 = Gear(puzzle.transform, -100f, 1);
			g2 = Gear(puzzle.transform, 100f, 2);
			s1 = Found(puzzle.transform, -100f, g1);
			s2 = Found(puzzle.transform, 100f, g2);
			solved = Count(puzzle.onTrueAction);
		}))
		{
			// Before its found item is tapped, gear 1 cannot be dropped on the cell and returns to
			// its start.
			DragTo(g1, cell);
			Assert.Equal(new Vector2(-100f, 0f), g1.pos);
			// Tapping both found items reveals the gears; the 1.5 s wait lets the reveal reach
			// full alpha.
			Tap(s1);
			Tap(s2, 1.5f);
			Assert.Equal(1f, g1.image.color.a);
			// Gear 1 can now sit on the cell, but its id is not 2, so nothing fires. Tapping the
			// cell sends it back to its start.
			DragTo(g1, cell);
			Assert.Equal(0, solved());
			Assert.Equal(cell.worldPos, g1.worldPos);
			Tap(cell);
			Assert.Equal(new Vector2(-100f, 0f), g1.pos);
			// Gear 2 fits, which solves the puzzle and turns the gear.
			DragTo(g2, cell);
			Assert.Equal(1, solved());
			Assert.NotEqual(0f, g2.rotation);
		}
	}

	static Item018 Gear(Transform parent, float x, int id)
	{
		GameObject go = Build.Node("Gear" + id, parent, x, 0f, 80f, 80f);
		Build.Image(go);
		// A DragObject is added so the gear can be dragged.
		go.AddComponent<DragObject>();
		Item018 gear = Build.Element<Item018>(go);
		gear.id = id;
		gear.rotationMultiplier = 5f;
		return gear;
	}

	static SceneItem018 Found(Transform parent, float x, Element gear)
	{
		GameObject go = Build.Node("Found" + gear.name, parent, x, -200f, 80f, 80f);
		Build.Image(go);
		go.AddComponent<AudioSource>();
		SceneItem018 item = Build.Element<SceneItem018>(go);
		// refItem links the found item to the gear it reveals.
		item.refItem = gear;
		return item;
	}

	[Fact]
	public void Level19And30ChainCrawlsOntoTheSolutionCells()
	{
		Cell019_030[] c = new Cell019_030[4];
		Item019_030 head = null, tail = null;
		Func<int> solved = null;
		using (new TestRoom(r =>
		{
			Puzzle019_030 puzzle = RoomElement<Puzzle019_030>("Puzzle019", r, 0f, 0f, 600f, 600f, false);
			puzzle.minActionDistance = 50f;
			puzzle.maxActionDistance = 150f;
			GridTouchController019_030 grid = RoomElement<GridTouchController019_030>("Grid", puzzle.transform, 0f, 0f, 400f, 100f);
			grid.puzzleController = puzzle;
			grid.cellsParentRect = Build.Node("Cells", puzzle.transform, 0f, 0f, 400f, 100f).GetComponent<RectTransform>();
			puzzle.gridTouchController = grid;
			for (int i = 0; i < 4; i++)
			{
				c[i] = RoomElement<Cell019_030>("Cell" + i, grid.cellsParentRect, -150f + 100f * i, 0f, 100f, 100f, false);
				// Cells 2 and 3 are the targets. Each cell lists its left and right neighbours,
				// with null at the ends.
				c[i].solutionCell = i >= 2;
			}
			for (int i = 0; i < 4; i++)
				c[i].nearCells = new[] { i > 0 ? c[i - 1] : null, i < 3 ? c[i + 1] : null };
			tail = RoomElement<Item019_030>("Tail", grid.cellsParentRect, -150f, 0f, 90f, 90f, false);
			head = RoomElement<Item019_030>("Head", grid.cellsParentRect, -50f, 0f, 90f, 90f, false);
			// The chained assignment sets isFirst on both items and isHead on the head.
			tail.isFirst = head.isFirst = head.isHead = true;
			head.prevItem = tail;
			tail.nextItem = head;
			tail.cell = c[0];
			head.cell = c[1];
			c[0].item = tail;
			c[1].item = head;
			puzzle.cells = c;
			puzzle.headItems = new[] { head };
			puzzle.solutionsItems = new[] { head, tail };
			solved = Count(puzzle.onTrueAction);
		}))
		{
			// Neither dragging the head onto the tail's cell nor dragging the tail moves the
			// chain; the head stays on c[1].
			DragTo(head, tail);
			DragTo(tail, c[2]);
			Assert.Same(c[1], head.cell);
			// Moving the head to c[2] shifts the tail into c[1] at once, before any frames run.
			// The target cells are not both filled yet, so nothing fires.
			EngineHost.Drag(EngineHost.ScreenPoint(head.gameObject), EngineHost.ScreenPoint(c[2].gameObject));
			Assert.Equal(0, solved());
			Assert.Same(c[1], tail.cell);
			// This drag starts from c[2], where the head now is, and moves the head to c[3]. The
			// tail follows into c[2], both targets are filled, and c[1] is left empty.
			EngineHost.Drag(EngineHost.ScreenPoint(c[2].gameObject), EngineHost.ScreenPoint(c[3].gameObject));
			GameFixture.Play(0.5f);
			Assert.Equal(1, solved());
			Assert.Equal(c[3].pos, head.pos);
			Assert.Equal(c[2].pos, tail.pos);
			Assert.Null(c[1].item);
		}
	}

	[Fact]
	public void Level20ButtonTurnsTheItemsRoundItsCells()
	{
		Cell020[] c = new Cell020[4];
		Item020[] items = new Item020[4];
		Button020 button = null;
		Func<int> solved = null;
		using (new TestRoom(r =>
		{
			Puzzle020 puzzle = RoomElement<Puzzle020>("Puzzle020", r, 0f, 0f, 600f, 600f, false);
			for (int i = 0; i < 4; i++)
			{
				// The cells form a 2 by 2 grid: index i sits at column i % 2 and row i / 2, with
				// cells 100 apart.
				c[i] = RoomElement<Cell020>("Cell" + i, puzzle.transform, i % 2 * 100f, i / 2 * 100f, 100f, 100f, false);
				items[i] = RoomElement<Item020>("Item" + i, puzzle.transform, 0f, 0f, 80f, 80f, false);
			}
			for (int i = 0; i < 4; i++)
			{
				// Each cell starts with the item two places on and wants its own; c[0] starts with
				// items[2] and wants items[0].
				c[i].startItem = items[(i + 2) % 4];
				c[i].trueItem = items[i];
			}
			GameObject go = Build.Node("Button", puzzle.transform, 0f, -200f, 80f, 80f);
			Build.Image(go);
			go.AddComponent<AudioSource>();
			button = Build.Element<Button020>(go);
			button.cells = c;
			puzzle.cells = c;
			puzzle.items = items;
			puzzle.buttons = new[] { button };
			solved = Count(puzzle.onTrueAction);
		}))
		{
			// One press takes c[0] from items[2] to items[1]. A second press brings it to
			// items[0], and every item reaches its true cell.
			Tap(button);
			Assert.Equal(0, solved());
			Assert.Same(items[1], c[0].item);
			Tap(button);
			Assert.Equal(1, solved());
			for (int i = 0; i < 4; i++)
				Assert.Equal(c[i].pos, items[i].pos);
		}
	}

	[Fact]
	public void Level21PathFollowedFromTheLitCell()
	{
		Cell021[] c = new Cell021[4];
		Func<int> solved = null;
		using (new TestRoom(r =>
		{
			Puzzle021 puzzle = RoomElement<Puzzle021>("Puzzle021", r, 0f, 0f, 600f, 600f, false);
			for (int i = 0; i < 4; i++)
			{
				c[i] = RoomElement<Cell021>("Cell" + i, puzzle.transform, -150f + 100f * i, 0f);
				// Cells start invisible. Every cell steps one place in direction 2, the start is
				// c[0] and the finish is c[2].
				c[i].image.color = new Color(1f, 1f, 1f, 0f);
				c[i].id = i;
				c[i].direction = 2;
				c[i].steps = 1;
			}
			puzzle.startCell = c[0];
			puzzle.finishCell = c[2];
			puzzle.cells = c;
			solved = Count(puzzle.onTrueAction);
		}))
		{
			// After 1 s the start cell is lit.
			GameFixture.Play(1f);
			Assert.True(c[0].IsTrue());
			Assert.Equal(1f, c[0].image.color.a);
			// c[3] is off the path from c[1], so this tap turns c[1] dark again.
			Tap(c[1]);
			Tap(c[3]);
			Assert.False(c[1].IsTrue());
			Assert.Equal(0f, c[1].image.color.a);
			// With c[1] dark, c[2] cannot be reached and nothing fires.
			Tap(c[2]);
			Assert.Equal(0, solved());
			// Lighting c[1] and then c[2] reaches the finish, which ends lit at full scale while
			// c[1] is dark.
			Tap(c[1]);
			Tap(c[2]);
			Assert.Equal(1, solved());
			Assert.Equal(1f, c[2].image.color.a);
			Assert.Equal(Vector3.one, c[2].transform.localScale);
			Assert.Equal(0f, c[1].image.color.a);
		}
	}
}
