/*
 * Shows either the free or the paid collect button, depending on GatchaModel.isFreeGatchaReady.
 * The paid button's label shows its price. The view refreshes on Start and on the model's
 * collected and timer-finished events.
 */
using UnityEngine;

using FarrokhGames.Shaders;
using DarkTonic.MasterAudio;

public class GatchaButtonsView : MonoBehaviour 
{
	[SerializeField]
	private GameObject m_gatchaFreeCollectButton;

	[SerializeField]
	private GameObject m_gatchaPaidCollectButton;

	[SerializeField]
	private tk2dTextMesh m_gatchaPaidCollectPrice;

	[SerializeField]
	private GatchaModel m_gatchaModel;

	private void updateView()
	{
		// Exactly one of the two buttons is active after each refresh.
		if (m_gatchaModel.isFreeGatchaReady)
		{
			m_gatchaPaidCollectButton.SetActive(false);
			m_gatchaFreeCollectButton.SetActive(true);
		}
		else
		{
			m_gatchaPaidCollectButton.SetActive(true);
			m_gatchaFreeCollectButton.SetActive(false);
			User playerData = UserDBHelper.getPlayerData();
			// The price is read from the same row (paid count + 1) that GatchaButtonsController
			// charges, so the label matches the charge.
			GatchaOpenPrice price = GatchaDBHelper.getOpenPriceByIndex(playerData.PaidGatchaBoxCollected + 1);
			m_gatchaPaidCollectPrice.text = price.HardCurrencyPrice.ToString();
		}
	}

	private void OnGatchaCollected()
	{
		updateView();
	}

	private void OnGatchaTimeFinished()
	{
		updateView();
	}

	private void Start()
	{
		updateView();
	}

	private void OnEnable()
	{
		// Removing before adding keeps each handler attached at most once.
		m_gatchaModel.gatchaCollectedEvent -= OnGatchaCollected;
		m_gatchaModel.gatchaCollectedEvent += OnGatchaCollected;

		m_gatchaModel.gatchaTimerFinishedEvent -= OnGatchaTimeFinished;
		m_gatchaModel.gatchaTimerFinishedEvent += OnGatchaTimeFinished;
	}

	private void OnDisable()
	{
		m_gatchaModel.gatchaCollectedEvent -= OnGatchaCollected;
		m_gatchaModel.gatchaTimerFinishedEvent -= OnGatchaTimeFinished;
	}
}
