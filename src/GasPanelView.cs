/*
 * Shows the player's gas as "quantity/capacity" and a countdown to the next refuel, and resizes
 * the panel background to match. The text is refreshed when EventManager raises
 * GasQtyChangedEvent; this component subscribes in OnEnable and unsubscribes in OnDisable. The
 * countdown is refreshed once a second by a looping coroutine, which reads the refuel counter of
 * the MapController found in Awake.
 */
using UnityEngine;
using System.Collections;

public class GasPanelView : MonoBehaviour 
{
	[SerializeField]
	private tk2dTextMesh m_textMesh;

	[SerializeField]
	private tk2dTextMesh m_timerTextMesh;

	[SerializeField]
	private GameObject m_timerObject;

	[SerializeField]
	private int m_smallPanelHeight;

	[SerializeField]
	private int m_fullPanelHeight;

	[SerializeField]
	private tk2dSlicedSprite m_background;

	private MapController m_mapController;

	private IEnumerator updateTimerCoroutine;

	private void Awake()
	{
		m_mapController = FindObjectOfType<MapController>();
	}

	private void updateText(int gasQty, int gasCapacity)
	{
		m_textMesh.text = gasQty.ToString() + "/" + gasCapacity.ToString();
	}

	private void updateTimer()
	{
		// Without a MapController in the scene, the timer text, timer object and panel height are
		// left as they are.
		if (m_mapController != null)
		{
			// Remaining seconds are the refuel period minus the elapsed counter, e.g. 300 - 125.5
			// = 174.5 s, which formats below as "02:54" because TimeSpan.Seconds drops the
			// fraction and Minutes drops any whole hours.
			float remainTime = ConfigDBHelper.Convoy_RefuelPeriod - m_mapController.refuelTimeCounter;
			System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(remainTime);
			User playerData = UserDBHelper.getPlayerData();
			// A full tank hides the countdown and shrinks the background to the small height. Only
			// the height changes; the width is kept.
			if (playerData.Gas >= playerData.GasCapacity)
			{
				m_timerTextMesh.text = string.Empty;
				m_timerObject.SetActive(false);
				m_background.dimensions = new Vector2(m_background.dimensions.x, m_smallPanelHeight);
			}
			else
			{
				m_timerTextMesh.text = string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
				m_timerObject.SetActive(true);
				m_background.dimensions = new Vector2(m_background.dimensions.x, m_fullPanelHeight);
			}
		}
	}


	#region event_handlers
	private void onGasQtyChanged(GasQtyChangedEvent e)
	{
		User playerData = UserDBHelper.getPlayerData();
		updateText(playerData.Gas, playerData.GasCapacity);
	}
	#endregion

	private void OnDisable()
	{
		EventManager.Instance.RemoveListener<GasQtyChangedEvent>(onGasQtyChanged);
	}

	private void OnEnable()
	{
		EventManager.Instance.AddListener<GasQtyChangedEvent>(onGasQtyChanged);
		// Disabling stopped the countdown that Start began, so it goes on from here.
		if (updateTimerCoroutine != null)
		{
			StartCoroutine(updateTimerCoroutine);
		}
	}

	/// <summary>
	/// The loop never exits by itself. Unity stops it when the component is disabled or destroyed.
	/// </summary>
	private IEnumerator updateTimer(float delay)
	{
		while (true)
		{
			updateTimer();
			yield return new WaitForSeconds(delay);
		}
	}

	private void Start()
	{
		User playerData = UserDBHelper.getPlayerData();
		updateText(playerData.Gas, playerData.GasCapacity);
		// Unity runs OnEnable before Start, so the first OnEnable finds no stored enumerator and
		// the countdown begins only here.
		updateTimerCoroutine = updateTimer(1.0f);
		StartCoroutine(updateTimerCoroutine);
		updateTimer();
	}
}
