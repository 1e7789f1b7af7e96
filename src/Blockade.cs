using UnityEngine;
using SQLite4Unity3d;

/// <summary>
/// Public fields back the properties, so SQLite4Unity3d maps the properties while Unity's
/// serializer sees the fields, and both share the same values.
/// </summary>
[System.Serializable]
public class Blockade
{
    [AutoIncrement, PrimaryKey]
    public int Id { get; set; }
    public int locationId;
    public int softCurrencyPrice;
    public string infoText;

    public int LocationId
    {
        get
        {
            return locationId;
        }

        set
        {
            locationId = value;
        }
    }

    public int SoftCurrencyPrice
    {
        get
        {
            return softCurrencyPrice;
        }

        set
        {
            softCurrencyPrice = value;
        }
    }

    public string InfoText
    {
        get
        {
            return infoText;
        }

        set
        {
            infoText = value;
        }
    }
}
