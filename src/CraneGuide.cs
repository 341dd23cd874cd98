/*
 * Draws a guide for the crane: a horizontal circle around the arm pivot at the hand's height, with
 * a radius equal to the pivot-to-hand distance on the ground plane, plus a line from its centre to
 * the hand. The coroutine waits until SetGuide supplies the controller and transforms. After that
 * it redraws every frame until GAMEOVER. TurnGuide fades the lines in or out through iTween and
 * asks GameSystem to get ready to rotate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Quadavik.Game;

public class CraneGuide : MonoBehaviour
{
	[SerializeField] private LineRenderer lineRenderer = null;
	[SerializeField] private LineRenderer lineRenderer2 = null;

	private Color lineColor = Color.white;
	private float lineWidth = 0.1f;
	private int lengthOfLineRenderer = 100;

	private Transform posCamera = null;

	public Transform ArmPivot = null;
	public Transform Hand = null;

	private float _alpha;

	/// <summary>
	/// Setting alpha rebuilds lineColor, which the coroutine applies to both lines on its next
	/// pass.
	/// </summary>
	private float alpha
	{
		set
		{
			_alpha = value;
			lineColor = new Color(1f, 1f, 1f, _alpha);
		}

		get
		{
			return _alpha;
		}
	}

	private bool isSetGuide;
	private GameController GC;
	private GameSystem gameSystem;

	void Awake()
	{
		gameSystem = FindObjectOfType<GameSystem>();
		posCamera = Camera.main.transform;
		alpha = 0.0f;

		StartCoroutine(Updates());
	}

	public void SetGuide(GameController GC, CraneController crane, Transform armPivot, Transform hand)
	{
		this.GC = GC;
		ArmPivot = armPivot;
		Hand = hand;

		isSetGuide = true;
	}

	public void TurnGuide(bool isOn, bool dontRotate = false)
	{
		//게임이 끝난 후 동작하지 않게 만들기
		if (GC.STATE == GameSystem.GameState.CLEAR || GC.STATE == GameSystem.GameState.GAMEOVER)
		{
			return;
		}

		if (isOn)
		{
			// iTween calls SetAlpha by name each step, so renaming SetAlpha stops the fade.
			iTween.ValueTo(this.gameObject, iTween.Hash("from", alpha, "to", 1.0f, "time", 0.5f, "onupdate", "SetAlpha"));

			if (!dontRotate)
			{
				// Picks direction 1 when the camera's local x is zero or negative, otherwise 2;
				// turning the guide off sends 0.
				var vec = posCamera.localPosition.x <= 0 ? 1 : 2;

				gameSystem.ReadyToRotate(vec);
			}
			else
			{
				if (!GameData.GetInstance.isTutorial)
				{
					iTween.ValueTo(this.gameObject, iTween.Hash("from", alpha, "to", 0f, "time", 0.5f, "onupdate", "SetAlpha"));
				}
			}
		}
		else
		{
			iTween.ValueTo(this.gameObject, iTween.Hash("from", alpha, "to", 0f, "time", 0.5f, "onupdate", "SetAlpha"));

			gameSystem.ReadyToRotate(0);
		}
	}

	private void SetAlpha(float _value)
	{
		alpha = _value;
	}

	//Line render 업데이트
	private IEnumerator Updates()
	{
		while (true)
		{
			// Waits for SetGuide, since GC, ArmPivot and Hand are null until then.
			if (isSetGuide)
			{
				break;
			}

			yield return null;
		}

		while (true)
		{
			if (GC.STATE == GameSystem.GameState.GAMEOVER)
			{
				SetAlpha(0.0f);
				break;
			}

			if (ArmPivot == null)
			{
				yield return null;
				continue;
			}

			Vector3 circleCenter = new Vector3(ArmPivot.position.x, Hand.position.y, ArmPivot.position.z);
			// The radius ignores height; for example, a pivot at (0, 5, 0) and a hand at (3, 1, 4)
			// give a radius of 5.
			float radius = Vector3.Distance(new Vector3(ArmPivot.position.x, 0, ArmPivot.position.z), new Vector3(Hand.position.x, 0, Hand.position.z));

			lineRenderer.SetColors(lineColor, lineColor);
			lineRenderer.SetWidth(lineWidth, lineWidth);

			for (var i = 0; i < lengthOfLineRenderer; i++)
			{
				// Dividing by 99 makes the last point (i=99) land at 2π, on top of the first,
				// which closes the circle.
				float theta = i * Mathf.PI * 2 / (lengthOfLineRenderer - 1);

				float x = circleCenter.x + (Mathf.Cos(theta) * radius);
				float y = circleCenter.y;
				float z = circleCenter.z + (Mathf.Sin(theta) * radius);

				lineRenderer.SetPosition(i, new Vector3(x, y, z));
			}

			lineRenderer2.SetColors(lineColor, lineColor);
			lineRenderer2.SetWidth(lineWidth, lineWidth);

			lineRenderer2.SetPosition(0, circleCenter);
			lineRenderer2.SetPosition(1, Hand.position);

			yield return null;
		}
	}
}
