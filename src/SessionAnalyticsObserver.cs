/*
 * Turns Unity lifecycle callbacks into analytics session events: a start when the object starts,
 * an end on quit or pause, and a new start on resume after a pause-triggered end. The static flags
 * stop a resume from opening a second session.
 */
using UnityEngine;

public class SessionAnalyticsObserver : MonoBehaviour
{
	private static bool m_isHaveActiveSession;
	private static bool m_isSuspended = false;

	void Awake ()
	{
		gameObject.name = "SessionAnalyticsObserver";
		DontDestroyOnLoad (this);
	}

	void Start()
	{
		EventManager.Instance.Raise(new AnalyticsGameEvent.SessionStart());
		m_isHaveActiveSession = true;
	}

	void OnApplicationQuit ()
	{
		EventManager.Instance.Raise(new AnalyticsGameEvent.SessionEnd());
		m_isHaveActiveSession = false;
	}

	void OnApplicationPause(bool isPaused)
	{
		// Raised before the session end, so the pause handler banks the time first.
		EventManager.Instance.Raise(new AnalyticsGameEvent.ApplicationChangePauseState(isPaused));
		
		if (isPaused)
		{
			m_isSuspended = true;
		
			EventManager.Instance.Raise(new AnalyticsGameEvent.SessionEnd());
			m_isHaveActiveSession = false;
		} else {
			if (m_isSuspended && !m_isHaveActiveSession)
			{
				EventManager.Instance.Raise(new AnalyticsGameEvent.SessionStart());
				m_isHaveActiveSession = true;
			}
		
			m_isSuspended = false;
		}
	}
}
