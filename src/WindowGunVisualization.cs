/*
 * Spawns one gun under each hand slot. On each shot it shows only the gun on the target's side,
 * places the bullet there, sets the bullet's direction and turns the gun to aim. A countdown
 * restarted by every shot hides both guns after m_showGunDelay seconds without firing.
 */
using UnityEngine;
using DG.Tweening;

public class WindowGunVisualization : AbstractGunVisualization {

    private Animator m_leftHandAnimation;
    private Animator m_rightHandAnimation;

    [SerializeField]
    private GameObject m_gunPrefab=null;
    
    [SerializeField]
    private float m_showGunDelay=3f;
    
    private float m_showGunDelayCounter=0;

    public void hideGuns() {
        
        m_leftHandAnimation.gameObject.SetActive(false);
        m_rightHandAnimation.gameObject.SetActive(false);
        
    }
    
    public override void disableGun() {
        
        hideGuns();
        
    }

    private Animator createAnimation(GameObject slot) {
        
        // The gun is parented to the slot and zeroed locally so it sits exactly on the slot, and
        // it stays inactive until the first shot.
        GameObject go=Instantiate(m_gunPrefab, slot.transform);
        go.transform.localPosition=Vector3.zero;
        go.SetActive(false);
        
        return go.GetComponent<Animator>();
        
    }

    public override void initVisualization(GameObject gunSlot) {

        // Without a WindowGunSlot the animators stay unassigned.
        WindowGunSlot windowsGunSlot=gunSlot.GetComponent<WindowGunSlot>();
        if (windowsGunSlot!=null) {
            
            m_leftHandAnimation=createAnimation(windowsGunSlot.handLeftSlot);
            m_rightHandAnimation=createAnimation(windowsGunSlot.handRightSlot);
            
        }
        
    }
    
    public override void fire(BulletDamageReceiver target, BulletBehaviour bulletBehaviour) {

        // Mathf.Sign gives 1 for zero, so a target straight above or below counts as right.
        // Because of this, exactly one gun is visible below.
        float xDir=Mathf.Sign(calcFireDir(transform.position, target.gameObject).x);
        
        m_leftHandAnimation.gameObject.SetActive(xDir<0);
        m_rightHandAnimation.gameObject.SetActive(xDir>0);

        if (xDir<0) {
            
            m_leftHandAnimation.SetTrigger("fire");
            bulletBehaviour.transform.position=m_leftHandAnimation.transform.position;

            Vector3 firingDir=calcFireDir(m_leftHandAnimation.transform.position, target.gameObject);
            bulletBehaviour.dir=firingDir;
            m_leftHandAnimation.transform.DORotate(new Vector3(0, 0, calcFireAngleDeg(firingDir)-90), 0);
            
        }
        else {
            
            m_rightHandAnimation.SetTrigger("fire");
            bulletBehaviour.transform.position=m_rightHandAnimation.transform.position;
            
            Vector3 firingDir=calcFireDir(m_rightHandAnimation.transform.position, target.gameObject);
            bulletBehaviour.dir=firingDir;
            // Unlike the left branch, the angle is taken from the negated direction before the
            // same -90 degree offset.
            m_rightHandAnimation.transform.DORotate(new Vector3(0, 0, calcFireAngleDeg(-firingDir)-90), 0);
            
        }

        m_showGunDelayCounter=m_showGunDelay;
        
    }

    private void Update() {

        m_showGunDelayCounter-=Time.deltaTime;
        // With the default 3 seconds, the guns hide about 3 seconds after the last shot. After
        // that, hideGuns runs every frame.
        if (m_showGunDelayCounter<0) {
            hideGuns();
        }
        
    }
    
}
