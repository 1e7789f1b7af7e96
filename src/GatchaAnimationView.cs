/*
 * Drives the gatcha box visuals: the effects, the locked or unlocked box, and the unboxing
 * sequence. When GatchaModel applies a reward, a coroutine spawns an effect, hides the box after
 * one delay and opens the reward panel after a second delay. The panel's unboxingFinishedEvent
 * then clears m_rewardWindowActive and brings the box back. That flag, together with the model's
 * gatchaBoxAvaliable, decides every object's visibility through updateView.
 */
using UnityEngine;
using System.Collections;

using FarrokhGames.Shaders;
using DarkTonic.MasterAudio;

public class GatchaAnimationView : MonoBehaviour 
{
	[SerializeField]
	private GatchaModel m_gatchaModel;

	[SerializeField]
	private GameObject m_sawFxObject;

	[SerializeField]
	private GameObject m_boxAvaliableFxObject;

	[SerializeField] 
	private GatchaRewardPanelView m_rewardPanel;

	[SerializeField]
	private GameObject m_boxUnlockedObject;

	[SerializeField]
	private GameObject m_boxLockerObject;

	[SerializeField]
	private GameObject m_unboxingEffectMarker;

	[SerializeField]
	private GameObject m_unboxingEffectPrefab;

	[SerializeField]
	private float m_boxHideDelaySec;

	[SerializeField]
	private float m_rewardShowDelaySec;

	/// <summary>
	/// While true, all four box objects are hidden and only the reward panel is shown.
	/// </summary>
	private bool m_rewardWindowActive = false;

	private void onUnboxingFinished()
	{
		m_rewardWindowActive = false;
		updateView();
	}

	private IEnumerator unboxingCoroutine()
	{
		// The effect is parented to the marker and zeroed to its local origin so it sits on the
		// marker. This code never destroys it.
		GameObject unboxingEffectObject = (GameObject)Instantiate(m_unboxingEffectPrefab, m_unboxingEffectMarker.transform);
		unboxingEffectObject.transform.localPosition = Vector3.zero;

		// The waits run one after the other, so the panel opens m_boxHideDelaySec +
		// m_rewardShowDelaySec after the reward, e.g. 0.5 + 1.0 = 1.5 s.
		yield return new WaitForSeconds(m_boxHideDelaySec);

		m_boxAvaliableFxObject.SetActive(false);
		m_sawFxObject.SetActive(false);
		m_boxUnlockedObject.SetActive(false);
		m_boxLockerObject.SetActive(false);

		yield return new WaitForSeconds(m_rewardShowDelaySec);

		m_rewardPanel.gameObject.SetActive(true);
		m_rewardPanel.showReward();
		m_rewardWindowActive = true;

		updateView();
	}

	/// <summary>
	/// Box available with no reward window: the available effect and unlocked box are shown. Box
	/// not available: the saw effect and locker are shown. Reward window open: only the panel is
	/// shown.
	/// </summary>
	private void updateView()
	{
		m_sawFxObject.SetActive(!m_gatchaModel.gatchaBoxAvaliable && !m_rewardWindowActive);
		m_boxAvaliableFxObject.SetActive(m_gatchaModel.gatchaBoxAvaliable && !m_rewardWindowActive);
		m_boxLockerObject.SetActive(!m_gatchaModel.gatchaBoxAvaliable && !m_rewardWindowActive);
		m_boxUnlockedObject.SetActive(m_gatchaModel.gatchaBoxAvaliable && !m_rewardWindowActive);
		m_rewardPanel.gameObject.SetActive(m_rewardWindowActive);
	}

	private void onRewardApplyed(UserDBHelper.RewardData reward)
	{
		StartCoroutine(unboxingCoroutine());
	}

	private void Start()
	{
		m_rewardPanel.gameObject.SetActive(false);
		updateView();
	}

	private void OnGatchaCollected()
	{
		updateView();
	}

	private void OnGatchaTimeFinished()
	{
		updateView();
	}

	private void OnEnable()
	{
		// Removing before adding keeps each handler attached at most once, even if OnEnable runs
		// twice.
		m_gatchaModel.rewardApplyedEvent -= onRewardApplyed;
		m_gatchaModel.rewardApplyedEvent += onRewardApplyed;

		m_rewardPanel.unboxingFinishedEvent -= onUnboxingFinished;
		m_rewardPanel.unboxingFinishedEvent += onUnboxingFinished;

		m_gatchaModel.gatchaCollectedEvent -= OnGatchaCollected;
		m_gatchaModel.gatchaCollectedEvent += OnGatchaCollected;

		m_gatchaModel.gatchaTimerFinishedEvent -= OnGatchaTimeFinished;
		m_gatchaModel.gatchaTimerFinishedEvent += OnGatchaTimeFinished;
	}

	private void OnDisable()
	{
		m_gatchaModel.rewardApplyedEvent -= onRewardApplyed;
		m_rewardPanel.unboxingFinishedEvent -= onUnboxingFinished;
		m_gatchaModel.gatchaCollectedEvent -= OnGatchaCollected;
		m_gatchaModel.gatchaTimerFinishedEvent -= OnGatchaTimeFinished;
	}
}
