/*
 * Drives the level-building components the way a player would, using EngineHost pointer, drag and
 * key input on objects that a TestRoom setup callback builds. Each test then steps time with
 * GameFixture.Play and checks events, inventory slots, tween results and which SFXManager sources
 * play. The static helpers here are shared with other tests through using static. Node and Make
 * build image-backed UI objects, Tap clicks and then waits, and Near compares vectors within 0.01.
 * Slot and Sfx reach the GUI's inventory slots and the manager's audio sources. Inventory tests
 * run inside InGame so the game scene is present.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static TestRoom;
using static GameFixture;
using R = Condition.Requirement;

/// <summary>The components every level is built from, as a level prefab holds them, driven by the
/// player's taps and drags.</summary>
[Collection("game")]
public class ComponentTests
{
	/// <summary>A UI object with an image in the room.</summary>
	internal static GameObject Node(Transform parent, string name, float x, float y, float size = 100f)
	{
		// Gives the node an Image so it can be drawn and hit by taps; the same size is used for
		// width and height.
		GameObject go = Build.Node(name, parent, x, y, size, size);
		Build.Image(go);
		return go;
	}

	/// <summary>An Element of type T on a new UI object with an image.</summary>
	internal static T Make<T>(Transform parent, string name, float x, float y, float size = 100f) where T : Element
	{
		// Same square sizing as Node, but the object also carries the Element T, which is returned
		// for the test to configure.
		return TestRoom.RoomElement<T>(name, parent, x, y, size, size);
	}

	internal static void Tap(Component c, float seconds = 0.2f)
	{
		// Taps the object's centre, then advances the game by the given seconds (0.2 s by default)
		// so handlers, sounds and short tweens can run.
		EngineHost.Tap(c.gameObject);
		GameFixture.Play(seconds);
	}

	internal static void Near(Vector3 expected, Vector3 actual)
	{
		// Passes when the two vectors are less than 0.01 apart, which is the tolerance used for
		// tweened positions and scales.
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
	}

	internal static InventorySlot Slot(int i)
	{
		// Slots come from the game GUI's inventory controller, so this helper is used while the
		// game scene is up, as under InGame.
		return GameFixture.Gui.gameScene.guiPanel.inventoryController.slots[i];
	}

	internal static AudioSource Sfx(string source)
	{
		// Reads an AudioSource field of SFXManager by its field name, such as guiClickAudio.
		return Build.Field<AudioSource>(SFXManager.Inst, source);
	}

	[Fact]
	public void TappingAnEntityFiresOnTouchOnPressOrOnClickUnlessItsTouchIsOff()
	{
		Entity press = null, click = null;
		using (new TestRoom(room =>
		{
			press = Make<Entity>(room, "Press", -150f, 200f);
			click = Make<Entity>(room, "Click", 150f, 200f);
			// onClick moves the click entity's touch from pointer down to pointer up.
			click.onClick = true;
		}))
		{
			int clicks = 0;
			// A plain listener counter for click, read through clicked below.
			click.onTouch.AddListener(() => clicks++);
			Func<int> pressed = Count(press.onTouch), clicked = () => clicks;
			// Press fires on pointer down, before any release.
			EngineHost.PointerDown(EngineHost.ScreenPoint(press.gameObject));
			Assert.Equal(1, pressed());
			EngineHost.PointerUp(EngineHost.ScreenPoint(press.gameObject));
			// Click does not fire on down, only on the matching up.
			EngineHost.PointerDown(EngineHost.ScreenPoint(click.gameObject));
			Assert.Equal(0, clicked());
			EngineHost.PointerUp(EngineHost.ScreenPoint(click.gameObject));
			Assert.Equal(1, clicked());

			// Either way of turning touch off stops further onTouch calls, so both counts stay at
			// 1.
			press.DisableTouchEvents();
			click.DisableTouch();
			Tap(press);
			Tap(click);
			Assert.Equal(1, pressed());
			Assert.Equal(1, clicked());
		}
	}

	[Fact]
	public void PickingAnItemUpFliesItToTheFirstFreeSlotAndHidesIt()
	{
		InGame(() =>
		{
			InventoryItem key = null;
			using (new TestRoom(room => key = Make<InventoryItem>(room, "TestKey", -150f, 100f)))
			{
				Func<int> picked = Count(key.onPickup);
				// Lets the room run 1.1 s before the tap.
				GameFixture.Play(1.1f);
				// 0.3 s after the tap, the key is hidden and held in slot 0, while its slot
				// container is still away from its resting spot, flying in.
				Tap(key, 0.3f);
				Assert.False(key.gameObject.activeSelf);
				Assert.Equal(1, picked());
				Assert.True(Sfx("inventoryPickupAudio").isPlaying);
				Assert.Same(key, Slot(0).Item);
				Assert.NotEqual(0f, Slot(0).slotContainerTransform.anchoredPosition.magnitude);
				// One more second ends the flight: the container is back at zero offset, showing
				// the item's sprite at full scale.
				GameFixture.Play(1f);
				Near(Vector2.zero, Slot(0).slotContainerTransform.anchoredPosition);
				Assert.Same(key.image.sprite, Slot(0).slotItemImage.sprite);
				Near(Vector3.one, Slot(0).slotItemTransform.localScale);
			}
		});
	}

	[Fact]
	public void TappingASlotSelectsItsItemAndOnlyOneSlotIsActive()
	{
		InGame(() =>
		{
			InventoryItem a = null, b = null;
			using (new TestRoom(room =>
			{
				a = Make<InventoryItem>(room, "ItemA", -150f, 100f);
				b = Make<InventoryItem>(room, "ItemB", 150f, 100f);
			}))
			{
				Func<int> on = Count(a.onInventorySlotActivate), off = Count(a.onInventorySlotDeactivate), clicked = Count(a.onInventorySlotClick);
				Tap(a);
				// a goes to slot 0 and b to slot 1; the 1.5 s wait lets both arrive.
				Tap(b, 1.5f);
				Tap(Slot(0));
				Assert.Same(a, InventoryManager.Inst.ActiveItem);
				// The active slot's light is white, and an inactive slot's light is clear.
				Assert.Equal(Color.white, Slot(0).slotLight.color);
				Tap(Slot(1));
				Assert.Same(b, InventoryManager.Inst.ActiveItem);
				Assert.False(Slot(0).IsActive);
				Assert.Equal(Color.clear, Slot(0).slotLight.color);
				// Tapping the active slot again deselects it, leaving no active item.
				Tap(Slot(1));
				Assert.Null(InventoryManager.Inst.ActiveItem);
				// a's slot was tapped once, so a was activated once, then deactivated once when
				// slot 1 took over.
				Assert.Equal(new[] { 1, 1, 1 }, new[] { on(), off(), clicked() });
			}
		});
	}

	[Fact]
	public void DraggingAnItemOutOfItsSlotCarriesItAndItGoesBack()
	{
		InGame(() =>
		{
			InventoryItem a = null;
			using (new TestRoom(room => a = Make<InventoryItem>(room, "ItemA", -150f, 100f)))
			{
				Tap(a, 1.5f);
				// Drags from slot 0 to a point away from every room object.
				Vector2 from = EngineHost.ScreenPoint(Slot(0).gameObject), to = new Vector2(150f, 650f);
				EngineHost.PointerDown(from);
				EngineHost.PointerMove(from + new Vector2(0f, 50f));
				EngineHost.PointerMove(to);
				GameFixture.Play(0.1f);
				// During the drag the slot container follows the pointer, and the slot stays
				// active.
				Near(to, Slot(0).slotContainerTransform.position);
				Assert.True(Slot(0).IsActive);
				// Releasing over nothing sends the container back to zero offset with the item
				// still held.
				EngineHost.PointerUp(to);
				Near(Vector2.zero, Slot(0).slotContainerTransform.anchoredPosition);
				Assert.Same(a, Slot(0).Item);
			}
		});
	}

	[Fact]
	public void HoldingAllPartsOfAnItemCombinesThemIntoIt()
	{
		InGame(() =>
		{
			InventoryItem a = null, b = null, whole = null;
			using (new TestRoom(room =>
			{
				a = Make<InventoryItem>(room, "PartA", -150f, 100f);
				b = Make<InventoryItem>(room, "PartB", 0f, 100f);
				whole = Make<InventoryItem>(room, "Whole", 150f, 100f);
				// The whole item is marked combined and lists both parts; each part's pickup calls
				// OnPickupSubItem.
				whole.combinedItem = true;
				CheckCombinedInventoryItem combine = whole.gameObject.AddComponent<CheckCombinedInventoryItem>();
				Build.Adapt(whole.gameObject);
				combine.subItems = new[] { a, b };
				a.onPickup.AddPersistentListener(combine.OnPickupSubItem);
				b.onPickup.AddPersistentListener(combine.OnPickupSubItem);
				// Hidden until the parts are combined.
				whole.gameObject.SetActive(false);
			}))
			{
				Tap(a, 1.5f);
				Assert.Same(a, Slot(0).Item);
				Tap(b, 1.5f);
				// Once both parts are held, they are replaced by the whole in slot 0. Slot 1 stays
				// free, the slot shows one item, and the whole sits where the last part was.
				Assert.Same(whole, Slot(0).Item);
				Assert.True(Slot(1).IsFree);
				Assert.Equal(1, Slot(0).slotItemTransform.childCount);
				Near(b.pos, whole.pos);
			}
		});
	}

	[Fact]
	public void UsingTheWantedItemOnAListenerSpendsItAndFiresBothActions()
	{
		InGame(() =>
		{
			InventoryItem key = null, other = null;
			EntityListener door = null, box = null;
			using (new TestRoom(room =>
			{
				key = Make<InventoryItem>(room, "UseKey", -150f, 100f);
				other = Make<InventoryItem>(room, "Other", 0f, 100f);
				door = Make<EntityListener>(room, "Lock", 150f, 100f);
				door.targetEntity = key;
				box = Make<EntityListener>(room, "Box", 150f, -100f);
				// The box accepts any entity in its array, here only other.
				box.targetEntityArray.Add(other);
			}))
			{
				Func<int> opened = Count(door.onAction), used = Count(key.onAction), filled = Count(box.onAction);
				Tap(key);
				Tap(other, 1.5f);
				// With other active, tapping the door does nothing and other stays held.
				Tap(Slot(1));
				Tap(door);
				Assert.Equal(0, opened());
				Assert.Same(other, Slot(1).Item);

				// Selecting the key and tapping the door fires both the door's and the key's
				// onAction and frees slot 0. other stays in slot 1, since slots do not shift.
				Tap(Slot(0), 1.1f);
				Tap(door);
				Assert.Equal(1, opened());
				Assert.Equal(1, used());
				Assert.True(Slot(0).IsFree);
				Assert.True(Sfx("buttonClick2Audio").isPlaying);

				// Dragging other onto the box fires the box and frees slot 1.
				EngineHost.Drag(EngineHost.ScreenPoint(Slot(1).gameObject), EngineHost.ScreenPoint(box.gameObject));
				Assert.Equal(1, filled());
				Assert.True(Slot(1).IsFree);
			}
		});
	}

	[Fact]
	public void MultipleEntityListenerFiresEachEntitysActionAndOneAfterTheLast()
	{
		InGame(() =>
		{
			InventoryItem a = null, b = null;
			MultipleEntityListener shelf = null;
			using (new TestRoom(room =>
			{
				a = Make<InventoryItem>(room, "ItemA", -150f, 100f);
				b = Make<InventoryItem>(room, "ItemB", 0f, 100f);
				shelf = Make<MultipleEntityListener>(room, "Shelf", 150f, 100f);
				shelf.targetEntityArray = new List<Entity> { a, b };
				shelf.actions = new[] { new UnityEvent(), new UnityEvent() };
				// Items stay in the inventory after use, so the same item can be used again.
				shelf.removeInventoryItem = false;
			}))
			{
				Func<int> first = Count(shelf.actions[0]), second = Count(shelf.actions[1]), last = Count(shelf.AfterLastAction);
				Tap(a);
				Tap(b, 1.5f);
				// With b active, two shelf taps fire actions[1] twice, and AfterLastAction waits
				// because a has not been used yet.
				Tap(Slot(1));
				Tap(shelf);
				Tap(shelf);
				Assert.Equal(new[] { 0, 2, 0 }, new[] { first(), second(), last() });
				// Using a fires actions[0] and, now that both entities have been used,
				// AfterLastAction once; the shelf then stops taking raycasts.
				Tap(Slot(0));
				Tap(shelf);
				Assert.Equal(new[] { 1, 2, 1 }, new[] { first(), second(), last() });
				Assert.False(shelf.image.raycastTarget);
			}
		});
	}

	[Fact]
	public void TapsCountedInAValueMeetTheConditionOnTheSecondTap()
	{
		Entity dial = null;
		Condition check = null;
		using (new TestRoom(room =>
		{
			dial = Make<Entity>(room, "Dial", 0f, 100f);
			Value value = dial.gameObject.AddComponent<Value>();
			check = Build.Node("Check", room).AddComponent<Condition>();
			// The requirement compares the Value's Int with 2; its condition is left at the
			// field's default.
			check.requirements.Add(new R { type = R.Type.ValueInt, target = value, intValue = 2 });
			// NextInt is registered before CheckCondition, so each tap checks the already
			// incremented count: the first tap fails and the second meets 2.
			dial.onTouch.AddPersistentListener(value.NextInt);
			dial.onTouch.AddPersistentListener(check.CheckCondition);
		}))
		{
			Func<int> yes = Count(check.onTrueAction), no = Count(check.onFalseAction);
			Tap(dial);
			Assert.Equal(new[] { 0, 1 }, new[] { yes(), no() });
			Tap(dial);
			Assert.Equal(new[] { 1, 1 }, new[] { yes(), no() });
		}
	}

	[Fact]
	public void ConditionUpdateListenerChecksEveryFrame()
	{
		Entity lid = null;
		ConditionChecker all = null;
		using (new TestRoom(room =>
		{
			lid = Make<Entity>(room, "Lid", 0f, 100f);
			lid.onTouch.AddPersistentListener(lid.DisableObject);
			Condition gone = Build.Node("LidGone", room).AddComponent<Condition>();
			// True once the lid object is inactive.
			gone.requirements.Add(new R { type = R.Type.ObjectActive, target = lid.transform, condition = R.Condition.False });
			all = Build.Node("All", room).AddComponent<ConditionChecker>();
			// The checker joins that condition with a PuzzleCap, and the update listener on Watch
			// checks it every frame.
			all.conditions = new List<ConditionBase> { gone, Build.Node("Cap", room).AddComponent<PuzzleCap>() };
			Build.Node("Watch", room).AddComponent<ConditionUpdateListener>().condition = all;
		}))
		{
			Func<int> fired = Count(all.onTrueAction);
			GameFixture.Play(0.2f);
			// While the lid is active, nothing fires.
			Assert.Equal(0, fired());
			Tap(lid, 0.1f);
			// After the lid is disabled the checker is true on every frame, so it fires once for
			// each frame stepped in the 0.1 s wait, three times here.
			Assert.Equal(3, fired());
		}
	}

	[Fact]
	public void ValueStepsAndSendsItsRectsEvents()
	{
		Entity next = null, prev = null, pick = null, act = null;
		Value value = null;
		Events target = null;
		using (new TestRoom(room =>
		{
			value = Build.Node("Value", room).AddComponent<Value>();
			next = Make<Entity>(room, "Next", -200f, 100f);
			next.onTouch.AddPersistentListener(value.NextInt);
			// Each tap of next also sets Bool true, through the listener's argument.
			next.onTouch.AddPersistentListener(value.SetBool, true);
			prev = Make<Entity>(room, "Prev", -50f, 100f);
			prev.onTouch.AddPersistentListener(value.PrevInt);
			target = Node(room, "Target", 100f, 100f).AddComponent<Events>();
			pick = Make<Entity>(room, "Pick", 100f, -100f);
			pick.onTouch.AddPersistentListener(value.SetTransform, (RectTransform)target.transform);
			act = Make<Entity>(room, "Act", -100f, -100f);
			act.onTouch.AddPersistentListener(value.TransformEventsOnAction);
		}))
		{
			Func<int> fired = Count(target.events);
			// Two steps up and one step down leave Int at 1.
			Tap(next);
			Tap(next);
			Tap(prev);
			Assert.Equal(1, value.Int);
			Assert.True(value.Bool);
			// Before pick sets a transform, TransformEventsOnAction has no target and fires
			// nothing.
			Tap(act);
			Assert.Equal(0, fired());
			// pick stores target's RectTransform in the Value, so act then fires target's events.
			Tap(pick);
			Tap(act);
			Assert.Equal(1, fired());
		}
	}

	[Fact]
	public void ChangeSpriteCyclesItsSpritesWithTheirOffsets()
	{
		Entity tap = null;
		ChangeSprite change = null;
		Sprite first = Build.Sprite("First"), second = Build.Sprite("Second", 50f, 60f);
		using (new TestRoom(room =>
		{
			tap = Make<Entity>(room, "Switch", 0f, 100f);
			tap.image.sprite = first;
			change = tap.gameObject.AddComponent<ChangeSprite>();
			// Entry 1 brings a 50 by 60 sprite with a 10-unit x offset; entry 2 has no sprite.
			change.sprites = new List<ChangeSprite.Entry>
			{
				new ChangeSprite.Entry { sprite = first },
				new ChangeSprite.Entry { sprite = second, offset = new Vector2(10f, 0f) },
				new ChangeSprite.Entry()
			};
			tap.onTouch.AddPersistentListener(change.Next);
		}))
		{
			// The first Next moves to entry 1: the image takes the second sprite and its size, and
			// pos moves from (0, 100) to (10, 100).
			Tap(tap);
			Assert.Same(second, tap.image.sprite);
			Near(new Vector2(10f, 100f), tap.pos);
			Near(new Vector2(50f, 60f), tap.rect.sizeDelta);
			// The empty entry makes the image clear instead of leaving a sprite on it.
			Tap(tap);
			Assert.Equal(Color.clear, tap.image.color);
			Assert.Equal(2, change.SpriteIndex);
			// Next wraps from 2 back to 0, restoring the first sprite, white colour and unshifted
			// position; Prev from 0 wraps back to 2.
			Tap(tap);
			Assert.Same(first, tap.image.sprite);
			Assert.Equal(Color.white, tap.image.color);
			Near(new Vector2(0f, 100f), tap.pos);
			change.Prev();
			Assert.Equal(2, change.SpriteIndex);
		}
	}

	[Fact]
	public void EventsFireDelayedOrByIdAndEventsArrayFiresAll()
	{
		Entity tap = null;
		Events delayed = null, a = null, b = null;
		EventsArray array = null;
		using (new TestRoom(room =>
		{
			tap = Make<Entity>(room, "Tap", 0f, 100f);
			GameObject holder = Build.Node("Events", room);
			delayed = holder.AddComponent<Events>();
			// delayed fires its events 0.5 s after Action, and a routes ids to a and b.
			delayed.actionDelay = 0.5f;
			a = holder.AddComponent<Events>();
			a.id = "a";
			b = holder.AddComponent<Events>();
			b.id = "b";
			a.eventsComponents.Add("a", a);
			a.eventsComponents.Add("b", b);
			tap.onTouch.AddPersistentListener(delayed.Action);
			tap.onTouch.AddPersistentListener(a.ActionById, "b");
			array = holder.AddComponent<EventsArray>();
			array.eventsArray = new List<Events> { delayed, a };
		}))
		{
			Func<int> late = Count(delayed.events), byA = Count(a.events), byB = Count(b.events);
			// After 0.1 s only b has fired, reached through a.ActionById("b"); delayed fires once
			// 0.6 s have passed.
			Tap(tap, 0.1f);
			Assert.Equal(new[] { 0, 0, 1 }, new[] { late(), byA(), byB() });
			GameFixture.Play(0.5f);
			Assert.Equal(1, late());
			// The array calls its members after 1 s: nothing has fired by 0.9 s and both have
			// fired by 1.1 s. This also shows that delayed's own 0.5 s is not added on top.
			array.DelayedAction(1f);
			GameFixture.Play(0.9f);
			Assert.Equal(new[] { 1, 0 }, new[] { late(), byA() });
			GameFixture.Play(0.2f);
			Assert.Equal(new[] { 2, 1 }, new[] { late(), byA() });
		}
	}

	/// <summary>
	/// Counts Reset calls so the test can see how many times the resetter chain reaches it.
	/// </summary>
	class Part : MonoBehaviour, IReset
	{
		public int resets;

		public void Reset()
		{
			resets++;
		}
	}

	[Fact]
	public void ResetterResetsEveryListedObjectThroughNestedResetters()
	{
		Entity tap = null;
		Part part = null;
		using (new TestRoom(room =>
		{
			tap = Make<Entity>(room, "Restart", 0f, 100f);
			part = Build.Node("Part", room).AddComponent<Part>();
			Resetter inner = Build.Node("Inner", room).AddComponent<Resetter>();
			inner.objects = new[] { part.gameObject };
			Resetter outer = Build.Node("Outer", room).AddComponent<Resetter>();
			outer.objects = new[] { inner.gameObject, part.gameObject };
			tap.onTouch.AddPersistentListener(outer.Reset);
		}))
		{
			// outer resets part directly and again through inner, giving two resets.
			Tap(tap);
			Assert.Equal(2, part.resets);
		}
	}

	[Fact]
	public void HintsPlayAfterTheirDelayHideForASingleOneAndStayOffWhenDisabled()
	{
		Entity help = null, single = null;
		Hint first = null, second = null;
		HintController hints = null;
		using (new TestRoom(room =>
		{
			hints = Build.Node("Hints", room).AddComponent<HintController>();
			first = Make<Hint>(room, "Hint1", -100f, 100f);
			second = Make<Hint>(room, "Hint2", 100f, 100f);
			foreach (Hint hint in new[] { first, second })
			{
				hint.hintImage = Build.Image(Build.Node(hint.name + "Image", hint.transform, 0f, 0f, 50f, 50f), false);
				hint.hintController = hints;
			}
			// Only the first hint has a delay, 0.5 s.
			first.delay = 0.5f;
			hints.hints = new List<Hint> { first, second };
			help = Make<Entity>(room, "Help", -100f, -100f);
			help.onTouch.AddPersistentListener(first.Play);
			single = Make<Entity>(room, "Single", 100f, -100f);
			single.onTouch.AddPersistentListener(second.PlaySingle);
		}))
		{
			GameFixture.Play(1.1f);
			// 0.3 s after the tap the first hint is still hidden; 0.6 s after it, past its delay,
			// the hint shows with the show sound.
			Tap(help, 0.3f);
			Assert.False(first.gameObject.activeSelf);
			GameFixture.Play(0.3f);
			Assert.True(first.gameObject.activeSelf);
			Assert.True(Sfx("hintShowAudio").isPlaying);
			// After fading fully in, the hint image keeps moving.
			GameFixture.Play(0.3f);
			Assert.Equal(1f, first.hintImage.color.a);
			Vector3 at = first.hintImage.transform.localPosition;
			GameFixture.Play(0.2f);
			Assert.NotEqual(at, first.hintImage.transform.localPosition);

			// PlaySingle on the second hint hides the first.
			Tap(single, 0.6f);
			Assert.False(first.gameObject.activeSelf);
			Assert.True(second.isPlaying && second.gameObject.activeSelf);
			// After DisableAllHints the playing hint hides, and a later Play leaves the first hint
			// off.
			hints.DisableAllHints();
			GameFixture.Play(0.6f);
			Assert.False(second.gameObject.activeSelf);
			Tap(help, 1f);
			Assert.False(first.gameObject.activeSelf);
		}
	}

	[Fact]
	public void PuzzleControllerZoomsThePuzzleInAndOutAndCompletesLater()
	{
		Entity open = null, close = null;
		PuzzleController puzzle = null;
		Element board = null;
		using (new TestRoom(room =>
		{
			board = Make<Element>(room, "Board", 0f, 100f, 300f);
			board.gameObject.AddComponent<CanvasGroup>();
			Build.Adapt(board.gameObject);
			puzzle = Build.Element<PuzzleController>(Build.Node("Puzzle", room));
			puzzle.puzzleObject = board;
			// The board tweens in from (0, -400) at half scale and goes back out to those values.
			puzzle.posTweenParams.fromValue = new Vector2(0f, -400f);
			puzzle.scaleTweenParams.fromValue = new Vector2(0.5f, 0.5f);
			open = Make<Entity>(room, "Open", -200f, -250f);
			open.onTouch.AddPersistentListener(puzzle.PuzzleShow);
			close = Make<Entity>(room, "Close", 200f, -250f);
			close.onTouch.AddPersistentListener(puzzle.PuzzleHide);
			close.onTouch.AddPersistentListener(puzzle.PuzzleCompleteDelayed, 1f);
		}))
		{
			Func<int> shown = Count(puzzle.showEvents), showed = Count(puzzle.onTweenShowedEvents), hid = Count(puzzle.onTweenHidedEvents), done = Count(puzzle.completeEvents);
			// 0.1 s in, showEvents has fired but the show tween is still under way, with the board
			// below zero.
			Tap(open, 0.1f);
			Assert.Equal(new[] { 1, 0 }, new[] { shown(), showed() });
			Assert.True(board.pos.y < 0f);
			// By 0.6 s the board is in its place, at full scale and opaque, and the showed event
			// has fired.
			GameFixture.Play(0.5f);
			Assert.Equal(1, showed());
			Near(new Vector2(0f, 100f), board.pos);
			Near(Vector3.one, board.rect.localScale);
			Assert.Equal(1f, board.adapter.canvasGroup.alpha);
			// Hiding returns the board to the from values with alpha 0, and fires the hide event.
			Tap(close, 0.6f);
			Assert.Equal(new[] { 1, 0 }, new[] { hid(), done() });
			Near(new Vector2(0f, -400f), board.pos);
			Near(new Vector3(0.5f, 0.5f, 0f), board.rect.localScale);
			Assert.Equal(0f, board.adapter.canvasGroup.alpha);
			// completeEvents waits for the 1 s passed to PuzzleCompleteDelayed: it has not fired
			// at 0.6 s and has fired by 1.1 s.
			GameFixture.Play(0.5f);
			Assert.Equal(1, done());
		}
	}

	[Fact]
	public void KeypadOpensFromItsButtonClearsAWrongCodeSucceedsOnTheRightOneAndHidesOnRestartAndLevelChange()
	{
		InGame(() =>
		{
			KeyboardButton button = null;
			using (new TestRoom(room =>
			{
				button = Make<KeyboardButton>(room, "Safe", 0f, 300f);
				button.password = "1234";
			}))
			{
				Keyboard keyboard = GameFixture.Gui.gameScene.guiPanel.keyboard;
				Func<int> opened = Count(button.onSuccess);
				// Tapping the button opens the GUI keyboard with a dash-filled dial.
				Tap(button, 0.6f);
				Assert.True(keyboard.isShowed);
				Assert.Equal("----", keyboard.dial.text);
				foreach (string key in new[] { "Key1", "Key2", "Key3", "Key5" })
					GameFixture.Tap(key, 0.1f);
				// A wrong four-digit code stays on the dial briefly, then clears within 0.4 s.
				Assert.Equal("1235", keyboard.dial.text);
				GameFixture.Play(0.4f);
				Assert.Equal("----", keyboard.dial.text);
				foreach (string key in new[] { "Key1", "Key2", "Key3", "Key4" })
					GameFixture.Tap(key, 0.1f);
				// The right code turns the dial to the solution colour. onSuccess fires only as
				// the keyboard hides, within 1.2 s, and the button's touch goes off.
				Assert.Equal(keyboard.solutionColor, keyboard.dial.color);
				Assert.Equal(0, opened());
				GameFixture.Play(1.2f);
				Assert.False(keyboard.isShowed);
				Assert.Equal(1, opened());
				Assert.False(button.touchable);

				// Touch is turned back on to reopen the keyboard. Escape followed by restarting
				// the level, and later going to the next level, each leave it hidden.
				button.EnableTouch();
				Tap(button, 0.6f);
				Assert.True(keyboard.isShowed);
				EngineHost.KeyDown(KeyCode.Escape);
				GameFixture.Play(1f);
				GameFixture.Tap("RestartButton", 3f);
				Assert.False(keyboard.isShowed);

				Tap(button, 0.6f);
				Assert.True(keyboard.isShowed);
				LevelManager.Inst.CheckAndGoToNextLevel();
				GameFixture.Play(3f);
				Assert.Equal(2, LevelManager.Inst.CurLevel.id);
				Assert.False(keyboard.isShowed);
			}
		});
	}

	[Fact]
	public void PasswordListenerJudgesTheTappedSymbolsWhenTheyAreAllIn()
	{
		PasswordListener listener = null;
		Entity[] keys = new Entity[3];
		using (new TestRoom(room =>
		{
			listener = Build.Element<PasswordListener>(Build.Node("Password", room));
			listener.password = "123";
			for (int i = 0; i < 3; i++)
			{
				keys[i] = Make<Entity>(room, "Symbol" + (i + 1), -150f + i * 150f, 100f);
				// Each symbol entity passes its digit as the argument to Add.
				keys[i].onTouch.AddPersistentListener(listener.Add, (i + 1).ToString());
			}
		}))
		{
			int success = 0, error = 0, adding = 0;
			listener.onSuccess.AddPersistentListener(e => success++);
			listener.onError.AddPersistentListener(e => error++);
			listener.onAdding.AddPersistentListener(e => adding++);
			// Taps enter 1, 3, 2 (an error) then 1, 2, 3 (a success). The symbol that completes
			// each attempt fires success or error instead of onAdding, so adding counts 6 - 2 = 4,
			// and CurPass is empty afterwards.
			foreach (int i in new[] { 0, 2, 1, 0, 1, 2 })
				Tap(keys[i]);
			Assert.Equal(new[] { 1, 1, 4 }, new[] { success, error, adding });
			Assert.Equal("", listener.CurPass);
		}
	}

	[Fact]
	public void TouchAndButtonComponentsPlayTheirSounds()
	{
		AudioClip clip = Build.Clip("Creak");
		SoundTouchListener creak = null, own = null;
		SoundSimpleHitTouchListener hit = null;
		MenuButton button = null;
		GameObject gui = null;
		Entity solve = null;
		using (new TestRoom(room =>
		{
			creak = Make<SoundTouchListener>(room, "Creak", -200f, 200f);
			// A clip set on the listener plays through the manager's customAudio source, while own
			// plays through its own AudioSource.
			creak.sound = clip;
			own = Make<SoundTouchListener>(room, "Own", -50f, 200f);
			own.customAudio = own.gameObject.AddComponent<AudioSource>();
			own.customAudio.clip = clip;
			hit = Make<SoundSimpleHitTouchListener>(room, "Hit", 100f, 200f);
			button = Build.Button("Press", room, -200f, 0f, null);
			// isTweening makes the button shrink to 0.95 while held and scale back after release.
			button.isTweening = true;
			gui = Node(room, "Gui", -50f, 0f);
			gui.AddComponent<GUISoundButton>();
			solve = Make<Entity>(room, "Solve", 100f, 0f);
			solve.onTouch.AddPersistentListener(solve.gameObject.AddComponent<LevelEvents>().PlaySoundPuzzleSolution);
		}))
		{
			GameFixture.Play(1.1f);
			Tap(creak);
			Assert.Same(clip, Sfx("customAudio").clip);
			Assert.True(Sfx("customAudio").isPlaying);
			Tap(own);
			Assert.True(own.customAudio.isPlaying);
			Tap(hit);
			Assert.True(Sfx("gameSimpleHitAudio").isPlaying);
			Tap(solve);
			Assert.True(Sfx("puzzleSolutionAudio").isPlaying);

			Func<int> clicked = Count(button.onClick);
			EngineHost.PointerDown(EngineHost.ScreenPoint(button.gameObject));
			GameFixture.Play(0.2f);
			// Pressing plays the GUI click at once; the click event fires on release, and the
			// sound is over after 1.1 s.
			Near(new Vector3(0.95f, 0.95f, 0.95f), button.transform.localScale);
			Assert.True(Sfx("guiClickAudio").isPlaying);
			EngineHost.PointerUp(EngineHost.ScreenPoint(button.gameObject));
			GameFixture.Play(1.1f);
			Near(Vector3.one, button.transform.localScale);
			Assert.Equal(1, clicked());
			Assert.False(Sfx("guiClickAudio").isPlaying);
			// A GUISoundButton plays the same GUI click on tap.
			Tap(gui.transform);
			Assert.True(Sfx("guiClickAudio").isPlaying);
		}
	}

	[Fact]
	public void SfxManagerFadesMusicAndCrossFadesLevelAmbience()
	{
		// Works on the shared SFXManager without a room; its music and level ambience sources are
		// read by field name.
		SFXManager sfx = SFXManager.Inst;
		AudioSource music = Sfx("bgMusicAudio"), ambience = Sfx("bgLevelAudio");
		AudioClip wind = Build.Clip("Wind", 10f), rain = Build.Clip("Rain", 10f);
		// Pausing fades the music to 0 and stops it within 0.6 s, and playing brings it back to
		// 0.6 within the same time.
		sfx.PauseBgMusic();
		GameFixture.Play(0.6f);
		Assert.False(music.isPlaying);
		Assert.Equal(0f, music.volume);
		sfx.PlayBgMusic();
		GameFixture.Play(0.6f);
		Assert.True(music.isPlaying);
		Assert.Equal(0.6f, music.volume, 3);
		// Resuming 0.2 s into a fade-out still ends at volume 0.6.
		sfx.PauseBgMusic();
		GameFixture.Play(0.2f);
		sfx.PlayBgMusic();
		GameFixture.Play(0.6f);
		Assert.True(music.isPlaying);
		Assert.Equal(0.6f, music.volume, 3);

		// Level ambience fades in to 1 within 1.1 s. A new clip is swapped in within 0.3 s and
		// brought back up to full volume.
		sfx.PlayLevelBg(wind);
		GameFixture.Play(1.1f);
		Assert.True(ambience.isPlaying);
		Assert.Equal(1f, ambience.volume, 3);
		sfx.PlayLevelBg(rain);
		GameFixture.Play(0.3f);
		Assert.Same(rain, ambience.clip);
		GameFixture.Play(1f);
		Assert.Equal(1f, ambience.volume, 3);
		sfx.PauseLevelBg();
		GameFixture.Play(0.4f);
		Assert.False(ambience.isPlaying);
		sfx.PlayLevelBg(rain);
		GameFixture.Play(1.1f);
		Assert.True(ambience.isPlaying);
		Assert.Equal(1f, ambience.volume, 3);
		// Resuming 0.1 s into a pause also reaches full volume, and the test ends with the
		// ambience paused.
		sfx.PauseLevelBg();
		GameFixture.Play(0.1f);
		sfx.PlayLevelBg(rain);
		GameFixture.Play(1.1f);
		Assert.True(ambience.isPlaying);
		Assert.Equal(1f, ambience.volume, 3);
		sfx.PauseLevelBg();
		GameFixture.Play(0.4f);
	}

	[Fact]
	public void AudioSequencePlaysItsClipsOneAfterAnother()
	{
		AudioSequence sequence = null;
		using (new TestRoom(room =>
		{
			sequence = Build.Node("Chimes", room).AddComponent<AudioSequence>();
			sequence.sounds = new[] { Build.Clip("Low", 0.5f), Build.Clip("High", 0.5f) };
			// Each digit of sequenceString picks a clip by index, so 010 plays Low, High, Low,
			// each 0.5 s long.
			sequence.sequenceString = "010";
		}))
		{
			// sequence.audio holds one source per clip, so playing() shows which clip is sounding.
			Func<bool[]> playing = () => new[] { sequence.audio[0].isPlaying, sequence.audio[1].isPlaying };
			sequence.Play();
			// At 0.1 s the first clip plays, at 0.6 s the second, and at 1.1 s the first again.
			GameFixture.Play(0.1f);
			Assert.Equal(new[] { true, false }, playing());
			GameFixture.Play(0.5f);
			Assert.Equal(new[] { false, true }, playing());
			GameFixture.Play(0.5f);
			Assert.Equal(new[] { true, false }, playing());
		}
	}

	[Fact]
	public void TweenSequenceBuilderPlaysItsStepsOnLoadAndAnimationTriggersPlayOnTap()
	{
		TweenSequenceBuilder builder = null;
		Entity bell = null;
		using (new TestRoom(room =>
		{
			builder = Node(room, "Slide", 0f, 100f).AddComponent<TweenSequenceBuilder>();
			// Two steps, each lasting 0.5 s. The first, with its type left at the default, takes
			// the object to local position (50, 0, 0); the second scales it to (2, 2, 1).
			builder.setCount(2);
			builder.values[0] = new Vector3(50f, 0f, 0f);
			builder.types[1] = TweenSequenceBuilder.Type.Scale;
			builder.values[1] = new Vector3(2f, 2f, 1f);
			builder.durations[0] = builder.durations[1] = 0.5f;
			bell = Make<Entity>(room, "Bell", 0f, -100f);
			bell.gameObject.AddComponent<Animation>();
			// On tap, AnimationTriggers.Play starts the Animation on the same object.
			bell.onTouch.AddPersistentListener(bell.gameObject.AddComponent<AnimationTriggers>().Play);
		}))
		{
			Func<int> done = Count(builder.onComplete);
			// The sequence starts without being called: by 0.6 s the first step is done, and
			// onComplete fires only after the second, by 1.1 s.
			GameFixture.Play(0.6f);
			Near(new Vector3(50f, 0f, 0f), builder.transform.localPosition);
			Assert.Equal(0, done());
			GameFixture.Play(0.5f);
			Near(new Vector3(2f, 2f, 1f), builder.transform.localScale);
			Assert.Equal(1, done());
			Tap(bell);
			Assert.True(bell.GetComponent<Animation>().isPlaying);
		}
	}
}
