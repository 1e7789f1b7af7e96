/*
 * Once a second, shows the time left until the free box as HH:MM:SS, taken from the model's
 * gatchaDeltaTime. The text is empty once the period has passed.
 */
using UnityEngine;
using System.Collections;

using FarrokhGames.Shaders;
using DarkTonic.MasterAudio;

public class GatchaTimerView : MonoBehaviour 
{
	[SerializeField]
	private tk2dTextMesh m_timerTextMesh;

	[SerializeField]
	private GatchaModel m_gatchaModel;

	private System.DateTime m_lastGatchaTime;

	private IEnumerator SecondCouroutine()
	{
		while (true)
		{
			System.TimeSpan gatchaDeltaTime = m_gatchaModel.gatchaDeltaTime;
			System.TimeSpan gatchaPeriod = System.TimeSpan.FromMinutes(ConfigDBHelper.Gatcha_TimePeriodMin);
			if (gatchaDeltaTime > gatchaPeriod)
			{
				m_timerTextMesh.text = string.Empty;
			}
			else
			{
				// E.g. a 240-minute period with 1:15:30 elapsed leaves 2:44:30, shown as
				// "02:44:30". Whole days are not shown.
				System.TimeSpan remainTime = gatchaPeriod - gatchaDeltaTime;
				m_timerTextMesh.text = string.Format("{0:00}:{1:00}:{2:00}", remainTime.Hours, remainTime.Minutes, remainTime.Seconds);
			}
			yield return new WaitForSeconds(1.0f);
		}
	}

	private void Start()
	{
		StartCoroutine(SecondCouroutine());
	}
}
