using System;
using UnityEngine;


/// <summary>
/// Класс описывающий набор параметров спрайтов. 
/// </summary>
[Serializable]
public class SpriteConfig
{
    [SerializeField]
    public tk2dSprite sprite = null;
    
    // Дальше по мере необходимости можно добавлять новые параметры.
    // Может тут быть например позиция, цвет и прочее.
}
