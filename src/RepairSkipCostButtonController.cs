/*
 * Shows a gem icon for hard currency or a coin icon for soft currency next to the skip-repair cost
 * text, and remembers which type was set.
 */
using UnityEngine;

using FarrokhGames.Shaders;
using DarkTonic.MasterAudio;

public class RepairSkipCostButtonController : MonoBehaviour 
{
	[SerializeField]
	private GameObject m_iconGem;

	[SerializeField]
	private GameObject m_iconCoin;

	public tk2dTextMesh skipRepairCostText;

	private CurrencyType m_currencyType;


	public void setCurrencyType(CurrencyType type)
	{
		switch (type)
		{
		// Any other CurrencyType leaves both icons unchanged but is still stored below.
		case CurrencyType.HARD:
		{
			m_iconCoin.SetActive(false);
			m_iconGem.SetActive(true);
			break;
		}
		case CurrencyType.SOFT:
		{
			m_iconCoin.SetActive(true);
			m_iconGem.SetActive(false);
			break;
		}
		}

		m_currencyType = type;
	}

	public CurrencyType getCurrencyType()
	{
		return m_currencyType;
	}

}
