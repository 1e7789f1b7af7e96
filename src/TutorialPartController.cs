/*
 * Base class for objects tied to one tutorial step. While enabled, it calls enableTutorialPart or
 * disableTutorialPart when a TutorialPartStart or TutorialPartEnd carries the step returned by
 * getPartNumber. Subclasses override that method and the two hooks.
 */
using UnityEngine;

public class TutorialPartController : MonoBehaviour 
{
	/// <summary>
	/// The base version logs an error and returns step 1, so a subclass that does not override it
	/// reacts to AREAS_MAP_INIT_POPUP.
	/// </summary>
	protected virtual TutorialManager.TutorialSequence getPartNumber()
	{
		Debug.LogError("error");
		return TutorialManager.TutorialSequence.AREAS_MAP_INIT_POPUP;
	}
	
	/// <summary>
	/// Removing before adding keeps one subscription per handler across repeated enables. An
	/// override that skips base.OnEnable never subscribes.
	/// </summary>
	protected virtual void OnEnable()
	{
		EventManager.Instance.RemoveListener<TutorialEvents.TutorialPartStart>(onTutorialPartStart);
		EventManager.Instance.AddListener<TutorialEvents.TutorialPartStart>(onTutorialPartStart);
		EventManager.Instance.RemoveListener<TutorialEvents.TutorialPartEnd>(onTutorialPartEnd);
		EventManager.Instance.AddListener<TutorialEvents.TutorialPartEnd>(onTutorialPartEnd);
	}
	
	protected virtual void OnDisable()
	{
		EventManager.Instance.RemoveListener<TutorialEvents.TutorialPartStart>(onTutorialPartStart);
		EventManager.Instance.RemoveListener<TutorialEvents.TutorialPartEnd>(onTutorialPartEnd);
	}
	
	protected void onTutorialPartStart(TutorialEvents.TutorialPartStart e)
	{
		// Steps are compared as ints, so only the step with exactly this number triggers the hook.
		if((int)e.partNumber == (int)this.getPartNumber())
		{
			this.enableTutorialPart();
		}
	}
	
	protected void onTutorialPartEnd(TutorialEvents.TutorialPartEnd e)
	{
		if((int)e.partNumber == (int)this.getPartNumber())
		{
			this.disableTutorialPart();
		}	
	}
	
	public virtual void enableTutorialPart()
	{	
	}
	
	public virtual void disableTutorialPart()
	{	
	}
}
