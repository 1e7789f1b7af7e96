/*
 * Base progress bar that scales a fill sprite horizontally to value divided by maxValue. Setting
 * value or maxValue stores the number, then calls a virtual hook that subclasses override to
 * redraw.
 */
using UnityEngine;

public class ProgressBarController : MonoBehaviour {
	
	[SerializeField]
	GameObject m_spriteObject = null;

	public GameObject spriteObject{
		get{
			return m_spriteObject;
		}
		set{
			m_spriteObject = value;
		}
	}

	[SerializeField]
	float m_maxValue = 100;

	public float maxValue{
		get{
			return m_maxValue;
		}
		set{
			setMaxValue( value );
		}
	}

	float m_value = 0.0f;
	/// <summary>
	/// Reads clamp to the range 0 to maxValue, but the raw value stays stored. For example, a
	/// stored 150 with max 100 reads as 100 and gives a scale of 1.
	/// </summary>
	public float value{
		get{
			float _value = m_value;
			if( _value > maxValue ){
				_value = maxValue;			
			}
			if( _value < 0.0f ){
				_value = 0.0f;			
			}
			return _value;
		}
		set{
			setValue( value );
		}
	}

	#region Standart override methods

	void setValue( float value ){
		m_value = value;
		updateValue( value );
	}

	virtual protected void updateValue( float value ){
		m_spriteObject.transform.localScale = new Vector2( this.value / maxValue, m_spriteObject.transform.localScale.y);
	}

	void setMaxValue( float value ){
		m_maxValue = value;
		updateMaxValue( value );
	}

	virtual protected void updateMaxValue( float value ){
	}

	#endregion
}
