/*
 * Progress bar that scales its fill sprite like its base class and also splits the bar's width
 * into chunks of m_chankSize value units. Each change of max value destroys the old divider prefab
 * instances, places new ones and reapplies the fill.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChankedProgressBar : ProgressBarController {

    [SerializeField]
    GameObject m_chankPrefab;
    List<GameObject> m_chankObjects = new List<GameObject>();

    [SerializeField]
    float m_chankSize = 50;

    protected override void updateValue(float value) {
        if (spriteObject != null) {
            spriteObject.transform.localScale = new Vector2(this.value / maxValue, spriteObject.transform.localScale.y);
        }
    }

    protected override void updateMaxValue(float value) {
        int chanksCount = Mathf.FloorToInt(value / m_chankSize);
        float sizeBar = GetComponent<BoxCollider2D>().bounds.size.x / gameObject.transform.lossyScale.x;
        float chankSize = sizeBar / chanksCount;

        foreach( GameObject obj in m_chankObjects ){
            Destroy( obj );
        }
        m_chankObjects.Clear();

        // Dividers sit between chunks, so there is one fewer divider than chunks. With a local
        // width of 4 and 4 chunks, each chunk is 1 wide and the dividers go at x -1, 0 and 1.
        for( int i = 0; i < chanksCount - 1; i++ ){
            GameObject obj = GameObject.Instantiate( m_chankPrefab, gameObject.transform ) as GameObject;
            obj.transform.localPosition = new Vector3( chankSize + (chankSize * i) - sizeBar/2, 0, -0.2f);
            obj.transform.localScale = Vector3.one;
            m_chankObjects.Add( obj );
        }
        updateValue( this.value );
    }

}
