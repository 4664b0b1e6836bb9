/*
 * Builds the drag, physics, gesture and sensor components in throwaway rooms and drives them with
 * simulated pointer, key and acceleration input from EngineHost. Each test builds its objects in
 * the Room callback and lets one frame run before feeding input. It then checks positions,
 * velocities or event counts, and the room is disposed at the end of its using block. Offsets
 * passed to At are screen-space deltas from an object's screen point, and the expected positions
 * are worked out from them. Sensor tests reset acceleration and keys in a finally block because
 * every test in the "game" collection shares one host.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;
using static ComponentTests;

/// <summary>
/// The generic drag, physics, gesture and sensor components, built as a level prefab holds them
/// and driven with the player's input.
/// </summary>
[Collection("game")]
public class DragGestureTests
{
	/// <summary>A room whose objects' Start has run.</summary>
	static TestRoom Room(Action<Transform> build)
	{
		var room = new TestRoom(build);
		// One frame at 30 frames per second lets every built object run Start before the test
		// sends its first input.
		EngineHost.Frame(1f / 30f);
		return room;
	}

	/// <summary>A square with an image and the element T (and what T requires).</summary>
	static T Piece<T>(Transform parent, float x, float y, float size = 100f) where T : Element
	{
		// The element is named after its type, and size sets both its width and its height.
		return TestRoom.RoomElement<T>(typeof(T).Name, parent, x, y, size, size);
	}

	static Vector2 At(Component c, float dx = 0f, float dy = 0f)
	{
		// This is the object's screen point shifted by a screen-space offset, so a test can
		// compute the expected move from the same offset.
		return EngineHost.ScreenPoint(c.gameObject) + new Vector2(dx, dy);
	}

	static void ReleaseSensors()
	{
		// Zero acceleration and released Ctrl and T undo every input the sensor tests set, so a
		// failing test does not leave a shake or a tilt behind for the next one.
		EngineHost.SetAcceleration(Vector3.zero);
		EngineHost.SetKey(KeyCode.LeftControl, false);
		EngineHost.SetKey(KeyCode.T, false);
	}

	/// <summary>Holds the pointer on the object and moves it to a new point inside each frame.</summary>
	static void Rub(Component c, int strokes)
	{
		EngineHost.PointerDown(At(c));
		for (int i = 1; i <= strokes; i++)
		{
			// Each stroke goes 10 further right and switches y between 10 and 0, so every frame
			// sees a new point. For three strokes the points are (10, 10), (20, 0) and (30, 10)
			// from the centre.
			EngineHost.PointerMove(At(c, 10f * i, i % 2 * 10f));
			EngineHost.Frame(1f / 30f);
		}
		EngineHost.PointerUp(At(c));
	}

	[Fact]
	public void DraggedObjectKeepsItsGripAndStaysInBounds()
	{
		DragObject piece = null;
		using (Room(t =>
		{
			// The bounds rect is 400 by 300 and has its pivot moved to the corner.
			var bounds = Build.Node("Bounds", t, -200f, -200f, 400f, 300f).AddComponent<Norvaren.Bounds>();
			bounds.rect.pivot = Vector2.zero;
			piece = Piece<DragObject>(t, -100f, 0f, 80f);
			piece.bounds = bounds;
		}))
		{
			// The press is 10 right of centre and the pointer moves 250. The piece moves the same
			// 250, from -100 to 150, so the grip point stays under the pointer, and the piece is
			// touchable again after release.
			EngineHost.Drag(At(piece, 10f, 10f), At(piece, 260f, 10f));
			Near(new Vector2(150f, 0f), piece.pos);
			Assert.True(piece.touchable);

			// The x position moves freely to 50, while y would reach 400 but stops at 100 on the
			// bounds.
			EngineHost.Drag(At(piece), At(piece, -100f, 400f));
			Near(new Vector2(50f, 100f), piece.pos);
		}
	}

	[Fact]
	public void DragBeginsPastTheThresholdEasesToItsOffsetAndBreaksOffOnPause()
	{
		DragObject piece = null;
		using (Room(t =>
		{
			piece = Piece<DragObject>(t, 0f, 0f);
			piece.useDragThreshold = true;
			piece.dragOffset = new Vector2(0f, 60f);
		}))
		{
			Vector2 start = At(piece);
			// The press is 20 right of centre, and a further 5 by 5 move stays under the
			// threshold, so the piece does not move.
			EngineHost.PointerDown(start + new Vector2(20f, 0f));
			EngineHost.PointerMove(start + new Vector2(25f, 5f));
			Near(Vector2.zero, piece.pos);
			// Past the threshold the drag starts and the piece stays untouchable while held. After
			// 0.3 s it has eased to (120, 60), which is the pointer's x plus the dragOffset of 60,
			// so with an offset the 20-unit grip is not kept.
			EngineHost.PointerMove(start + new Vector2(120f, 0f));
			Assert.False(piece.touchable);
			GameFixture.Play(0.3f);
			Near(new Vector2(120f, 60f), piece.pos);

			// A pause and resume breaks off the drag: the piece becomes touchable again, and later
			// moves and the release leave it where it was.
			EngineHost.ApplicationPause(true);
			EngineHost.ApplicationPause(false);
			Assert.True(piece.touchable);
			EngineHost.PointerMove(start - new Vector2(100f, 0f));
			EngineHost.PointerUp(start - new Vector2(100f, 0f));
			Near(new Vector2(120f, 60f), piece.pos);
		}
	}

	[Fact]
	public void DraggingRoundAKnobTurnsItWithinItsBounds()
	{
		RotateDragObject knob = null;
		using (Room(t =>
		{
			knob = Piece<RotateDragObject>(t, 0f, 0f, 240f);
			knob.clampRotation = true;
			knob.rotateBounds = new Vector2(-30f, 60f);
		}))
		{
			// A quarter turn counterclockwise, from top to left, would give 90 and is clamped to
			// the upper bound of 60.
			EngineHost.Drag(At(knob, 0f, 100f), At(knob, -100f, 0f));
			Assert.Equal(60f, knob.rotation, 1);
			// The opposite quarter turn gives 60 - 90 = -30, which is the lower bound and reads
			// back as 330.
			EngineHost.Drag(At(knob, 0f, 100f), At(knob, 100f, 0f));
			Assert.Equal(330f, knob.rotation, 1);
		}
	}

	[Fact]
	public void TurningAMoverKnobSlidesAnotherElement()
	{
		RotateDragMover knob = null;
		Element slider = null;
		using (Room(t =>
		{
			slider = Build.Node("Slider", t, -200f, -300f, 50f, 50f).AddComponent<Element>();
			knob = Piece<RotateDragMover>(t, 0f, 0f, 240f);
			knob.moveElement = slider;
			knob.moveVector = new Vector2(1f, 0.5f);
		}))
		{
			// A clockwise quarter turn reads as 270. The slider moves by moveVector times -90,
			// which is (-90, -45), so it goes from (-200, -300) to (-290, -345).
			EngineHost.Drag(At(knob, 0f, 100f), At(knob, 100f, 0f));
			Assert.Equal(270f, knob.rotation, 1);
			Near(new Vector2(-290f, -345f), slider.pos);
		}
	}

	[Fact]
	public void DraggedBodyIsForcedTowardsTheFingerWhileTheOthersAreHeavy()
	{
		var items = new Item027[2];
		Puzzle027 puzzle = null;
		using (Room(t =>
		{
			for (int i = 0; i < 2; i++)
			{
				items[i] = Piece<Item027>(t, -100f + 200f * i, 0f);
				items[i].dragRigidbody2D = items[i].gameObject.AddComponent<DragRigidbody2D>();
				items[i].rigidbody2D = items[i].GetComponent<Rigidbody2D>();
			}
			puzzle = Build.Node("Puzzle", t).AddComponent<Puzzle027>();
			puzzle.items = items;
		}))
		{
			puzzle.SetKinematic(false);
			Rigidbody2D body = items[0].rigidbody2D;
			EngineHost.PointerDown(At(body));
			EngineHost.PointerMove(At(body, 50f, 0f));
			EngineHost.Frame(1f / 30f);
			// One frame after a 50-unit move, the held body's velocity is (50, 0) and its mass
			// stays 1, while the other item weighs 20 for as long as the drag lasts.
			Near(new Vector2(50f, 0f), body.velocity);
			Assert.Equal(1f, body.mass);
			Assert.Equal(20f, items[1].rigidbody2D.mass);

			EngineHost.PointerMove(At(body, 300f, -120f));
			EngineHost.Frame(1f / 30f);
			Near(new Vector2(150f, -100f), body.velocity);
			// After release the body keeps its last velocity, and the other item's mass is back to
			// 1.
			EngineHost.PointerUp(At(body, 300f, -120f));
			EngineHost.Frame(1f / 30f);
			Near(new Vector2(150f, -100f), body.velocity);
			Assert.Equal(1f, items[1].rigidbody2D.mass);
		}
	}

	[Fact]
	public void DeprecatedBodyDragPullsTheBodyByASpringToAHandleUnderTheFinger()
	{
		DragRigidbody2D_Deprecated body = null;
		using (Room(t =>
		{
			body = Piece<DragRigidbody2D_Deprecated>(t, 0f, 0f);
			body.gameObject.AddComponent<Rigidbody2D>();
		}))
		{
			DragObject handle = body.handle;
			SpringJoint2D spring = handle.GetComponent<SpringJoint2D>();
			// The handle's spring has no body attached until a drag begins.
			Assert.Null(spring.connectedBody);
			EngineHost.PointerDown(At(body, 10f, 0f));
			EngineHost.PointerMove(At(body, 20f, 0f));
			EngineHost.PointerMove(At(body, 120f, 50f));
			// During the drag the spring holds the body's Rigidbody2D. The handle moves out to the
			// body's parent and sits at (100, 50), under the pointer.
			Assert.Same(body.GetComponent<Rigidbody2D>(), spring.connectedBody);
			Assert.Same(body.transform.parent, handle.transform.parent);
			Near(new Vector2(100f, 50f), handle.pos);

			// Release detaches the spring and puts the handle back as the body's child, at its
			// origin.
			EngineHost.PointerUp(At(body, 120f, 50f));
			Assert.Null(spring.connectedBody);
			Assert.Same(body.transform, handle.transform.parent);
			Near(Vector2.zero, handle.pos);
		}
	}

	[Fact]
	public void TouchingAnEntityPushesABodyWithTheValuesForce()
	{
		Rigidbody2D body = null;
		Entity button = null;
		using (Room(t =>
		{
			body = Build.Node("Body", t, 0f, 200f).AddComponent<Rigidbody2D>();
			RigidbodyActions actions = body.gameObject.AddComponent<RigidbodyActions>();
			actions.rigidbody2D = body;
			Value force = body.gameObject.AddComponent<Value>();
			force.Vector2 = new Vector2(0f, 30f);
			button = Piece<Entity>(t, 0f, -200f);
			// The Value component holds the force vector and is passed to AddForce as the
			// persistent listener's argument.
			button.onTouch.AddPersistentListener<Value>(actions.AddForce, force);
		}))
		{
			EngineHost.Tap(button.gameObject);
			// After the tap, the body's velocity equals the Value's vector of (0, 30).
			Near(new Vector2(0f, 30f), body.velocity);
		}
	}

	[Fact]
	public void PositionBoundsPullADraggedRectBackInside()
	{
		PositionBounds piece = null;
		using (Room(t =>
		{
			piece = Piece<PositionBounds>(t, 100f, 0f, 50f);
			piece.bounds = (RectTransform)Build.Node("Area", t, 100f, 0f, 200f, 200f).transform;
			piece.gameObject.AddComponent<DragObject>();
			Build.Adapt(piece.gameObject);
		}))
		{
			// The drag aims for x 400 but ends at 200, the area's right edge (100 + 200 / 2). The
			// y of -20 is inside the area and is kept.
			EngineHost.Drag(At(piece), At(piece, 300f, -20f));
			Near(new Vector2(200f, -20f), piece.pos);
		}
	}

	[Fact]
	public void BoundRectsFollowTheirTargetByTheirShare()
	{
		DragObject target = null;
		Bind follower = null, half = null;
		using (Room(t =>
		{
			target = Piece<DragObject>(t, -100f, 0f);
			follower = Build.Node("Follower", t, -100f, 150f, 50f, 50f).AddComponent<Bind>();
			half = Build.Node("Half", t, 100f, 150f, 50f, 50f).AddComponent<Bind>();
			// Both binds follow the target's position. Only follower also binds scale and active
			// state, and half follows at 50 percent on x alone.
			foreach (Bind bind in new[] { follower, half })
			{
				bind.targetRect = target.rect;
				bind.bindPosition = true;
			}
			follower.active = true;
			follower.bindScale = true;
			half.percent = 0.5f;
			half.bindY = false;
		}))
		{
			// The target moves by (100, 60). Follower moves the full amount, from (-100, 150) to
			// (0, 210), while half moves 50 on x to (150, 150) and keeps its y.
			EngineHost.Drag(At(target), At(target, 100f, 60f));
			Near(new Vector2(0f, 210f), follower.pos);
			Assert.Equal(Vector3.one, follower.rect.localScale);
			Near(new Vector2(150f, 150f), half.pos);
			// Hiding the target hides follower, which binds active state, one frame later, while
			// half stays active.
			target.gameObject.SetActive(false);
			EngineHost.Frame(1f / 30f);
			Assert.False(follower.gameObject.activeSelf);
			Assert.True(half.gameObject.activeSelf);
		}
	}

	[Fact]
	public void PieceDroppedNearItsPlaceSnapsFadesScalesAndFires()
	{
		DragToTarget piece = null;
		int solved = 0;
		using (Room(t =>
		{
			GameObject place = Build.Node("Place", t, 150f, -200f, 200f, 200f);
			// The piece is a child of Place at (-300, 300), so a pos of zero is Place's centre.
			GameObject go = Build.Node("Piece", place.transform, -300f, 300f, 100f, 100f);
			Build.Image(go);
			go.AddComponent<DragObject>();
			piece = Build.Element<DragToTarget>(go);
			piece.distance = 20f;
			piece.doMove = 0.3f;
			piece.doFade = 0.4f;
			piece.doScale = new Vector2(1.5f, 1.5f);
			piece.onTrueAction.AddPersistentListener(() => solved++);
		}))
		{
			// The first drop lands at (-100, 100), well outside 20 units, so nothing fires.
			EngineHost.Drag(At(piece), At(piece, 200f, -200f));
			GameFixture.Play(0.2f);
			Assert.Equal(0, solved);
			// A move of (108, -106) from (-100, 100) ends at (8, -6), which is 10 units away and
			// inside the distance of 20. After playing on, the piece has snapped to zero, faded to
			// alpha 0.4, scaled to 1.5, turned untouchable and fired once.
			EngineHost.Drag(At(piece), At(piece, 108f, -106f));
			GameFixture.Play(1f);
			Near(Vector2.zero, piece.pos);
			Assert.Equal(0.4f, piece.image.color.a, 2);
			Assert.Equal(1.5f, piece.rect.localScale.x, 2);
			Assert.False(piece.touchable);
			Assert.Equal(1, solved);
		}
	}

	[Fact]
	public void ColliderHitByItsTargetFiresTheAction()
	{
		ColliderListener hole = null, wall = null;
		Collider2D ball = null, stone = null;
		int hits = 0;
		using (Room(t =>
		{
			hole = Build.Node("Hole", t, 0f, 0f, 100f, 100f).AddComponent<ColliderListener>();
			wall = Build.Node("Wall", t, 0f, 200f, 100f, 100f).AddComponent<ColliderListener>();
			ball = Build.Node("Ball", t, 0f, -200f, 50f, 50f).AddComponent<Collider2D>();
			stone = Build.Node("Stone", t, 100f, -200f, 50f, 50f).AddComponent<Collider2D>();
			foreach (ColliderListener listener in new[] { hole, wall })
			{
				listener.gameObject.AddComponent<Collider2D>();
				listener.target = ball.gameObject;
				listener.onAction.AddPersistentListener(() => hits++);
			}
			wall.disableAfterCollision = false;
		}))
		{
			// A trigger from the stone fires nothing because only the ball is the target. Hole
			// fires once for the ball's two entries, while wall, with disableAfterCollision off,
			// fires for both of its collisions, giving a total of 3.
			EngineHost.SendPhysicsMessage(hole.gameObject, "OnTriggerEnter2D", stone);
			Assert.Equal(0, hits);
			EngineHost.SendPhysicsMessage(hole.gameObject, "OnTriggerEnter2D", ball);
			EngineHost.SendPhysicsMessage(hole.gameObject, "OnTriggerEnter2D", ball);
			Assert.Equal(1, hits);
			EngineHost.Collide(wall.gameObject, ball.gameObject);
			EngineHost.Collide(wall.gameObject, ball.gameObject);
			Assert.Equal(3, hits);
		}
	}

	[Fact]
	public void SwipingLeftOrRightFiresThatSidesEvent()
	{
		Swipe2SidesListener swipe = null;
		int left = 0, right = 0;
		using (Room(t =>
		{
			swipe = Piece<Swipe2SidesListener>(t, 0f, 0f, 300f);
			swipe.side1Event.AddPersistentListener(() => left++);
			swipe.side2Event.AddPersistentListener(() => right++);
		}))
		{
			// A mostly horizontal drag to the left fires side1, and one to the right fires side2.
			EngineHost.Drag(At(swipe), At(swipe, -120f, 10f));
			Assert.Equal((1, 0), (left, right));
			EngineHost.Drag(At(swipe), At(swipe, 120f, 10f));
			Assert.Equal((1, 1), (left, right));
		}
	}

	[Fact]
	public void SwipingTowardsATargetFiresItsEvent()
	{
		SwipeTargetsListener swipe = null;
		var fired = new int[3];
		using (Room(t =>
		{
			swipe = Piece<SwipeTargetsListener>(t, 0f, 0f, 300f);
			swipe.angles = new[] { 0f, 120f, 240f };
			swipe.events = new UnityEvent[3];
			for (int i = 0; i < 3; i++)
			{
				int n = i;
				swipe.events[i] = new UnityEvent();
				swipe.events[i].AddPersistentListener(() => fired[n]++);
			}
		}))
		{
			// The expected counts show that a rightward swipe fires the event at index 1 (angle
			// 120), and a mostly leftward swipe fires the one at index 2 (angle 240).
			EngineHost.Drag(At(swipe), At(swipe, 100f, 0f));
			Assert.Equal(new[] { 0, 1, 0 }, fired);
			EngineHost.Drag(At(swipe), At(swipe, -100f, 20f));
			Assert.Equal(new[] { 0, 1, 1 }, fired);
		}
	}

	[Fact]
	public void SwipeAngleAddsTheTurnAccurateModeSkipsPerpendicularAndTheThresholdTimesIt()
	{
		Swipe2SidesListener swipe = null;
		SwipeTargetsListener narrow = null;
		int left = 0, right = 0, target = 0;
		using (Room(t =>
		{
			swipe = Piece<Swipe2SidesListener>(t, 0f, 200f, 300f);
			swipe.accurate = true;
			swipe.swipeThreshold = 50;
			swipe.side1Event.AddPersistentListener(() => left++);
			swipe.side2Event.AddPersistentListener(() => right++);
			narrow = Piece<SwipeTargetsListener>(t, 0f, -250f, 300f);
			narrow.angles = new[] { 0f, 120f };
			narrow.angleRange = 20f;
			narrow.events = new[] { new UnityEvent(), new UnityEvent() };
			narrow.events[1].AddPersistentListener(() => target++);
		}))
		{
			// In accurate mode, purely vertical swipes, which are perpendicular to the two sides,
			// fire neither event.
			EngineHost.Drag(At(swipe), At(swipe, 0f, -100f));
			EngineHost.Drag(At(swipe), At(swipe, 0f, 100f));
			Assert.Equal((0, 0), (left, right));

			// With swipeThreshold 50, a held move of 40 does not fire, but at 60 side1 fires
			// before the pointer is released.
			EngineHost.PointerDown(At(swipe));
			EngineHost.PointerMove(At(swipe, -40f, 0f));
			Assert.Equal(0, left);
			EngineHost.PointerMove(At(swipe, -60f, 0f));
			Assert.Equal(1, left);
			EngineHost.PointerUp(At(swipe, -60f, 0f));
			// A 30-unit drag, below the threshold, still fires side2 on release, so the threshold
			// sets when a swipe fires rather than whether it fires.
			EngineHost.Drag(At(swipe), At(swipe, 30f, 0f));
			Assert.Equal((1, 1), (left, right));

			// Turning the listener by 90 degrees makes a downward swipe count as side1.
			swipe.rotation = 90f;
			EngineHost.Drag(At(swipe), At(swipe, 0f, -100f));
			Assert.Equal(2, left);

			// With angleRange 20, the straight-right drag misses the target at 120, and the (100,
			// -50) drag hits it.
			EngineHost.Drag(At(narrow), At(narrow, 100f, 0f));
			Assert.Equal(0, target);
			EngineHost.Drag(At(narrow), At(narrow, 100f, -50f));
			Assert.Equal(1, target);
		}
	}

	[Fact]
	public void ShakeOrCtrlTFiresTheShakeListenerOnce()
	{
		ShakeListener shake = null, keys = null;
		int shakes = 0, keyShakes = 0;
		using (Room(t =>
		{
			shake = Build.Node("Shake", t).AddComponent<ShakeListener>();
			shake.onAction.AddPersistentListener(e => shakes++);
			keys = Build.Node("Keys", t).AddComponent<ShakeListener>();
			keys.onAction.AddPersistentListener(e => keyShakes++);
			// Keys starts disabled so that the acceleration part of the test cannot fire it.
			keys.enabled = false;
		}))
		{
			try
			{
				// A steady acceleration of -1 on y for a second fires nothing. Adding 1.5 on x
				// fires once and then disables the listener.
				EngineHost.SetAcceleration(new Vector3(0f, -1f, 0f));
				GameFixture.Play(1f);
				Assert.Equal(0, shakes);
				EngineHost.SetAcceleration(new Vector3(1.5f, -1f, 0f));
				GameFixture.Play(0.5f);
				Assert.Equal(1, shakes);
				Assert.False(shake.enabled);

				// Acceleration is cleared before keys is enabled, so only the held Ctrl+T can fire
				// it, once, in a single frame.
				EngineHost.SetAcceleration(Vector3.zero);
				keys.enabled = true;
				EngineHost.SetKey(KeyCode.LeftControl, true);
				EngineHost.SetKey(KeyCode.T, true);
				EngineHost.Frame(1f / 30f);
				Assert.Equal(1, keyShakes);
			}
			finally
			{
				ReleaseSensors();
			}
		}
	}

	[Fact]
	public void ShakeNeedsHalfTheRequiredShakeOnOneAxisAndWaitsHalfASecondToFireAgain()
	{
		int shakes = 0;
		using (Room(t =>
		{
			ShakeListener shake = Build.Node("Shake", t).AddComponent<ShakeListener>();
			shake.disableOnAction = false;
			shake.onAction.AddPersistentListener(e => shakes++);
		}))
		{
			try
			{
				// A value of 0.95 on x alone does not fire, but 1.2 on z does.
				EngineHost.SetAcceleration(new Vector3(0.95f, 0f, 0f));
				EngineHost.Frame(1f / 30f);
				Assert.Equal(0, shakes);
				EngineHost.SetAcceleration(new Vector3(0f, 0f, -1.2f));
				EngineHost.Frame(1f / 30f);
				Assert.Equal(1, shakes);

				// With disableOnAction off, holding Ctrl+T does not fire again after 0.3 s but
				// does by 0.6 s, so repeats wait about half a second.
				EngineHost.SetKey(KeyCode.LeftControl, true);
				EngineHost.SetKey(KeyCode.T, true);
				GameFixture.Play(0.3f);
				Assert.Equal(1, shakes);
				GameFixture.Play(0.3f);
				Assert.Equal(2, shakes);
			}
			finally
			{
				ReleaseSensors();
			}
		}
	}

	[Fact]
	public void TiltMovesARectWithinItsBoundsOrPushesABody()
	{
		AccelerometerListener ball = null, body = null;
		using (Room(t =>
		{
			ball = Build.Node("Ball", t, 0f, 0f, 20f, 20f).AddComponent<AccelerometerListener>();
			ball.action = AccelerometerListener.Action.Move;
			ball.scale = 3f;
			ball.bounds = Build.Node("Tray", t, 0f, 0f, 200f, 200f).AddComponent<Norvaren.Bounds>();
			body = Build.Node("Body", t, 0f, 300f).AddComponent<AccelerometerListener>();
			body.gameObject.AddComponent<Rigidbody2D>();
			body.action = AccelerometerListener.Action.MoveRigidbody;
			body.scale = 4f;
		}))
		{
			try
			{
				// One frame of (1, -0.5) moves the ball by scale 3 to (3, -1.5) and gives the body
				// a velocity of (2, -1).
				EngineHost.SetAcceleration(new Vector3(1f, -0.5f, 0f));
				EngineHost.Frame(1f / 30f);
				var rect = (RectTransform)ball.transform;
				Near(new Vector2(3f, -1.5f), rect.anchoredPosition);
				Near(new Vector2(2f, -1f), body.GetComponent<Rigidbody2D>().velocity);
				// At 3 per frame for 90 more frames, x would pass 270 and y would pass 135, so
				// both stop at the edge of the 200 by 200 tray, at ±100.
				GameFixture.Play(3f);
				Near(new Vector2(100f, -100f), rect.anchoredPosition);
			}
			finally
			{
				ReleaseSensors();
			}
		}
	}

	[Fact]
	public void RubbingDustFadesItAndFiresWhenClean()
	{
		RubListenner dust = null;
		int cleaned = 0;
		using (Room(t =>
		{
			GameObject go = Build.Node("Dust", t, 0f, 0f, 200f, 200f);
			Build.Image(go);
			Build.Element<Touchable>(go);
			dust = go.AddComponent<RubListenner>();
			dust.targetValue = 6f;
			dust.disableTouch = true;
			dust.onAction.AddPersistentListener(() => cleaned++);
			// With a targetValue of 6 and the alpha modifier's target of 0, three strokes bring
			// alpha to 0.5, halfway there.
			go.AddComponent<RubListennerAlphaModifier>().targetValue = 0f;
			Build.Adapt(go);
		}))
		{
			Rub(dust, 3);
			Assert.Equal(0.5f, dust.image.color.a, 2);
			Assert.Equal(0, cleaned);
			// Three more strokes reach the target and fire once, and because disableTouch is set,
			// the image's raycastTarget is turned off.
			Rub(dust, 3);
			Assert.Equal(1, cleaned);
			Assert.False(dust.image.raycastTarget);
		}
	}

	/// <summary>In level 1 (the inventory is the game scene's), reached and left through the
	/// game's flow.</summary>
	[Fact]
	public void RubCountsOnlyMovesOverItWhileItsItemIsActive()
	{
		RubListenner glass = null;
		InventoryItem cloth = null;
		GameFixture.InGame(() =>
		{
			using (Room(t =>
			{
				cloth = Piece<InventoryItem>(t, 0f, 300f);
				GameObject go = Build.Node("Glass", t, 0f, -100f, 200f, 200f);
				Build.Image(go);
				glass = Build.Element<RubListenner>(go);
				glass.targetEntity = cloth;
			}))
			{
				// Rubbing counts nothing before the cloth is the active item.
				Rub(glass, 3);
				Assert.Equal(0f, glass.Percent);
				EngineHost.Tap(cloth.gameObject);
				GameFixture.Play(1f);
				// Tapping the cloth and calling ToggleActive on its slot make it the active item,
				// after which three strokes give a Percent of 0.03.
				InventoryManager.Inst.GetItemSlot(cloth).ToggleActive();
				Rub(glass, 3);
				Assert.Equal(0.03f, glass.Percent, 3);

				// A stroke that ends 150 above the centre, outside the 200 by 200 glass, adds
				// nothing.
				EngineHost.PointerDown(At(glass, 30f, 10f));
				GameFixture.Play(0.2f);
				EngineHost.PointerMove(At(glass, 0f, 150f));
				EngineHost.Frame(1f / 30f);
				EngineHost.PointerUp(At(glass, 0f, 150f));
				Assert.Equal(0.03f, glass.Percent, 3);
			}
		});
	}

	[Fact]
	public void UpdateListenerFiresEveryFrame()
	{
		int frames = 0;
		using (Room(t => Build.Node("Ticker", t).AddComponent<UpdateListener>().onUpdate.AddPersistentListener(e => frames++)))
		{
			// The counter is reset because Room's own frame already ran the listener. At 30 frames
			// per second, 0.2 s is 6 frames.
			frames = 0;
			GameFixture.Play(0.2f);
			Assert.Equal(6, frames);
		}
	}

	[Fact]
	public void PressButtonReportsDownHoldAndUpAsThePointerComesAndGoes()
	{
		PressButton button = null;
		var log = new List<string>();
		using (Room(t =>
		{
			button = Piece<PressButton>(t, 0f, 0f);
			button.onDown.AddPersistentListener(e => log.Add("down"));
			button.onUp.AddPersistentListener(e => log.Add("up"));
			button.onPress.AddPersistentListener(e => log.Add("hold"));
		}))
		{
			// Holding for two frames logs two holds. Moving off logs up, coming back logs down
			// with no hold in between, and the release logs up.
			EngineHost.PointerDown(At(button));
			GameFixture.Play(2f / 30f);
			EngineHost.PointerMove(At(button, 0f, 200f));
			EngineHost.Frame(1f / 30f);
			EngineHost.PointerMove(At(button));
			EngineHost.PointerUp(At(button));
			Assert.Equal("down hold hold up down up", string.Join(" ", log));
		}
	}

	[Fact]
	public void ParticlesPlayAtTheTouchAndFollowItUntilRelease()
	{
		ParticleSystem sparks = null;
		using (Room(t =>
		{
			sparks = Build.Node("Sparks", t).AddComponent<ParticleSystem>();
			sparks.transform.position = new Vector3(0f, 0f, 5f);
			t.gameObject.AddComponent<ParticlesOnTouch>().particleSystem = sparks;
		}))
		{
			// The particles start one frame after the press, not on the first frame.
			EngineHost.PointerDown(new Vector2(100f, 200f));
			EngineHost.Frame(1f / 30f);
			Assert.False(sparks.isPlaying);
			EngineHost.Frame(1f / 30f);
			Assert.True(sparks.isPlaying);
			// The particles follow the pointer on x and y while keeping their z of 5, and they
			// stop after release.
			EngineHost.PointerMove(new Vector2(150f, 250f));
			EngineHost.Frame(1f / 30f);
			Assert.True(new Vector3(150f, 250f, 5f) == sparks.transform.position);
			EngineHost.PointerUp(new Vector2(150f, 250f));
			EngineHost.Frame(1f / 30f);
			Assert.False(sparks.isPlaying);
		}
	}

	[Fact]
	public void RaycastFilterLetsTouchesThroughUnlessItBlocks()
	{
		PressButton button = null;
		RaycastFilter glass = null;
		int downs = 0;
		using (Room(t =>
		{
			button = Piece<PressButton>(t, 0f, 0f);
			button.onDown.AddPersistentListener(e => downs++);
			glass = Build.Node("Glass", t, 0f, 0f, 300f, 300f).AddComponent<RaycastFilter>();
			Build.Image(glass.gameObject);
		}))
		{
			// While blockRaycasts is off, the tap reaches the button under the glass; once it is
			// on, the tap is stopped.
			EngineHost.Tap(button.gameObject);
			Assert.Equal(1, downs);
			glass.blockRaycasts = true;
			EngineHost.Tap(button.gameObject);
			Assert.Equal(1, downs);
		}
	}

	[Fact]
	public void ResolutionSetterStretchesTheCameraToTheReferenceSize()
	{
		Camera camera = null;
		using (Room(t =>
		{
			camera = Build.Node("Camera", t).AddComponent<Camera>();
			camera.orthographicSize = 500f;
			camera.gameObject.AddComponent<ResolutionSetter>().changeResolution = true;
		}))
		{
			// An m11 of 2/1000 follows from the orthographicSize of 500, and an m00 of 2/600 gives
			// a half width of 300, which is an aspect of 0.6.
			Assert.Equal(2f / 600f, camera.projectionMatrix.m00, 5);
			Assert.Equal(2f / 1000f, camera.projectionMatrix.m11, 5);
		}
	}
}
