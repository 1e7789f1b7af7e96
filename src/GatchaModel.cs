/*
 * Holds gatcha timing and the last applied reward. The last free collect time, in ticks, and the
 * paid-open count are stored in player data. Listeners are called through three delegate fields
 * when a box is collected, when the free-box period runs out, and when a reward is applied. A
 * coroutine refreshes gatchaDeltaTime from m_lastGatchaTime every second and fires the timer event
 * once each time the period is passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GatchaModel : MonoBehaviour 
{
	public delegate void GatchaCollectedEvent();
	public GatchaCollectedEvent gatchaCollectedEvent;

	public delegate void GatchaTimerFinishedEvent();
	public GatchaTimerFinishedEvent gatchaTimerFinishedEvent;

	public delegate void RewardApplyedEvent(UserDBHelper.RewardData reward);
	public RewardApplyedEvent rewardApplyedEvent;

	/// <summary>
	/// Stays DateTime.MinValue when no collect time is saved, making the delta huge and the box
	/// available.
	/// </summary>
	private System.DateTime m_lastGatchaTime;

	private UserDBHelper.RewardData m_rewardData;
	public UserDBHelper.RewardData rewardData {get {return m_rewardData;}}

	private System.TimeSpan m_gatchaDeltaTime;
	public System.TimeSpan gatchaDeltaTime {get {return m_gatchaDeltaTime;}}

	public bool gatchaBoxAvaliable 
	{
		get 
		{
			// Reads the delta cached by the coroutine, so it can lag by up to a second;
			// isFreeGatchaReady computes from stored player data instead.
			return m_gatchaDeltaTime > System.TimeSpan.FromMinutes(ConfigDBHelper.Gatcha_TimePeriodMin);
		}
	}

	public bool isFreeGatchaReady
	{
		get
		{
			User playerData = UserDBHelper.getPlayerData();
			// A saved value of 0 ticks means year 1, so a player who never collected is always
			// ready.
			System.DateTime lastGatchaTime = new System.DateTime(playerData.LastGatchaCollectTime);
			System.TimeSpan deltaSpan = System.DateTime.Now - lastGatchaTime;
			System.TimeSpan gatchaPeriod = System.TimeSpan.FromMinutes(ConfigDBHelper.Gatcha_TimePeriodMin);
			return deltaSpan > gatchaPeriod;
		}
	}

	public void resetGatchaCollectTime()
	{
		User playerData = UserDBHelper.getPlayerData();
		playerData.LastGatchaCollectTime = System.DateTime.Now.Ticks;
		// A free collect restarts paid pricing at the first row.
		playerData.PaidGatchaBoxCollected = 0;
		m_lastGatchaTime = System.DateTime.Now;
		UserDBHelper.updatePlayer(playerData);

		if (gatchaCollectedEvent != null)
		{
			gatchaCollectedEvent();
		}
	}

	public void collectPaidGatcha()
	{
		User playerData = UserDBHelper.getPlayerData();
		playerData.PaidGatchaBoxCollected += 1;
		UserDBHelper.updatePlayer(playerData);

		if (gatchaCollectedEvent != null)
		{
			gatchaCollectedEvent();
		}
	}

	public void applyReward(UserDBHelper.RewardData rewardData, bool isPaid = false)
	{
		m_rewardData = rewardData;
		UserDBHelper.applyReward(rewardData, isPaid);
		if (rewardApplyedEvent != null)
		{
			rewardApplyedEvent(rewardData);
		}
		// Analytics is logged after listeners have run.
		GameAnalyticsController.rewardResourceGained(rewardData, GameAnalyticsController.ResourceGainReason.CHEST);
	}
		
	private IEnumerator SecondCouroutine()
	{
		while (true)
		{
			m_gatchaDeltaTime = System.DateTime.Now - m_lastGatchaTime;
			System.TimeSpan gatchaPeriod = System.TimeSpan.FromMinutes(ConfigDBHelper.Gatcha_TimePeriodMin);
			if (m_gatchaDeltaTime > gatchaPeriod)
			{
				// m_timerFinished latches so the event fires once per expiry. It is cleared only
				// when a reset brings the delta back under the period.
				if (!m_timerFinished)
				{
					if (gatchaTimerFinishedEvent != null)
					{
						gatchaTimerFinishedEvent();
					}
					m_timerFinished = true;
				}
			}
			else
			{
				m_timerFinished = false;
			}
			yield return new WaitForSeconds(1.0f);
		}
	}

	private bool m_timerFinished = false;

	private void Start()
	{
		User playerData = UserDBHelper.getPlayerData();
		if (playerData.LastGatchaCollectTime != 0)
		{
			m_lastGatchaTime = new System.DateTime(playerData.LastGatchaCollectTime);
		}
		StartCoroutine(SecondCouroutine());
	}
}
