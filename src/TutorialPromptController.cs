using UnityEngine;

/// <summary>
/// One step's popup or arrow: its object shows while the step runs. A popup's OK button ends the
/// step; an arrow's step ends through the events the manager listens to.
/// </summary>
public class TutorialPromptController : TutorialPartController
{
	[SerializeField]
	private TutorialManager.TutorialSequence m_part;

	[SerializeField]
	private GameObject m_promptObject;

	protected override TutorialManager.TutorialSequence getPartNumber()
	{
		return m_part;
	}

	public override void enableTutorialPart()
	{
		m_promptObject.SetActive(true);
	}

	public override void disableTutorialPart()
	{
		m_promptObject.SetActive(false);
	}

	/// <summary>
	/// The popup's OK button.
	/// </summary>
	void okButtonClick()
	{
		EventManager.Instance.Raise(new TutorialEvents.TutorialPartEnd(m_part));
	}
}
