/*
 * Exercises the rules behind condition requirements, the inventory, entity listeners, password
 * listeners, touch regions and id-routed events. Each test builds its objects inside a TestRoom
 * setup callback and checks them once that callback has returned. Requirement checks go through
 * the Check helper, which assembles one Requirement and evaluates it directly, so no Condition
 * component is involved there. Inventory and listener tests run inside InGame and read slots
 * through the helpers imported from ComponentTests. They drive input through EngineHost pointer
 * calls and advance time with GameFixture.Play, so tweens and delayed actions can finish before
 * the asserts.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using Xunit;
using static ComponentTests;
using static TestRoom;
using static GameFixture;
using R = Condition.Requirement;

/// <summary>The rules the level-building components rest on: requirement kinds, And/Or, a full
/// inventory and duplicates, listener options, password modes, touch regions.</summary>
[Collection("game")]
public class ComponentRulesTests
{
	/// <summary>
	/// Builds a requirement from the type, target and condition, lets the optional callback fill
	/// type-specific fields such as intValue, value, rectValue or the axis flags, and returns its
	/// Check result. The condition defaults to True, so most calls read as "the property holds".
	/// </summary>
	static bool Check(R.Type type, Component target, R.Condition condition = R.Condition.True, Action<R> set = null)
	{
		var requirement = new R { type = type, target = target, condition = condition };
		if (set != null)
			set(requirement);
		return requirement.Check();
	}

	[Fact]
	public void EachRequirementKindReadsItsTarget()
	{
		// Declared before the room so the setup callback can assign them and the test body can
		// read them; the room is disposed when the using block ends.
		Entity box = null;
		Value value = null;
		ChangeSprite sprite = null;
		RectTransform mark = null;
		PuzzleCap cap = null;
		DOTweenAnimation spin = null;
		using (new TestRoom(room =>
		{
			// The box and mark share the point (50, 100), so Position against mark matches on both
			// axes, and the plain-value cases below trace from x = 50, y = 100.
			box = Make<Entity>(room, "Box", 50f, 100f);
			mark = (RectTransform)Node(room, "Mark", 50f, 100f).transform;
			// The Value lives on the box's object and its Rect points at mark, which the
			// targetFromValue case at the end resolves to.
			value = box.gameObject.AddComponent<Value>();
			value.Int = 3;
			value.Bool = true;
			value.Rect = mark;
			cap = Build.Node("Cap", room).AddComponent<PuzzleCap>();
			Sprite second = Build.Sprite("Second");
			sprite = Node(room, "Sprite", 0f, -100f).AddComponent<ChangeSprite>();
			sprite.GetComponent<UnityEngine.UI.Image>().sprite = second;
			// Entry 1 holds the sprite already on the image, so SpriteIndex reads 1.
			sprite.sprites = new List<ChangeSprite.Entry> { new ChangeSprite.Entry(), new ChangeSprite.Entry { sprite = second } };
			spin = Node(room, "Spin", -100f, -100f).AddComponent<DOTweenAnimation>();
			spin.animationType = DOTweenAnimationType.LocalRotate;
			spin.endValueV3 = new Vector3(0f, 0f, 90f);
			// autoPlay is off on both tweens, so AnimationPlaying starts false and only turns true
			// after an explicit play or restart.
			spin.autoPlay = false;
			DOTweenAnimation nudge = box.gameObject.AddComponent<DOTweenAnimation>();
			nudge.id = "nudge";
			nudge.animationType = DOTweenAnimationType.LocalMove;
			nudge.autoPlay = false;
			Build.Adapt(box.gameObject);
		}))
		{
			// Advances the room 0.1 s before any check runs.
			GameFixture.Play(0.1f);
			Assert.True(Check(R.Type.ObjectActive, box));
			Assert.False(Check(R.Type.ObjectActive, box, R.Condition.False));
			Assert.True(Check(R.Type.ScriptEnabled, value));
			Assert.True(Check(R.Type.ValueRect, value, R.Condition.True, r => r.rectValue = mark));
			// The target here is the Entity, not the Value; the test expects box.rect, which is
			// not the stored Rect (mark), to fail the match, so the False condition holds.
			Assert.True(Check(R.Type.ValueRect, box, R.Condition.False, r => r.rectValue = box.rect));
			Assert.True(Check(R.Type.ValueBool, value));
			// With Int = 3: True with 3 holds, False with 3 fails, Greater than 2 holds and Less
			// than 3 fails.
			Assert.True(Check(R.Type.ValueInt, value, R.Condition.True, r => r.intValue = 3));
			Assert.False(Check(R.Type.ValueInt, value, R.Condition.False, r => r.intValue = 3));
			Assert.True(Check(R.Type.ValueInt, value, R.Condition.Greater, r => r.intValue = 2));
			Assert.False(Check(R.Type.ValueInt, value, R.Condition.Less, r => r.intValue = 3));
			Assert.False(Check(R.Type.ValueFloat, value));
			// A PuzzleCap counts as a true condition here, so Condition-kind requirements can be
			// tested without setting up requirements of their own.
			Assert.True(Check(R.Type.Condition, cap));
			Assert.False(Check(R.Type.Condition, cap, R.Condition.False));

			// Only flagged axes are compared: x = 50 matches 50, while y = 100 fails against 0.
			Assert.True(Check(R.Type.Position, box.rect, R.Condition.True, r => { r.value = new Vector2(50f, 0f); r.checkX = true; }));
			Assert.False(Check(R.Type.Position, box.rect, R.Condition.True, r => { r.value = new Vector2(50f, 0f); r.checkY = true; }));
			// Greater and Less must hold on every flagged axis. 50 > 0 and 100 > 99 both pass, but
			// against (60, 100) only x = 50 < 60 passes while 100 < 100 fails.
			Assert.True(Check(R.Type.Position, box.rect, R.Condition.Greater, r => { r.value = new Vector2(0f, 99f); r.checkX = r.checkY = true; }));
			Assert.False(Check(R.Type.Position, box.rect, R.Condition.Less, r => { r.value = new Vector2(60f, 100f); r.checkX = r.checkY = true; }));
			Assert.True(Check(R.Type.Position, box.rect, R.Condition.True, r => { r.rectValue = mark; r.checkX = r.checkY = true; }));
			// Entity.rotation and mark's z rotation are both 30 degrees, so the Rotation check
			// against mark holds on x.
			box.rotation = 30f;
			mark.localRotation = Quaternion.Euler(0f, 0f, 30f);
			Assert.True(Check(R.Type.Rotation, box.rect, R.Condition.True, r => { r.rectValue = mark; r.checkX = true; }));
			box.rect.localScale = new Vector3(2f, 2f, 1f);
			Assert.True(Check(R.Type.Scale, box.rect, R.Condition.Greater, r => { r.value = Vector2.one; r.checkX = r.checkY = true; }));
			// Box x = 50 falls inside the range given by (0, 60) and outside the one given by (0,
			// 40), while y = 100 falls outside (0, 60).
			Assert.True(Check(R.Type.PositionRange, box, R.Condition.True, r => { r.value = new Vector2(0f, 60f); r.checkX = true; }));
			Assert.False(Check(R.Type.PositionRange, box, R.Condition.True, r => { r.value = new Vector2(0f, 60f); r.checkY = true; }));
			Assert.True(Check(R.Type.PositionRange, box, R.Condition.False, r => { r.value = new Vector2(0f, 40f); r.checkX = true; }));
			// Enlarged to 300 by 300 around the shared centre, mark encloses the 100-unit box, so
			// a range taken from a rect holds.
			mark.sizeDelta = new Vector2(300f, 300f);
			Assert.True(Check(R.Type.PositionRange, box, R.Condition.True, r => r.rectValue = mark));

			Assert.True(Check(R.Type.Touchable, box));
			box.DisableTouch();
			Assert.True(Check(R.Type.Touchable, box, R.Condition.False));
			Assert.True(Check(R.Type.SpriteIndex, sprite, R.Condition.True, r => r.intValue = 1));
			Assert.False(Check(R.Type.SpriteIndex, sprite, R.Condition.Less, r => r.intValue = 1));
			Assert.False(Check(R.Type.AnimationPlaying, spin));
			spin.DOPlayById("");
			spin.tween.Play();
			Assert.True(Check(R.Type.AnimationPlaying, spin));
			// On an Entity target, AnimationPlaying reports the DOTweenAnimation on the same
			// object: false before the restart, true one step after it.
			Assert.False(Check(R.Type.AnimationPlaying, box));
			box.DORestart("nudge");
			GameFixture.Play(0.1f);
			Assert.True(Check(R.Type.AnimationPlaying, box));

			// With targetFromValue set, Initialize swaps the given target for the Rect held by the
			// Value on the same object, here mark.
			var fromValue = new R { type = R.Type.ObjectActive, targetFromValue = true };
			fromValue.Initialize(box.rect);
			Assert.Same(mark, fromValue.target);
			value.enabled = false;
			Assert.True(Check(R.Type.ScriptEnabled, value, R.Condition.False));
			// Unity destroys a component at the end of the frame, so the room steps once before
			// the destroyed Value is expected to fail ScriptEnabled True.
			UnityEngine.Object.Destroy(value);
			GameFixture.Play(0.1f);
			Assert.False(Check(R.Type.ScriptEnabled, value));
		}
	}

	[Fact]
	public void RequirementsCombineLeftToRightAndEachConditionFiresOneAction()
	{
		PuzzleCap cap = null;
		// Three Condition components sit on one object; the checks at the end show that calling
		// CheckAll or CheckAllUntilTrue on the first one also reaches the other two, in order.
		Condition[] conditions = new Condition[3];
		using (new TestRoom(room =>
		{
			cap = Build.Node("Cap", room).AddComponent<PuzzleCap>();
			GameObject holder = Build.Node("Conditions", room);
			for (int i = 0; i < 3; i++)
				conditions[i] = holder.AddComponent<Condition>();
		}))
		{
			// Each requirement reads the PuzzleCap, which is true, so True or False here sets the
			// requirement's result directly and op sets how it joins its neighbours.
			Func<bool, R.Operator, R> Req = (value, op) => new R { type = R.Type.Condition, target = cap, condition = value ? R.Condition.True : R.Condition.False, @operator = op };
			Condition c = conditions[0];
			c.requirements = new List<R> { Req(false, R.Operator.And), Req(true, R.Operator.Or), Req(true, R.Operator.And) };
			// Expected to combine strictly left to right: the first list yields true, the second
			// false.
			Assert.True(c.IsTrueCondition());
			c.requirements = new List<R> { Req(true, R.Operator.And), Req(false, R.Operator.Or), Req(false, R.Operator.And) };
			Assert.False(c.IsTrueCondition());
			// An empty list is true, but onlyWhenEnabled makes a disabled Condition false whatever
			// its requirements.
			c.requirements = new List<R>();
			Assert.True(c.IsTrueCondition());
			c.onlyWhenEnabled = true;
			c.enabled = false;
			Assert.False(c.IsTrueCondition());

			conditions[1].requirements = new List<R> { Req(true, R.Operator.And) };
			conditions[2].requirements = new List<R> { Req(true, R.Operator.And) };
			var fired = new List<string>();
			for (int i = 0; i < 3; i++)
			{
				// Copies the loop variable so each listener records its own index; the lambdas
				// would otherwise share i and all see 3.
				int id = i;
				conditions[i].onTrueAction.AddPersistentListener(() => fired.Add(id + "T"));
				conditions[i].onFalseAction.AddPersistentListener(() => fired.Add(id + "F"));
			}
			// The first condition is false (disabled with onlyWhenEnabled) and fires its false
			// action. The second is true, fires, and ends the run, so the third never fires.
			c.CheckAllUntilTrue();
			Assert.Equal(new[] { "0F", "1T" }, fired);
			fired.Clear();
			// CheckAll keeps going after a true result and fires one action per condition.
			c.CheckAll();
			Assert.Equal(new[] { "0F", "1T", "2T" }, fired);
		}
	}

	[Fact]
	public void AFullInventoryRefusesAnItemAndAHeldItemIsNotHeldTwice()
	{
		InGame(() =>
		{
			var items = new InventoryItem[7];
			LevelEvents events = null;
			using (new TestRoom(room =>
			{
				for (int i = 0; i < items.Length; i++)
					items[i] = Make<InventoryItem>(room, "Item" + i, -240f + i * 80f, 100f, 60f);
				// Only the last item may be picked up more than once.
				items[6].multiplePickup = true;
				events = room.gameObject.AddComponent<LevelEvents>();
			}))
			{
				InventoryManager inventory = InventoryManager.Inst;
				// Counts pickups of the item that is expected to be refused.
				Func<int> refused = Count(items[5].onPickup);
				// Two pickups of an ordinary item fill one slot. Two pickups of the
				// multiple-pickup item fill slots 1 and 2, leaving slot 3 free.
				items[0].Pickup();
				items[0].Pickup();
				items[6].Pickup();
				items[6].Pickup();
				Assert.Same(items[0], Slot(0).Item);
				Assert.Same(items[6], Slot(2).Item);
				Assert.True(Slot(3).IsFree);
				// Remove frees the first slot holding the item (slot 1) and leaves the second copy
				// in slot 2, so slots do not shift.
				Assert.True(inventory.Remove(items[6]));
				Assert.True(Slot(1).IsFree);
				Assert.Same(items[6], Slot(2).Item);

				// Items 1 to 4 fill slots 1, 3, 4 and 5, making six held items; item 5 then finds
				// no free slot.
				for (int i = 1; i <= 5; i++)
					items[i].Pickup();
				Assert.True(events.InventoryIsFull());
				// InventoryIsFull needs no target, so null is passed.
				Assert.True(Check(R.Type.InventoryIsFull, null));
				// A refused item stays active and pickable, and its onPickup does not fire.
				Assert.True(items[5].gameObject.activeSelf && items[5].pickup);
				Assert.Equal(0, refused());
				Assert.False(Check(R.Type.InventoryContains, items[5]));
				Assert.True(Check(R.Type.InventoryContains, items[3]));

				GameFixture.Play(1.4f);
				Assert.False(Check(R.Type.InventoryActive, items[0]));
				// Tapping a slot makes its item active; deactivating the slot leaves no active
				// item.
				Tap(Slot(0));
				Assert.True(Check(R.Type.InventoryActive, items[0]));
				events.InventoryDeactivateActiveSlot();
				Assert.Null(inventory.ActiveItem);
				Tap(Slot(0));
				// Removing the active item empties slot 0, which becomes the first free slot
				// again.
				events.InventoryRemoveActiveItem();
				Assert.Same(Slot(0), inventory.FreeSlot);
			}
		});
	}

	[Fact]
	public void ListenerOptionsIgnoreAWrongDropActOnClickKeepTheItemAndTurnTouchOff()
	{
		InGame(() =>
		{
			InventoryItem key = null;
			EntityListener listener = null;
			EntityListener other = null;
			AudioClip clank = Build.Clip("Clank");
			using (new TestRoom(room =>
			{
				key = Make<InventoryItem>(room, "UseKey", -150f, 100f);
				key.customSound = clank;
				listener = Make<EntityListener>(room, "Lock", 150f, 100f);
				// The lock wants the key, with options set: act on pointer up, keep the item, and
				// turn its own touch off after acting.
				listener.targetEntity = key;
				listener.onPointerClick = true;
				listener.removeInventoryItem = false;
				listener.disableTouch = true;
				// A listener with no wanted entity, used as the wrong drop target.
				other = Make<EntityListener>(room, "Other", -150f, -100f);
			}))
			{
				Func<int> acted = Count(listener.onAction), wrong = Count(other.onAction);
				// Waits 1.5 s so the key has reached slot 0.
				Tap(key, 1.5f);
				// Dropping the key on the wrong listener fires nothing, and the key returns to its
				// slot.
				EngineHost.Drag(EngineHost.ScreenPoint(Slot(0).gameObject), EngineHost.ScreenPoint(other.gameObject));
				Assert.Equal(0, wrong());
				Assert.Same(key, Slot(0).Item);
				// With onPointerClick, pressing does nothing and the action fires on release.
				EngineHost.PointerDown(EngineHost.ScreenPoint(listener.gameObject));
				Assert.Equal(0, acted());
				EngineHost.PointerUp(EngineHost.ScreenPoint(listener.gameObject));
				Assert.Equal(1, acted());
				// removeInventoryItem = false keeps the key in slot 0, and disableTouch leaves the
				// lock untouchable.
				Assert.Same(key, Slot(0).Item);
				Assert.False(listener.touchable);
				// The key's customSound plays through the manager's inventoryCustomAudio source.
				Assert.Same(clank, Sfx("inventoryCustomAudio").clip);
				Assert.True(Sfx("inventoryCustomAudio").isPlaying);
			}
		});
	}

	[Fact]
	public void PasswordModesCheckEachSymbolOrTolerateARepeatedFirstSymbol()
	{
		PasswordListener eachTime = null, sequence = null;
		using (new TestRoom(room =>
		{
			eachTime = Build.Element<PasswordListener>(Build.Node("EachTime", room));
			eachTime.password = "123";
			// checkEachTime judges every symbol as it arrives instead of waiting for the full
			// length.
			eachTime.checkEachTime = true;
			sequence = Build.Element<PasswordListener>(Build.Node("Sequence", room));
			sequence.password = "aab1";
			// In Sequence mode, extra copies of the first symbol are tolerated: a, a, a, a, b, 1
			// still succeeds with aab1.
			sequence.mode = PasswordListener.Mode.Sequence;
		}))
		{
			var fired = new List<string>();
			foreach (PasswordListener p in new[] { eachTime, sequence })
			{
				PasswordListener listener = p;
				listener.onSuccess.AddPersistentListener(e => fired.Add(listener.name + " success " + listener.CurPass));
				listener.onError.AddPersistentListener(e => fired.Add(listener.name + " error " + listener.CurPass));
			}
			// Entering 1 then 3 fails at the second symbol and is reported with CurPass 13. Entry
			// then starts over, so 1, 2, 3 through AddValue succeeds.
			eachTime.Add("1");
			eachTime.Add("3");
			var value = eachTime.gameObject.AddComponent<Value>();
			value.String = "1";
			foreach (string s in new[] { "1", "2", "3" })
			{
				value.String = s;
				// AddValue takes the symbol from the Value's String.
				eachTime.AddValue(value);
			}
			// After the success, a then b errors at once because b is not the second symbol, and
			// it is reported as ab.
			foreach (string s in new[] { "a", "a", "a", "a", "b", "1", "a", "b" })
				sequence.Add(s);
			Assert.Equal(new[] { "EachTime error 13", "EachTime success 123", "Sequence success aab1", "Sequence error ab" }, fired);
		}
	}

	[Fact]
	public void ATouchRegionLimitsWhereAnEntityTakesTouches()
	{
		Entity lever = null;
		using (new TestRoom(room =>
		{
			lever = Make<Entity>(room, "Lever", 0f, 100f, 200f);
			// The touch region is a 100-unit child offset up and right of the lever's centre,
			// inside its 200-unit body.
			lever.touchRegion = (RectTransform)Build.Node("LeverHandle", lever.transform, 50f, 50f, 100f, 100f).transform;
		}))
		{
			Func<int> touched = Count(lever.onTouch);
			// A point 50 units down and left of the centre is on the lever but outside its region,
			// so no touch fires there; a tap on the region itself does fire.
			Vector2 corner = EngineHost.ScreenPoint(lever.gameObject) - new Vector2(50f, 50f);
			EngineHost.PointerDown(corner);
			EngineHost.PointerUp(corner);
			Assert.Equal(0, touched());
			EngineHost.Tap(lever.touchRegion.gameObject);
			Assert.Equal(1, touched());
		}
	}

	[Fact]
	public void EventsByIdWithOneEntryMatchesItsOwnIdAndAnUnknownIdIsLogged()
	{
		Events single = null, many = null;
		using (new TestRoom(room =>
		{
			single = Build.Node("Single", room).AddComponent<Events>();
			single.id = "door";
			// single's only entry maps "other" to itself, and its own id is "door"; the two calls
			// below together fire it once.
			single.eventsComponents.Add("other", single);
			many = Build.Node("Many", room).AddComponent<Events>();
			many.eventsComponents.Add("a", single);
			many.eventsComponents.Add("b", many);
		}))
		{
			Func<int> fired = Count(single.events);
			single.ActionById("other");
			single.ActionById("door");
			Assert.Equal(1, fired());
			int errors = EngineHost.errors.Count;
			// An id with no entry in a multi-entry map logs one error through EngineHost.
			many.ActionById("c");
			Assert.Equal(errors + 1, EngineHost.errors.Count);
			// Entry "a" routes to single, so its count rises to 2.
			many.ActionById("a");
			Assert.Equal(2, fired());
		}
	}
}
