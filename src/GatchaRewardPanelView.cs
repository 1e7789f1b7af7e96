/*
 * Shows one of three reward pictures, chosen by the type of GatchaModel.rewardData, and raises
 * unboxingFinishedEvent from closeRewardPanel.
 */
using UnityEngine;

using FarrokhGames.Shaders;
using DarkTonic.MasterAudio;

public class GatchaRewardPanelView : MonoBehaviour 
{
	[SerializeField]
	private GatchaModel m_gatchaModel;

	[SerializeField]
	private GameObject m_partsRewardObject;

	[SerializeField]
	private GameObject m_vehicleRewardObject;

	[SerializeField]
	private GameObject m_crewRewardObject;

	public delegate void UnboxingFinshedEvent();
	public UnboxingFinshedEvent unboxingFinishedEvent;

	/// <summary>
	/// VEHICLE and CREW each show their own object, and both parts types share one. Any other type,
	/// such as UNKNOWN, leaves all three objects unchanged.
	/// </summary>
	public void showReward()
	{
		if (m_gatchaModel.rewardData.type == UserDBHelper.RewardData.Type.VEHICLE)
		{
			m_vehicleRewardObject.SetActive(true);
			m_crewRewardObject.SetActive(false);
			m_partsRewardObject.SetActive(false);
		}
		if (m_gatchaModel.rewardData.type == UserDBHelper.RewardData.Type.CREW)
		{
			m_vehicleRewardObject.SetActive(false);
			m_crewRewardObject.SetActive(true);
			m_partsRewardObject.SetActive(false);
		}
		if (m_gatchaModel.rewardData.type == UserDBHelper.RewardData.Type.COMMON_PARTS || 
			m_gatchaModel.rewardData.type == UserDBHelper.RewardData.Type.SPECIAL_PARTS)
		{
			m_vehicleRewardObject.SetActive(false);
			m_crewRewardObject.SetActive(false);
			m_partsRewardObject.SetActive(true);
		}
	}

	private void closeRewardPanel()
	{
		if (unboxingFinishedEvent != null)
		{
			unboxingFinishedEvent();
		}
	}

	/// <summary>
	/// Also shows the picture on Start, using whatever reward the model holds at that moment.
	/// </summary>
	private void Start()
	{
		showReward();
	}
}
