/*
 * Plays the zoom-and-fade transition when a convoy starts moving on the map. onConvoyMoveStarted
 * recentres the map on the convoy and scales it up. When the scaling ends, doFade fades a sprite
 * in, and when the fade completes, it loads the scene set on the required LoadScene component. The
 * animation object and the click blocker are switched on when the zoom starts.
 */
using UnityEngine;
using DG.Tweening;

[RequireComponent(typeof(LoadScene))]
public class RoadViewTransitionController : MonoBehaviour
{
    [SerializeField] SpriteRenderer m_spriteRenderer;
    [SerializeField] float fadeDuration;
    [SerializeField] float scaleDuration;
    [SerializeField] Transform m_scaleTransform;
    [SerializeField] Transform m_transformCenter;
    [SerializeField] GameObject m_transitionAnimation;
    [SerializeField] GameObject m_clickBlocker;
    [SerializeField] float finalScale = 2;

    void doFade()
    {
        m_spriteRenderer.DOFade(1,fadeDuration).OnComplete(() =>
        { 
			// Sets this static flag just before the scene load that the fade callback triggers.
			SceneBlackoutTransitionOut.continueFadeTransition = true;
            LoadScene l = GetComponent<LoadScene>();
            l.loadScene(l.scene);
        });
    }

    void onConvoyMoveStarted(ConvoyMoveStartedEvent e)
    {
        // Reparenting under the centre transform makes the scale tween grow the map around that
        // centre.
        m_scaleTransform.SetParent(m_transformCenter);
        var convoy = FindObjectOfType<ConvoyMapPosController>().transform;
        // Offsets the map by the convoy's world x and y, so the convoy moves toward the centre as
        // the map scales.
        var newPos = m_scaleTransform.transform.localPosition - new Vector3(convoy.position.x, convoy.position.y);
        m_scaleTransform.DOLocalMove(newPos, scaleDuration);
        // The fade is chained to the end of the scale tween, so the scene loads only after both
        // tweens finish.
        m_transformCenter.DOScale(finalScale, scaleDuration).OnComplete(doFade);
        m_transitionAnimation.SetActive(true);
        m_clickBlocker.SetActive(true);
    }

    void OnEnable()
    {
        // Removing before adding keeps a re-enabled component from subscribing twice.
        EventManager.Instance.RemoveListener<ConvoyMoveStartedEvent>(onConvoyMoveStarted);
        EventManager.Instance.AddListener<ConvoyMoveStartedEvent>(onConvoyMoveStarted);
    }

    void OnDisable()
    {
        EventManager.Instance.RemoveListener<ConvoyMoveStartedEvent>(onConvoyMoveStarted);
    }
}
