/*
 * Shows and plays the child ParticleAnimator when GamePlayController raises its start or resume
 * events and hides it on pause or reset.
 */
using UnityEngine;

public class FireEffectController : MonoBehaviour 
{
	private ParticleAnimator particleAnimator;

	public bool startAnimationOnStart = true;

	private void Awake ()
	{
		particleAnimator = GetComponentInChildren<ParticleAnimator>();
	}

	private void Start ()
	{
		// With this off, the effect first appears on a resume, not at game start.
		if(startAnimationOnStart)
		{
			GamePlayController.OnGameStart += StartAnimation;
		}

		GamePlayController.OnGameResume += StartAnimation;
		GamePlayController.OnGamePause += StopAnimation;
		GamePlayController.OnResetGameMechanics += StopAnimation;
	}

	private void StartAnimation ()
	{
		particleAnimator.gameObject.SetActive(true);
		particleAnimator.PlayAnim();
	}

	private void StopAnimation ()
	{
		particleAnimator.gameObject.SetActive(false);
	}

	/// <summary>
	/// The events are static, so handlers are removed here to stop them calling a destroyed object.
	/// </summary>
	private void OnDestroy ()
	{
		GamePlayController.OnGameStart -= StartAnimation;
		GamePlayController.OnGameResume -= StartAnimation;
		GamePlayController.OnGamePause -= StopAnimation;
		GamePlayController.OnResetGameMechanics -= StopAnimation;
	}
}
