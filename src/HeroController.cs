/*
 * Moves the hero straight up at the configured speed while walking, and turns trigger contacts
 * into fights that pause for HitPause before Logic resolves the collision. A lock flag turns Walk,
 * Fight, Stop and Dead into no-ops, which lets the battle controller hold the hero still during
 * spells. Walk and Fight also switch the shared MovableLevelObject.IsFreezed flag. The looping
 * walk sound is created on the first Walk and only paused afterwards.
 */
using System.Collections;
using App.Data;
using UnityEngine;
using Unity.Components.SoundsManager.Tools;
using Unity.Components.SoundsManager;
public class HeroController:ActiveComponent
{
	
	bool _isMoving;

	[SceneBind]
	SpriteRenderer _sprite;

	[SceneBind]
	BoxCollider2D _collider;

	[SceneBind]
	Animator _anim;

	bool _isLocked;
	float _speed;
	public bool IsDead;

	IAudioSourceController _walkSound;

	protected override void OnInit()
	{
		SceneBindContainer.BindObjects(this, transform);
		_anim.Play("idle");
		_speed = _staticData.Params.HeroSpeed;

	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		var levelObject = other.gameObject.GetComponent<LevelObject>();
		if (levelObject != null)
		{
			StartCoroutine(DrawFightAndProcess(levelObject, other));
		}
	}

	/// <summary>
	/// Leaving a trigger runs the same handling as entering it, unless a fight turned a collider off.
	/// </summary>
	void OnTriggerExit2D(Collider2D other)
	{
		if (other.enabled && _collider.enabled) OnTriggerEnter2D(other);
	}

    IEnumerator DrawFightAndProcess(LevelObject other, Collider2D otherCollider)
	{
		if (other is MovableLevelObject) 
		{
			// Turning off the mob's collider keeps it from triggering again, including through
			// OnTriggerExit2D.
			otherCollider.enabled = false;
			Fight();
			yield return new WaitForSeconds(_staticData.Params.HitPause);
		} 
		else if (other is StaticLevelObject) 
		{
			// Against a static object, the hero's own collider is off for the pause and the hero
			// is pushed 0.4 units back down.
			_collider.enabled = false;
			Fight();
			(other as StaticLevelObject).Fight();
			transform.position -= new Vector3(0, 0.4f, 0);
			yield return new WaitForSeconds(_staticData.Params.HitPause);
			_collider.enabled = true;
		}
			
		Logic.ProcessCollision(this, other);
		// Resumes walking only if the battle is still in the walking state.
		if (_model.State == BattleState.HeroWalk) Walk();
	}

	public void Lock()
	{
		_isLocked = true;
	}

	public void UnLock()
	{
		_isLocked = false;
	}

	public void Walk()
	{
		if (_isLocked) return;
		MovableLevelObject.IsFreezed = false;
        if (_walkSound == null)
        {
            _walkSound = Sound.PlayUILoop("walk");
        }
		_walkSound.UnPause();
		IsDead = false;
		_sprite.enabled = true;
		_isMoving = true;
		_collider.enabled = true;
		_anim.Play("walk");
	}

    private void TryPauseWalkSound()
    {
        if (_walkSound != null)
        {
            _walkSound.Pause();
        }
    }

	public void Fight()
	{
		if (_isLocked) return;
		MovableLevelObject.IsFreezed = true;
        TryPauseWalkSound();
        Sound.PlayUI("spell2");
		_isMoving = false;
		_anim.Play("fight");
	}

	public void Stop()
	{
		if (_isLocked) return;
        TryPauseWalkSound();
        _sprite.enabled = true;
		_isMoving = false;
		// Turning the collider off means an idle hero triggers no fights.
		_collider.enabled = false;
		_anim.Play("idle");

	}

    public void Dead()
	{
		if (_isLocked) return;
        TryPauseWalkSound();
        IsDead = true;
		_isMoving = false;
		_collider.enabled = false;
		_sprite.enabled = false;
	}

	private void Update()
	{
		if (!_isMoving) return;
        // For example, a speed of 2 at 60 frames per second gives about 0.033 units per frame.
        transform.position += new Vector3(0, _speed * Time.deltaTime, 0);
	}
}
