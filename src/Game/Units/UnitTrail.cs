using System.Collections.Generic;
using Assets.Classes.Foundation.Extensions;
using Assets.Classes.Game.CollisionDetection;
using UnityEngine;

namespace Assets.Classes.Game.Units
{
	/// <summary>
	/// The line a unit draws off its own ground, on a child of the unit: world points, the
	/// rendered trail in the unit's colour and the circles that other heads collide with.
	/// </summary>
	public class UnitTrail : MonoBehaviour, IUnitAlphaHandler
	{
		public float ColliderRadius = 0.08f;
		public float MinPointDistance = 0.05f;
		
		Unit targetUnit;
		TrailRenderer trailRenderer;
		TrailCollider trailCollider;
		float alpha = 1f;
		
		public bool IsTrailEnabled { get; private set; }
		
		public List<Vector3> Points { get; private set; }
		
		public Unit TargetUnit
		{
			get
			{
				if (targetUnit == null)
				{
					targetUnit = GetComponentInParent<Unit>();
				}
				
				return targetUnit;
			}
		}
		
		public TrailRenderer TrailRenderer
		{
			get
			{
				if (trailRenderer == null)
				{
					trailRenderer = GetComponent<TrailRenderer>();
				}
				
				return trailRenderer;
			}
		}
		
		/// <summary>
		/// Always present, so that other units' heads can be tested against it; empty while the
		/// trail is off.
		/// </summary>
		public TrailCollider Collider
		{
			get
			{
				if (trailCollider == null)
				{
					trailCollider = new TrailCollider(this);
				}
				
				return trailCollider;
			}
		}

		void Awake()
		{
			Points = new List<Vector3>();
		}

		public void StartTrail(Vector3 startPoint)
		{
			Points.Clear();
			Points.Add(startPoint);
			
			Collider.Start();
			
			RefreshColorIfNeeded();
			TrailRenderer.Clear();
			TrailRenderer.emitting = true;
			
			IsTrailEnabled = true;
		}

		/// <summary>
		/// The points stay until the next trail starts, so that the capture can still read them.
		/// </summary>
		public void StopTrail(bool clearRenderer)
		{
			IsTrailEnabled = false;
			
			Collider.Reset();
			
			TrailRenderer.emitting = false;
			
			if (clearRenderer)
			{
				TrailRenderer.Clear();
			}
		}

		public void KillTrail()
		{
			StopTrail(true);
			Points.Clear();
		}

		public void RefreshColorIfNeeded()
		{
			Color color = TargetUnit.Color.WithAlpha(alpha);
			
			if (TrailRenderer.startColor != color)
			{
				TrailRenderer.startColor = color;
				TrailRenderer.endColor = color;
			}
		}

		void UpdatePoints()
		{
			Vector3 position = TargetUnit.transform.position;
			
			if ((position - Points[Points.Count - 1]).sqrMagnitude >= MinPointDistance * MinPointDistance)
			{
				Points.Add(position);
			}
		}

		void Update()
		{
			if (!IsTrailEnabled) return;
			
			Collider.Update();
			UpdatePoints();
		}

		public void SetAlpha(float a)
		{
			alpha = a;
			RefreshColorIfNeeded();
		}

		public void OnAlphaAnimationStarted()
		{
		}

		public void OnAlphaAnimationCompleted()
		{
		}
	}
}
