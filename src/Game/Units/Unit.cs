/*
 * Drives one grid-territory unit, either the player (a UserInputUnitController) or a bot. The unit
 * moves every frame, leaves a trail when it steps off its own territory, and turns the enclosed
 * area into territory when the trail reaches home again. Awake sets up the subsystems in a fixed
 * order. Update moves the unit and sets the outline color. FixedUpdate, optionally throttled,
 * starts a coroutine that samples the grid cell under the unit and then runs the territory and
 * trail checks; bots are delayed by a number of frames equal to their index in the gameplay unit
 * list. StartDie clears the unit's grid cells and trail, then scales the unit to zero and destroys
 * it. Other code learns of spawn, capture, death and despawn through GameMessenger broadcasts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Classes.Core;
using Assets.Classes.Core.Effects;
using Assets.Classes.Core.Events;
using Assets.Classes.Core.States;
using Assets.Classes.Game.Grid;
using Assets.Classes.Game.Effects;
using Assets.Classes.Game.CollisionDetection;
using Assets.Classes.Game.Customization.Emoji;
using Assets.Classes.Game.Customization.Names;
using Assets.Classes.Game.Customization.Colors;
using Assets.Classes.Game.Grid.Algorithms;
using Assets.Classes.Game.Grid.UtilClasses;
using Assets.Classes.Game.PowerUps;
using DG.Tweening;
using Assets.Classes.Game.GameStates;
using Assets.Classes.Game.Skills;
using Assets.Classes.Game.UI.GameplayUI;
using UnityEngine.UI;
using Assets.Classes.Foundation.Extensions;
using Assets.Classes.Game.EasterEgg;
using Assets.Classes.Game.Gfx;


namespace Assets.Classes.Game.Units
{
	/// <summary>
	/// Implements IGameCollisionHandler to receive collisions. It is also an IUnitAlphaHandler, and
	/// InitializeAlpha registers the unit as one of its own alpha handlers.
	/// </summary>
	public class Unit : MonoBehaviour, IGameCollisionHandler, IUnitAlphaHandler
	{
		public UnitType Type;
		public EmojiBlinker EmojiBlinker;
		
		/// <summary>
		/// Captured in Awake. The death and diamond scale tweens reset to this value before they
		/// start, so interrupting one tween with another doesn't compound the scale.
		/// </summary>
		Vector3 initialScale;
		Tween currentScaleTween;
		/// <summary>
		/// Filled through the public Add/RemoveTerritoryElement overloads, which create the list on
		/// first use. UpdateTerritory reads it every fixed step.
		/// </summary>
		List<IGridElement> TerritoryElements;
		/// <summary>
		/// Lets UpdateMovementIfNeeded snap to the target angle on the first moving frame instead
		/// of smoothing from a stale angle.
		/// </summary>
		bool prevFrameIsInMovement;
		/// <summary>
		/// Velocity state that Mathf.SmoothDampAngle keeps from frame to frame.
		/// </summary>
		float rotationVelocity;
		
		/// <summary>
		/// Darkening amount passed to GameColors.GetDarkerColor, both when the outline is first
		/// built and when invincibility ends.
		/// </summary>
		public float OutlineDarkerOffset = 0.06f;
		
		/// <summary>
		/// Seconds between StartDie and the shrink to zero, which is scheduled with Invoke.
		/// </summary>
		public float DeathScaleDelay = 0.1f;
		public float DeathScaleTime = 0.2f;
		public Ease DeathScaleEase = Ease.OutBack;
		
		public float MovementSpeed = 1f;
		/// <summary>
		/// Ramped up and back down by StartSpeedMultiplier, which first resets it to 1.
		/// </summary>
		public float MovementSpeedMultiplier = 1f;
		public float RotationTime = 0.2f;
		
		/// <summary>
		/// Set in InitializeController. If more than one player-controlled unit wakes, the last one
		/// to wake is kept.
		/// </summary>
		public static Unit Player { get; private set; }
		/// <summary>
		/// Shared by every unit. Each bot takes the current value and then increments it, so bots
		/// get 0, 1, 2… in Awake order.
		/// </summary>
		public static int CurrentLastPlayerId { get; private set; }
		public int Id { get; private set; }
		
		/// <summary>
		/// Event names broadcast through FireEvent, with this unit as the argument.
		/// </summary>
		public const string UnitSpawnedEN = "UnitSpawned";
		public const string UnitDespawnedEN = "UnitDespawned";
		public const string TerritoryCapturedEN = "UnitTerritoryCaptured";
		public const string DeathStartedEN = "UnitDeathStarted";
		
		public Text UIName;
		Color initialNameColor;
		
		/// <summary>
		/// InitializeName can run many times, through UpdateName and RenameIfAIPlayer. This flag
		/// keeps the first layout captured, so a later call made while the name is minimized
		/// doesn't overwrite it.
		/// </summary>
		bool nameInitialPositionAndScaleInitialized;
		Vector3 initialNamePosition;
		Vector3 initialNameScale;
		
		/// <summary>
		/// Supplies the anchored position and scale of the minimized name. If it or UIName is null,
		/// minimize and maximize do nothing.
		/// </summary>
		public RectTransform UINameMinimazedAnchor;
		Sequence currentNameTween;
		Tween currentSquareGlobalScaleTween;

		/// <summary>
		/// Optional throttle for FixedUpdate. When it is null, every physics step runs the grid
		/// logic.
		/// </summary>
		public UnitUpdateTimeChecker FixedUpdateTimeChecker;

		/// <summary>
		/// Must run after InitializeController, because IsControlledByPlayer is only set there.
		/// </summary>
		void InitializeId()
		{
			if (IsControlledByPlayer)
			{
				Id = 99;
			}
			else
			{
				// Post-increment: with the counter at 3, this unit gets Id 3 and the counter
				// becomes 4.
				Id = CurrentLastPlayerId++;
			}
		}

		public Color Color { get; set; }

		void InitializeColor()
		{
			Color = SingletonEntity<GameColors>.Instance.GetColorForUnit(this);
		}

		/// <summary>
		/// Recomputes the color and then rebuilds the outline from it. The outline is derived from
		/// Color, so the two calls have to stay in this order.
		/// </summary>
		public void ResetColorAddictive()
		{
			InitializeColor();
			InitializeOutline();
		}
		
		public SpriteRenderer EmojiRenderer { get; private set; }
		public EmojiData CurrentEmoji { get; private set; }
		
		void SetSprite(Sprite s)
		{
			EmojiRenderer.sprite = s;
		}
		
		/// <summary>
		/// The blinker is shown only for blinkable emoji, and it receives that emoji's blink data.
		/// </summary>
		void SetEmoji(EmojiData d)
		{
			CurrentEmoji = d;
			SetSprite(d.Sprite);
			
			if (d.IsBlinkable)
			{
				EmojiBlinker.gameObject.SetActive(true);
				EmojiBlinker.SetBlinkData(d.BlinkData);
			}
			else
			{
				EmojiBlinker.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Switches to the dead sprite unless there is no current emoji or the emoji sets
		/// NoDeathSprite. The blinker, if one is assigned, is hidden in every case.
		/// </summary>
		void SetDeadEmoji()
		{
			if (CurrentEmoji != null)
			{
				bool shoulSetDeadEmoji = !CurrentEmoji.NoDeathSprite;
				
				if (shoulSetDeadEmoji)
				{
					Sprite deadSprite = SingletonEntity<EmojiDatabase>.Instance.GetDeadSpriteForEmoji(CurrentEmoji);
					SetSprite(deadSprite);
				}
			}
			
			if (EmojiBlinker != null)
			{
				EmojiBlinker.gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// Player units follow changes to the global player emoji; bots ignore them.
		/// </summary>
		void OnCurrentPlayerEmojiChanged()
		{
			if (IsControlledByPlayer)
			{
				SetEmoji(SingletonEntity<EmojiDatabase>.Instance.CurrentPlayerEmoji);
			}
		}
		
		/// <summary>
		/// The renderer comes from this GameObject. The player takes the current player emoji and a
		/// bot takes a random bot emoji. The listener added here is removed in ShutdownEmoji when
		/// the unit is destroyed.
		/// </summary>
		void InitializeEmoji()
		{
			EmojiRenderer = GetComponent<SpriteRenderer>();
			
			EmojiData targetEmojiData = null;
			
			if (IsControlledByPlayer)
			{
				targetEmojiData = SingletonEntity<EmojiDatabase>.Instance.CurrentPlayerEmoji;
			}
			else
			{
				targetEmojiData = SingletonEntity<EmojiDatabase>.Instance.GetRandomEmojiHolderForCarrier(EmojiCarrier.Bot).Data;
			}
			
			SetEmoji(targetEmojiData);
			
			GameMessenger.AddListener("CurrentPlayerEmojiChanged", OnCurrentPlayerEmojiChanged);
		}
		
		void ShutdownEmoji()
		{
			GameMessenger.RemoveListener("CurrentPlayerEmojiChanged", OnCurrentPlayerEmojiChanged);
		}

		public SpriteRenderer OutlineSpriteRenderer { get; private set; }
		public Color DefaultOutlineColor { get; private set; }
		
		public Color OutlineColor
		{
			get
			{
				return OutlineSpriteRenderer.color;
			}
			
			set
			{
				OutlineSpriteRenderer.color = value;
			}
		}

		/// <summary>
		/// Runs every frame. It is skipped while the unit is invincible, so the color blink
		/// controls the outline during that time.
		/// </summary>
		void UpdateOutlineColorOffset()
		{
			if (IsInvinceable) return;
			
			bool trailEnabled = Trail.IsTrailEnabled;
			
			// Outline color is default when trail is disabled
			if (!trailEnabled)
			{
				// Falls back to the darker color stored by InitializeOutline.
				OutlineColor = DefaultOutlineColor;
			}
			else
			{
				// Outline color is now equial to team color (taken from the trail) when playing with trail
				OutlineColor = Trail.TrailRenderer.startColor;
			}
		}
		
		/// <summary>
		/// Needs a child named "Outline" with a SpriteRenderer, and Color must already be set. The
		/// derived color is stored as the default that UpdateOutlineColorOffset returns to.
		/// </summary>
		void InitializeOutline()
		{
			OutlineSpriteRenderer = transform.Find("Outline").GetComponent<SpriteRenderer>();
			OutlineColor = GameColors.GetDarkerColor(Color, OutlineDarkerOffset);
			DefaultOutlineColor = OutlineColor;
		}
		
		public UnitController Controller { get; private set; }
		public bool IsControlledByPlayer { get; private set; }
		
		/// <summary>
		/// The controller's concrete type decides whether this is the player. Id, color, name and
		/// emoji all depend on that.
		/// </summary>
		void InitializeController()
		{
			Controller = GetComponent<UnitController>();
			IsControlledByPlayer = (Controller is UserInputUnitController);
			
			if (IsControlledByPlayer)
			{
				Player = this;
			}
		}
		
		public UnitCollisionCalculationResult PrevFrameGridCollisionResult { get; private set; }
		public UnitCollisionCalculationResult ThisFrameGridCollisionResult { get; private set; }
		
		/// <summary>
		/// Samples the grid at the unit's center point only.
		/// </summary>
		public UnitCollisionCalculationResult CalculateGridCollision()
		{
			UnitCollisionCalculationResult result = new UnitCollisionCalculationResult(this);
			
			result.Center = GridCollisionProbe.Create(transform.position);
			
			return result;
		}
		
		/// <summary>
		/// Shifts the current sample into the previous slot. On the first fixed step the previous
		/// sample is null, and UpdateTerritory and UpdateTrail treat that as moving to a new cell.
		/// </summary>
		void UpdateGridCollision()
		{
			UnitCollisionCalculationResult resultCurrent = CalculateGridCollision();
			
			PrevFrameGridCollisionResult = ThisFrameGridCollisionResult;
			ThisFrameGridCollisionResult = resultCurrent;
		}

		public void OnCollisionWithPowerUp(PowerUpBase p)
		{
			// Dead units can't collect power-ups.
			if (IsDeath) return;
			GameState<Gameplay>.Instance.ResolveUnitPowerUpCollect(this, p);
		}

		/// <summary>
		/// There are three cases. If this unit is both killer and victim, it is resolved as a
		/// victim and dies. If it is only the killer, only the killer resolution runs and the unit
		/// survives. In every other case it is handled as the victim and dies with the reason taken
		/// from the collision.
		/// </summary>
		public void OnGameCollision(GameCollision collision)
		{
			bool isDeathIsSuicude = 
				collision.Killer == this
				&& collision.Victim == this;

			if (isDeathIsSuicude)
			{
				GameState<Gameplay>.Instance.ResolveUnitCollisionVictim(this, collision);
				
				UnitDieReason dieReason = GameState<Gameplay>.Instance.GetUnitDieReasonByCollision(collision);
				StartDie(dieReason);
			}
			else
			{
				if (collision.Killer == this)
				{
					// Killer
					
					GameState<Gameplay>.Instance.ResolveUnitCollisionKiller(this, collision);
				}
				else
				{
					// Victim
					
					GameState<Gameplay>.Instance.ResolveUnitCollisionVictim(this, collision);
					
					UnitDieReason dieReason = GameState<Gameplay>.Instance.GetUnitDieReasonByCollision(collision);
					StartDie(dieReason);
				}
			}
		}

		/// <summary>
		/// Kill(false) stops the tween where it is, without jumping to its end value.
		/// </summary>
		void KillCurrentScaleTween()
		{
			bool shouldKillScaleTween = currentScaleTween != null;
			
			if (shouldKillScaleTween)
			{
				currentScaleTween.Kill(false);
				currentScaleTween = null;
			}
		}

		/// <summary>
		/// Called by name from StartDie's Invoke. It shrinks the unit from its initial scale to
		/// zero and destroys the GameObject on completion.
		/// </summary>
		void StartDeathScale()
		{
			KillCurrentScaleTween();
			
			transform.localScale = initialScale;
			
			currentScaleTween = transform.DOScale(Vector3.zero, DeathScaleTime)
				.SetEase(DeathScaleEase)
				.OnComplete(OnDeathScaleComplete);
		}
		
		/// <summary>
		/// A pulse. With an initial scale of 1, it grows to 1.25 over 0.1 s and, as a two-loop
		/// yoyo, comes back to 1 over another 0.1 s.
		/// </summary>
		public void StartDiamondCollectScale()
		{	
			KillCurrentScaleTween();
			
			transform.localScale = initialScale;
			
			float scaleMultiplier = 1.25f;
			
			Vector3 targetScale = transform.localScale * scaleMultiplier;
			var t = transform.DOScale(targetScale, 0.1f);
			t.SetEase(Ease.InSine);
			
			t.SetLoops(2, LoopType.Yoyo);
			
			currentScaleTween = t;
		}

		void InitializeScale()
		{
			initialScale = transform.localScale;
		}

		/// <summary>
		/// Only the player can ignore collisions, and only while IsGoodmode is on.
		/// </summary>
		public bool ShouldIgnoreCollisions
		{
			get
			{
				if (!IsControlledByPlayer) return false;
				
				return IsGoodmode;
			}
		}

		public bool IsGoodmode { get; private set; }

		/// <summary>
		/// For the player unit, each press of G flips IsGoodmode.
		/// </summary>
		void UpdateGodmode()
		{
			if (IsControlledByPlayer)
			{
				bool isGoodCheatRequested = Input.GetKeyDown(KeyCode.G);
				
				if (isGoodCheatRequested)
				{
					IsGoodmode = !IsGoodmode;
				}
			}
		}
		
		public bool IsDeath { get; private set; }

		void OnDeathScaleComplete()
		{
			Destroy(gameObject);
		}
		
		/// <summary>
		/// Safe to call repeatedly, because IsDeath stops later calls. The steps are: stop the
		/// speed and square tweens, end invincibility (which restores the outline and name colors),
		/// show the dead emoji, clear grid cells and trail, stop movement, and schedule the shrink.
		/// The death event fires last.
		/// </summary>
		public void StartDie(UnitDieReason dieReason)
		{
			if (IsDeath) return;
			
			IsDeath = true;
			
			KillCurrentSpeedMultiplierTween();
			
			KillCurrentSquareGlobalScaleTween();
			
			StopInvinceable();

			SetDeadEmoji();
			
			// The unit's cells are collected into an array first, so the set passed for removal is
			// fixed before the grid changes.
			IGridElement[] allUnitElements = SingletonEntity<GameGrid>.Instance.GetElemetsCreatedByUnit(this).ToArray();
			
			SingletonEntity<GameGrid>.Instance.RemoveElementsWithHideAnimationForVisibleElements(allUnitElements);
			
			Trail.KillTrail();
			IsInMovement = false;
			Invoke("StartDeathScale", DeathScaleDelay);
			
			if (IsControlledByPlayer)
			{
				GameEffectsImplementationBase<IOGameEffects>.ImplementationInstance.PlayerDieEffect(dieReason);
			}
			
			FireEvent(DeathStartedEN);
		}
		
		/// <summary>
		/// Returns the live list, creating it empty if needed, so callers never receive null.
		/// </summary>
		public List<IGridElement> GetTerritoryElements()
		{
			if (TerritoryElements == null)
			{
				TerritoryElements = new List<IGridElement>();
			}
			
			return TerritoryElements;
		}
		
		public void AddTerritoryElement(IGridElement e)
		{
			if (TerritoryElements == null)
			{
				TerritoryElements = new List<IGridElement>();
			}
			
			TerritoryElements.Add(e);
		}
		
		public void RemoveTerritoryElement(IGridElement e)
		{
			if (TerritoryElements == null)
			{
				TerritoryElements = new List<IGridElement>();
			}
			
			TerritoryElements.Remove(e);
		}
		
		/// <summary>
		/// If no tracked element is UnitTerritory, the unit dies as a suicide. Because All returns
		/// true for an empty list, losing every element also kills it. Otherwise, each time the
		/// unit enters a new cell that is empty or was created by another unit, that cell is
		/// resolved and then becomes this unit's semi territory.
		/// </summary>
		void UpdateTerritory()
		{
			if (IsDeath) return;
			
			bool shouldKillUnit = TerritoryElements.All(element => (element.Type != GridElementType.UnitTerritory));
			
			if (shouldKillUnit)
			{
				StartDie(UnitDieReason.Suicude);
				return;
			}
			
			UnitCollisionCalculationResult resultCurrent = ThisFrameGridCollisionResult;
			
			var indexOfCurrent = resultCurrent.Center.GridPoint;
			
			bool isMovedToNewIndex = PrevFrameGridCollisionResult == null 
				|| indexOfCurrent != PrevFrameGridCollisionResult.Center.GridPoint;
			
			if (!isMovedToNewIndex) return;
			
			GameGrid grid = GameGrid.Instance;
			IGridElement element = grid.GetElementAtIndex(indexOfCurrent);
			
			// Cells this unit already created, whether territory or semi territory, are left
			// alone.
			bool shouldMakeSemiTerritory = element == null || element.Creator != this;
			
			if (shouldMakeSemiTerritory)
			{
				GameState<Gameplay>.Instance.ResolveUnitSemiTerritoryCapture(this, element);
				SingletonEntity<GameGrid>.Instance.AddElement(indexOfCurrent, GridElementType.UnitSemiTerritory, this, Time.realtimeSinceStartup, true);
			}
		}
		
		/// <summary>
		/// This private overload writes a real territory cell into the grid at an index. The public
		/// IGridElement overload only updates the tracking list.
		/// </summary>
		void AddTerritoryElement(Vector3 index)
		{
			SingletonEntity<GameGrid>.Instance.AddElement(index, GridElementType.UnitTerritory, this, Time.realtimeSinceStartup, true);
		}
		
		/// <summary>
		/// Converts both kinds of points into territory: the points enclosed by the algorithm and
		/// the indices of the unit's semi-territory cells. The total count drives the player's UI
		/// animation and effect; for example, 12 enclosed points plus 5 trail cells gives 17. The
		/// outline fixer runs before the algorithm computes the enclosed points.
		/// </summary>
		void CaptureNewTerritory()
		{
			GameGrid grid = GameGrid.Instance;
			
			IEnumerable<IGridElement> semiTerritoryElements = grid
				.GetElemetsCreatedByUnit(this, new GridElementType[] { GridElementType.UnitSemiTerritory, GridElementType.UnitTerritory });
			
			UnitOutlineFixer.FixUnitOutlineIfNeeded(this);
			
			List<Vector3> capturedPoints = CaptureTerritoryAlgorithm2.GetCapturedPointsForUnit(this);
			
			foreach (var semiElement in semiTerritoryElements)
			{
				if (semiElement.Type == GridElementType.UnitSemiTerritory)
				{
					capturedPoints.Add(semiElement.Index);
				}
			}
			
			for (int i = 0; i < capturedPoints.Count; i++)
			{
				AddTerritoryElement(capturedPoints[i]);
			}
			
			GameState<Gameplay>.Instance.ResolveUnitTerritoryCapture(this);
			
			if (IsControlledByPlayer)
			{
				SingletonEntity<UICaptureAmount>.Instance.PlayCaptureAnimationIfNeeded(capturedPoints.Count);
			}
			
			FireEvent(TerritoryCapturedEN);
			
			if (IsControlledByPlayer)
			{
				GameEffectsImplementationBase<IOGameEffects>.ImplementationInstance.TerritoryCapturedEffect(capturedPoints.Count);
			}
		}

		void InitializeTerritory()
		{
		}
		
		public UnitTrail Trail { get; private set; }
		
		public IGridElement CurrentTrailStartElement { get; private set; }
		public IGridElement CurrentTrailEndElement { get; private set; }
		
		/// <summary>
		/// Acts only when the unit enters a new cell. The start and stop conditions can't both hold
		/// for one cell, because starting needs a cell that is not the unit's own territory and
		/// stopping needs a cell that is.
		/// </summary>
		void UpdateTrail()
		{
			if (IsDeath) return;
			
			UnitCollisionCalculationResult resultCurrent = ThisFrameGridCollisionResult;
			
			var indexOfCurrent = resultCurrent.Center.GridPoint;
			
			bool isMovedToNewIndex = PrevFrameGridCollisionResult == null 
				|| indexOfCurrent != PrevFrameGridCollisionResult.Center.GridPoint;
			
			if (!isMovedToNewIndex) return;
			
			IGridElement element = resultCurrent.GetCenterCollidedElement();
			
			// Start trail
			{
				// A semi-territory cell starts a trail whoever created it. A blocker starts one
				// only if it isn't foreign-created, because the foreign branch excludes blockers.
				bool trailShouldBeStarted = 
					
					// Trail is not started
					Trail.IsTrailEnabled == false
					
					// Current element is empty, foreign or semi territory
					&& (element == null
						|| (element.Type != GridElementType.Blocker && element.Creator != this)
						|| element.Type == GridElementType.UnitSemiTerritory)
				;
				
				if (trailShouldBeStarted)
				{
					// With no previous sample there is no start cell, so the first step never
					// starts a trail.
					if (PrevFrameGridCollisionResult == null) return;
					
					var prev = PrevFrameGridCollisionResult.GetCenterCollidedElement();
					CurrentTrailStartElement = prev;
					// The trail begins at the previous cell's world position, or at the unit's own
					// position if that cell was empty.
					Trail.StartTrail(prev != null ? prev.WorldPosition : transform.position);
				}
			}

			// Trail empty, stop trail
			{
				bool trailShouldBeStopped =
					
					// Trail is started
					Trail.IsTrailEnabled
					
					// Current element is user territory
					&& element != null
					&& element.Type == GridElementType.UnitTerritory
					
					// Territory captured by user
					&& element.Creator == this;
				
				if (trailShouldBeStopped)
				{
					// The end cell is recorded before the capture so it is available during
					// CaptureNewTerritory.
					Trail.StopTrail(false);
					
					CurrentTrailEndElement = element;
					
					CaptureNewTerritory();
					
					StartSquaresGlobalScale();
				}
			}
		}
		
		void InitializeTrail()
		{
			Trail = GetComponentInChildren<UnitTrail>();
		}

		/// <summary>
		/// Snaps the unit to the center of a grid cell while keeping its current z. The spawn event
		/// fires here, not in Awake.
		/// </summary>
		public void Positionate(Vector3 index)
		{
			var allegnedPosition = SingletonEntity<GameGrid>.Instance.CalculateGridElementWorldPosition(index);
			allegnedPosition.z = transform.GetPositionZ();
			
			transform.position = allegnedPosition;
			
			FireSpawnedEvent();
		}
		
		public List<IGridElement> MakeInitialTerritory(Vector3 centerIndex, GridElementsCollection territory)
		{
			return SingletonEntity<GameGrid>.Instance.AddElements(territory, centerIndex, this, Time.realtimeSinceStartup, false);
		}
		
		public List<IGridElement> MakeInitialTerritory(List<Vector3> territoryIndexes)
		{
			return SingletonEntity<GameGrid>.Instance.AddElements(territoryIndexes, GridElementType.UnitTerritory, this, Time.realtimeSinceStartup, false);
		}

		public bool IsInMovement { get; set; }
		
		public Vector3 CurrentMovementDirection { get; private set; }
		
		public float CurrentMovementAngle { get; private set; }
		
		/// <summary>
		/// Returns 0 when the unit isn't moving or the direction is zero. Example: moving with
		/// (0,1) gives Atan2(1,0) = 90 degrees. Since p2 is zero, the subtraction changes nothing.
		/// </summary>
		public float CalculateMovementAngleByDirection(Vector2 direction)
		{
			Vector2 p1 = direction;
			Vector2 p2 = Vector2.zero;
			
			bool noDirection = !IsInMovement || p1 == Vector2.zero;
			
			if (noDirection)
			{
				return 0;
			}
			
			var angleValue = Mathf.Atan2(p1.y - p2.y, p1.x - p2.x);
			return angleValue * Mathf.Rad2Deg;
		}
		
		/// <summary>
		/// The inverse mapping: 90 degrees gives (cos 90°, sin 90°), about (0,1).
		/// </summary>
		public Vector2 CalculateDirectionByMovementAngle(float angle)
		{
			var angleValue = angle * Mathf.PI / 180f;
			
			return new Vector2(Mathf.Cos(angleValue), Mathf.Sin(angleValue));
		}
		
		public void SetCurrentDirection(Vector3 direction)
		{
			CurrentMovementDirection = direction;
			CurrentMovementAngle = CalculateMovementAngleByDirection(direction);
		}

		/// <summary>
		/// The angle is smoothed toward the controller's direction with a smoothing time of
		/// RotationTime × deltaTime; at 60 fps with 0.2 that is about 0.0033 s. Example step: speed
		/// 1, multiplier 1, skill 1.5 and deltaTime 0.02 give 0.03 units, scaled again for bots in
		/// hardmode. Translate uses the transform's own space by default.
		/// </summary>
		void UpdateMovementIfNeeded()
		{
			if (!IsInMovement)
			{
				prevFrameIsInMovement = false;
				return;
			}
			
			Vector2 targetDirection = Controller.CurrentDirection;
			
			float targetAngle = CalculateMovementAngleByDirection(targetDirection);
			
			if (!prevFrameIsInMovement)
			{
				CurrentMovementAngle = targetAngle;
				CurrentMovementDirection = targetDirection;
			}
			
			CurrentMovementAngle = Mathf.SmoothDampAngle(CurrentMovementAngle, targetAngle, ref rotationVelocity, RotationTime * Time.deltaTime);
			
			CurrentMovementDirection = CalculateDirectionByMovementAngle(CurrentMovementAngle);
			
			float skillMultiplier = IsControlledByPlayer ? SingletonEntity<SkillsManager>.Instance.GetPlayerSpeedMultiplier() : 1f;
			
			Vector3 delta = MovementSpeed
				* CurrentMovementDirection
				* MovementSpeedMultiplier
				* skillMultiplier
				* Time.deltaTime;
			
			if (!IsControlledByPlayer && UnitHardmode.IsHardmodeEnabled)
			{
				delta *= UnitHardmode.HardmodeAIUnitSpeedMultiplier;
			}
			
			Vector3 posBefore = transform.position;
			
			transform.Translate(delta);
			
			// Aligns to the grid after translating, so the easter-egg controller receives the
			// movement after alignment.
			SingletonEntity<GameGrid>.Instance.AlignTransform(transform);
			
			Vector3 posAfter = transform.position;
			
			if (IsControlledByPlayer)
			{
				Vector3 frameDelta = posAfter - posBefore;
				SingletonEntity<EasterEggController>.Instance.ProcessPlayerMovement(frameDelta);
			}
			
			prevFrameIsInMovement = true;
		}
		
		void InitializeMovement()
		{
			// Called before IsInMovement is ever set, so the stored angle starts at 0 while the
			// direction is up.
			SetCurrentDirection(Vector3.up);
		}
		
		void FireEvent(string en)
		{
			GameMessenger.Broadcast(en, this);
		}
		
		void FireSpawnedEvent()
		{
			FireEvent(UnitSpawnedEN);
		}
		
		void FireDespawnedEvent()
		{
			FireEvent(UnitDespawnedEN);
		}
		
		public Sequence CurrentSpeedMultiplierSequence { get; private set; }
		
		/// <summary>
		/// Example: with multiplier 2, inTime 0.5, duration 3 and outTime 1, the value ramps from 1
		/// to 2 over 0–0.5 s, holds until 3.5 s, then returns to 1 by 4.5 s. Completion clears the
		/// sequence reference.
		/// </summary>
		public void StartSpeedMultiplier(float multiplier, float inTime, float duration, float outTime)
		{
			KillCurrentSpeedMultiplierTween();
			
			MovementSpeedMultiplier = 1f;
			
			Sequence seq = DOTween.Sequence();
			
			seq.Insert(0f, DOTween.To(() => MovementSpeedMultiplier, value => MovementSpeedMultiplier = value, multiplier, inTime));
			seq.Insert(0f + inTime + duration, DOTween.To(() => MovementSpeedMultiplier, value => MovementSpeedMultiplier = value, 1f, outTime));
			
			seq.OnComplete(OnSpeedMultiplierFinished);
			
			CurrentSpeedMultiplierSequence = seq;
		}
		
		public void KillCurrentSpeedMultiplierTween()
		{
			bool needToKill = CurrentSpeedMultiplierSequence != null;
			
			if (needToKill)
			{
				CurrentSpeedMultiplierSequence.Kill(false);
				CurrentSpeedMultiplierSequence = null;
			}
		}
		
		public void OnSpeedMultiplierFinished()
		{
			KillCurrentSpeedMultiplierTween();
		}
		
		/// <summary>
		/// Bots always show their name; for the player, the GameNames setting decides.
		/// </summary>
		public bool ShouldDisplayName
		{
			get
			{
				if (!IsControlledByPlayer)
				{
					return true;
				}
				
				return SingletonEntity<GameNames>.Instance.ShouldDisplayPlayerName;
			}
		}

		public string Name { get; private set; }
		
		/// <summary>
		/// Tolerates a missing UIName: the getter reads 0 and the setter does nothing. Only alpha
		/// changes; RGB is kept.
		/// </summary>
		public float UINameAlpha
		{
			get
			{
				if (UIName == null)
				{
					return 0;
				}
				
				return UIName.color.a;
			}
			
			set
			{
				if (UIName == null)
				{
					return;
				}
				
				UIName.color = UIName.color.WithAlpha(value);
			}
		}

		/// <summary>
		/// The tween isn't stored, so none of this class's kill methods stop it.
		/// </summary>
		public void AnimateNameAlpha(float from, float to, float time)
		{
			UINameAlpha = from;
			DOTween.To(() => UINameAlpha, value => UINameAlpha = value, to, time);
		}
		
		public Color UINameColor
		{
			get
			{
				return UIName.color;
			}
			
			set
			{
				UIName.color = value;
			}
		}
		
		/// <summary>
		/// Reads and writes the Shadow component on the name label. The getter reports false when
		/// there is none.
		/// </summary>
		public bool UINameShadowEnabled
		{
			get
			{
				var s = UIName.GetComponent<Shadow>();
				if (s != null)
				{
					return s.enabled;
				}
				
				return false;
			}
			
			set
			{
				var s = UIName.GetComponent<Shadow>();
				if (s != null)
				{
					s.enabled = value;
				}
			}
		}

		public void ResetNameColor()
		{
			if (UIName != null)
			{
				UIName.color = initialNameColor;
			}
		}

		void KillCurrentNameTween()
		{
			bool shouldKillNameTween = currentNameTween != null;
			
			if (shouldKillNameTween)
			{
				currentNameTween.Kill(false);
				currentNameTween = null;
			}
		}
		
		/// <summary>
		/// Jumps to the minimized layout and stops any running name tween.
		/// </summary>
		public void MinimazeName()
		{
			if (UIName == null || UINameMinimazedAnchor == null)
			{
				return;
			}
			
			UIName.rectTransform.anchoredPosition = UINameMinimazedAnchor.anchoredPosition;
			UIName.rectTransform.localScale = UINameMinimazedAnchor.localScale;
			
			KillCurrentNameTween();
		}
		
		/// <summary>
		/// Starts from the minimized layout and tweens position and scale in parallel back to the
		/// layout captured on the first InitializeName.
		/// </summary>
		public void MaximizeNameAnimated(float time)
		{
			if (UIName == null || UINameMinimazedAnchor == null)
			{
				return;
			}
			
			KillCurrentNameTween();
			
			MinimazeName();
			
			Sequence seq = DOTween.Sequence();
			seq.Insert(0, UIName.rectTransform.DOAnchorPos(initialNamePosition, time));
			seq.Insert(0, UIName.rectTransform.DOScale(initialNameScale, time));
			
			currentNameTween = seq;
		}

		public void RenameIfAIPlayer()
		{
			if (!IsControlledByPlayer)
			{
				InitializeName();
			}
		}
		
		public void UpdateName()
		{
			InitializeName();
		}
		
		/// <summary>
		/// Sets Name, the label and the GameObject name. initialNameColor is captured on every
		/// call, so ResetNameColor returns to the color seen at the last rename.
		/// </summary>
		void InitializeName()
		{
			Name = SingletonEntity<GameNames>.Instance.GetNameForUnit(this);
			
			if (UIName != null)
			{
				if (ShouldDisplayName)
				{
					UIName.enabled = true;
					
					bool updateTextIsNeeded = UIName.text != Name;
					if (updateTextIsNeeded)
					{
						UIName.text = Name;
					}
				}
				else
				{
					UIName.enabled = false;
				}
				
				initialNameColor = UIName.color;
				
				bool needInitializePostionAndScale = !nameInitialPositionAndScaleInitialized;
				
				if (needInitializePostionAndScale)
				{
					initialNamePosition = UIName.rectTransform.anchoredPosition;
					initialNameScale = UIName.rectTransform.localScale;
					
					nameInitialPositionAndScaleInitialized = true;
				}
			}
			
			gameObject.name = Name;
		}
		
		void ShutdownName()
		{	
		}

		public void LogUnitMessage(string message, LogType t = LogType.Log)
		{
			Debug.logger.Log(t, Name, message);
		}

		/// <summary>
		/// Uses the unit's Name as the log tag. When a subsystem is given, the message is prefixed
		/// as "[TypeName]: message".
		/// </summary>
		public void LogUnitMessage(UnitSubsystem subsystem, string message, LogType t = LogType.Log)
		{
			bool subsystemRefIsEmpty = subsystem == null;
			
			if (subsystemRefIsEmpty)
			{
				LogUnitMessage(message, t);
			}
			else
			{
				Debug.logger.Log(t, Name, string.Format("[{0}]: {1}", subsystem.GetType().Name, message));
			}
		}

		/// <summary>
		/// When true, both Update and FixedUpdate skip their work.
		/// </summary>
		public bool IsUpdateSuspended { get; set; }
		
		public float CurrentSquaresGlobalScale { get; private set; }
		
		void StartSquaresGlobalScale()
		{
		}
		
		void KillCurrentSquareGlobalScaleTween()
		{
			bool needToKill = currentSquareGlobalScaleTween != null;
			
			if (needToKill)
			{
				currentSquareGlobalScaleTween.Kill(false);
				currentSquareGlobalScaleTween = null;
			}
		}
		
		void InitializeSquaresGlobalScale()
		{
			CurrentSquaresGlobalScale = 1f;
		}

		public UnitColorBlink ColorBlink { get; private set; }
		public bool IsInvinceable { get; private set; }
		
		/// <summary>
		/// Cancels any pending stop first, so calling again restarts the full duration from now.
		/// The player also gets motion blur and power-up music for that duration.
		/// </summary>
		public void StartInvinceable(float duration)
		{
			CancelInvoke("StopInvinceable");
			
			ColorBlink.enabled = true;
			
			IsInvinceable = true;
			
			UINameShadowEnabled = true;
			
			if (IsControlledByPlayer)
			{
				SingletonEntity<InvincebleMotionBlur>.Instance.StartMB();
				SingletonEntity<PowerUpMusicManager>.Instance.StartMusic(duration);
			}
			
			Invoke("StopInvinceable", duration);
		}
		
		/// <summary>
		/// Also called from StartDie. It restores the outline to the darker color, refreshes the
		/// trail color and resets the name color, and for the player stops the blur and fades the
		/// music.
		/// </summary>
		public void StopInvinceable()
		{
			CancelInvoke("StopInvinceable");
			
			ColorBlink.enabled = false;
			
			IsInvinceable = false;
			
			ColorBlink.ForceStopAnimation();
			
			UINameShadowEnabled = false;
			
			OutlineColor = GameColors.GetDarkerColor(Color, OutlineDarkerOffset);
			Trail.RefreshColorIfNeeded();
			
			ResetNameColor();
			
			if (IsControlledByPlayer)
			{
				SingletonEntity<InvincebleMotionBlur>.Instance.StopMB();
				SingletonEntity<PowerUpMusicManager>.Instance.StopMusicWithFade();
			}
		}
		
		void InitializeInvinceable()
		{
			ColorBlink = GetComponent<UnitColorBlink>();
			ColorBlink.enabled = false;
		}

		public List<IUnitAlphaHandler> AlphaHandlers { get; private set; }
		public float CurrentAlpha { get; private set; }
		public Tween CurrentAlphaTween { get; private set; }
		public bool IsAlphaAnimationActive { get { return CurrentAlphaTween != null; } }
		
		/// <summary>
		/// Sets the starting alpha, then kills the old tween without forcing the handlers to
		/// opaque. The start, update and complete callbacks push the value to every handler.
		/// </summary>
		public void StartAlphaAnimation(float from, float to, float time)
		{
			CurrentAlpha = from;
			KillCurrentAlphaAnimation(false);
			CurrentAlphaTween = DOTween.To(() => CurrentAlpha, value => CurrentAlpha = value, to, time)
				.OnStart(OnAlphaStarted)
				.OnComplete(OnAlphaCompleted)
				.OnUpdate(OnAlphaUpdate);
		}
		
		/// <summary>
		/// When setAlphaTo1 is true, every handler is set fully opaque before the tween is killed.
		/// </summary>
		public void KillCurrentAlphaAnimation(bool setAlphaTo1)
		{
			if (setAlphaTo1)
			{
				foreach (IUnitAlphaHandler handler in AlphaHandlers)
				{
					handler.SetAlpha(1);
				}
			}
			
			bool needToKill = CurrentAlphaTween != null;
			
			if (needToKill)
			{
				CurrentAlphaTween.Kill(false);
				CurrentAlphaTween = null;
			}
		}
		
		void OnAlphaUpdate()
		{
			foreach (IUnitAlphaHandler handler in AlphaHandlers)
			{
				handler.SetAlpha(CurrentAlpha);
			}
		}
		
		void OnAlphaStarted()
		{
			foreach (IUnitAlphaHandler handler in AlphaHandlers)
			{
				handler.OnAlphaAnimationStarted();
			}
		}
		
		void OnAlphaCompleted()
		{
			// Clearing the reference makes IsAlphaAnimationActive false once the tween finishes.
			CurrentAlphaTween = null;
			
			foreach (IUnitAlphaHandler handler in AlphaHandlers)
			{
				handler.OnAlphaAnimationCompleted();
			}
		}
		
		void InitializeAlpha()
		{
			// Handlers are the unit itself, its direction indicator, its trail and its emoji
			// blinker, all updated together.
			AlphaHandlers = new List<IUnitAlphaHandler>();
			
			CurrentAlpha = 1;
			
			AlphaHandlers.Add(this);
			AlphaHandlers.Add(GetComponentInChildren<UnitDirectionIndicator>());
			AlphaHandlers.Add(GetComponentInChildren<UnitTrail>());
			AlphaHandlers.Add(EmojiBlinker);
		}
		
		public void OnAlphaAnimationStarted()
		{
		}

		/// <summary>
		/// Changes only alpha, keeping each renderer's RGB.
		/// </summary>
		public void SetAlpha(float a)
		{
			EmojiRenderer.color = EmojiRenderer.color.WithAlpha(a);
			OutlineSpriteRenderer.color = OutlineSpriteRenderer.color.WithAlpha(a);
			
			if (UIName != null)
			{
				UIName.color = UIName.color.WithAlpha(a);
			}
		}
		
		public void OnAlphaAnimationCompleted()
		{
		}
		
		public void ResetAlpha()
		{
		}

		/// <summary>
		/// The order matters. The controller must be known before the id, colour, name and emoji
		/// can be chosen. Colour must come before outline. Trail must come before alpha, which
		/// collects it as a handler.
		/// </summary>
		void Awake()
		{
			InitializeController();
			InitializeId();
			InitializeColor();
			InitializeName();
			InitializeEmoji();
			InitializeTrail();
			InitializeMovement();
			InitializeOutline();
			InitializeScale();
			InitializeTerritory();
			InitializeAlpha();
			InitializeInvinceable();
			InitializeSquaresGlobalScale();
		}
		
		void Update()
		{
			if (!GameState<Gameplay>.Instance.IsEnabled) return;
			if (IsUpdateSuspended) return;
			
			UpdateMovementIfNeeded();
			UpdateOutlineColorOffset();
		}

		/// <summary>
		/// The player runs at once. A bot at index 3 waits three end-of-frame yields. An index of 0
		/// or −1 skips the loop, so the work runs inside the StartCoroutine call.
		/// </summary>
		IEnumerator SheldueFixedUpdate()
		{
			if (IsControlledByPlayer)
			{
				DoFixedUpdate();
			}
			else
			{
				int framesDelay = GameState<Gameplay>.Instance.CurrentUnits.IndexOf(this);
				
				WaitForEndOfFrame delay = new WaitForEndOfFrame();
				
				for (int i = 0; i < framesDelay; i++)
				{
					yield return delay;
				}
				
				DoFixedUpdate();
			}
		}

		/// <summary>
		/// The grid sample must come first. UpdateTerritory may kill the unit, and UpdateTrail then
		/// sees IsDeath and returns.
		/// </summary>
		void DoFixedUpdate()
		{
			UpdateGridCollision();
			UpdateTerritory();
			UpdateTrail();
		}

		/// <summary>
		/// Each physics step that passes the gameplay, suspension and throttle checks starts a new
		/// coroutine.
		/// </summary>
		void FixedUpdate()
		{
			if (!GameState<Gameplay>.Instance.IsEnabled) return;
			if (IsUpdateSuspended) return;
			
			if (FixedUpdateTimeChecker != null)
			{
				bool canUpdate = FixedUpdateTimeChecker.ShouldUpdate();
				
				if (!canUpdate) return;
				
				FixedUpdateTimeChecker.RegisterUpdate();
			}
			
			StartCoroutine(SheldueFixedUpdate());
		}

		/// <summary>
		/// Removes the emoji listener and broadcasts the despawn event.
		/// </summary>
		void OnDestroy()
		{
			ShutdownName();
			ShutdownEmoji();
			
			FireDespawnedEvent();
		}
	}
}
